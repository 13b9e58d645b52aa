/*
 * Mutes or unmutes this object's AudioSource on the "TurnInGameAudio" message.
 */
using UnityEngine;
using DG.Tweening;
public class AudioSourceExtend : MonoBehaviour
{
    void Awake()
    {
        // add listener
        Messenger<bool>.AddListener("TurnInGameAudio", TurnAudio);
    }
    void OnDestroy()
    {
        // remove listener
        Messenger<bool>.RemoveListener("TurnInGameAudio", TurnAudio);
    }
    private void TurnAudio(bool on)
    {
        // With sound off the message is ignored and mute is left unchanged.
        if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
            return;
        audio.mute = !on;
    }
}
