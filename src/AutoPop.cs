/*
 * On start, offers the main page's automatic ad popup, unless a tutorial is running or a camera
 * close-up is active.
 */
using MyDebug;
using Debug = MyDebug.Debug;
using UnityEngine;

public class AutoPop : MonoBehaviour
{
    void Start()
    {
        Debug.Log( "AutoPop Start" );

        if ( TutorialMgr.Inst.IsWork )
        {
            return;
        }

        if ( MonoSingleton<Han>.Exist() && MonoSingleton<CameraCloseUp>.inst.IsCloseUp )
        {
            return;
        }

        Pop();
    }

    void Pop()
    {
        // PopAd.AutoPop is only asked when the main page is active, because the && stops
        // evaluation early.
        if (MonoSingleton<PageController>.inst.IsMainPageActive && MonoSingleton<PopAd>.inst.AutoPop())
        {
            return;
        }
    }
}
