/*
 * Starts the social layer in Awake and sets the static inited flag at the end of the first frame.
 */
using UnityEngine;
using System.Collections;

public class SDKInit : MonoBehaviour
{
    public static bool inited = false;
    void Awake()
    {
        Singleton<SocialManager>.inst.InitSocial();
    }

    IEnumerator Start()
    {
        yield return Yielders.EndOfFrame;
        inited = true;
        MyDebug.Debug.Log("SDK Init");
    }
}
