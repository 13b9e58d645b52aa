/*
 * Each getter reads PlayerPrefs on every access and defaults to on (1). Only the MusicOn setter
 * broadcasts "SwitchMusic"; setting SoundOn broadcasts nothing.
 */
using UnityEngine;

// 本地设置: 音效、音乐开关, 存于 PlayerPrefs
public class LocalSettingManager : MonoSingleton<LocalSettingManager>
{
    public bool SoundOn
    {
        get { return PlayerPrefs.GetInt("SoundOn", 1) == 1; }
        set { PlayerPrefs.SetInt("SoundOn", value ? 1 : 0); }
    }

    public bool MusicOn
    {
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("MusicOn", value ? 1 : 0);
            Messenger<bool>.Broadcast("SwitchMusic", value);
        }
    }

    public override void Release()
    {
    }
}
