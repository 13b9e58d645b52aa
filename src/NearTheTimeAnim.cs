/*
 * While this object exists it listens for the "NearTheTime" message. Each message plays a clock
 * sound and restarts the assigned tween from its beginning, and OnDestroy removes the listener.
 */
using UnityEngine;

public class NearTheTimeAnim : MonoBehaviour
{	    //很快结束时的动画
    public UITweener tween;
    private void Awake()
    {
        Messenger<float>.AddListener("NearTheTime", OnNearTheTime);
    }

    void OnDestroy()
    {
        Messenger<float>.RemoveListener("NearTheTime", OnNearTheTime);
    }

    private void OnNearTheTime(float time)
    {
        PlayClockClip();
        if (tween != null)
        {
            // Resetting before playing lets a repeated message restart the tween instead of
            // continuing from its end.
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        
    }

    private void PlayClockClip()
    {
        UnitsAudioHelper.PlayeUIClip("Clock");
    }
}
