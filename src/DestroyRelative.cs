/*
 * When this object is destroyed, each non-null entry in relativeObjs is deactivated rather than
 * destroyed, so those objects stay in the scene.
 */
using UnityEngine;

/// <summary>
/// 销毁相关物体
/// </summary>
public class DestroyRelative : MonoBehaviour {
    public GameObject[] relativeObjs;

    void OnDestroy()
    {
        if (relativeObjs != null)
        {
            for (int i = 0; i < relativeObjs.Length; i++)
            {
                if(relativeObjs[i] != null)
                    relativeObjs[i].SetActive(false);
            }
        }
    }
}
