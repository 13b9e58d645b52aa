/*
 * Sets a bound message, plays the tween from its start, and stores a callback. OnPlayFinish
 * invokes that callback, skipping it when it is null.
 */
using UnityEngine;
using EZData;

public class UIMissionCompleteAnim : MonoBehaviourContext 
{
    private readonly Property<string> _privateMsgProperty = new Property<string>();

    public UIPlayTween playTween;
    private System.Action onFinishCallback;
    
    public Property<string> MsgProperty
    {
        get
        {
            return _privateMsgProperty;
        }
    }
    public string Msg
    {
        get
        {
            return MsgProperty.GetValue();
        }
        set
        {
            MsgProperty.SetValue(value);
        }
    }

    public void Play(string msg, System.Action onFinishCallback)
    {
        Msg = msg;
        // resetOnPlay makes every call restart the tween, even if it is mid-play.
        playTween.resetOnPlay = true;
        playTween.Play(true);

        // Each Play replaces any earlier callback, so only the latest one runs.
        this.onFinishCallback = onFinishCallback;
    }

    public void OnPlayFinish()
    {
        if(onFinishCallback != null)
        {
            onFinishCallback();
        }
    }
}
