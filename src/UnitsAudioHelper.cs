/*
 * Maps config ids to clip names and volumes loaded from the JSON text asset "Audio/AudioConfig",
 * and plays, stops or fetches clips through AudioManager, NGUITools or ResourcePool. Each config
 * value is "name" or "name,volume"; names resolve under "Audio/Fighting/", and a missing volume
 * reads as 1. Unit sounds use the key unit code + "_" + the SoundType name. Every play method
 * first checks LocalSettingManager.SoundOn and returns -1 or null when sound is off.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
public class UnitsAudioHelper
{
    private const string fightClipPath = "Audio/Fighting/";
    private static Dictionary<string, string> audioNameDic;
    private static Dictionary<string, float> audioVolumeDic;
    private static AudioClip buttonClickAudioClip;
    /// <summary>
    /// Loads the config on first use of the class; ReloadConfigData repeats the same load.
    /// </summary>
    static UnitsAudioHelper()
    {
        audioNameDic = new Dictionary<string, string>();
        audioVolumeDic = new Dictionary<string, float>();
        LoadAudioConfigData();
    }
    public static void ReloadConfigData() {
        LoadAudioConfigData();
    }
    private static void LoadAudioConfigData()
    {
        // Clearing first means that ids removed from the config disappear on reload.
        audioNameDic.Clear();
        audioVolumeDic.Clear();
        string fromJsonStr = UnityEngine.Resources.Load<TextAsset>("Audio/AudioConfig").ToString();
        IDictionary data = Json.Deserialize(fromJsonStr) as IDictionary;
        // For example, "a.mp3,0.5" gives name "a.mp3" and volume 0.5, and "b.mp3" gives name
        // "b.mp3" and volume 1.
        foreach (DictionaryEntry item in data)
        {
            string _id = item.Key.ToString();
            string _temp = item.Value.ToString();
            string[] _tempArray = _temp.Split(',');
            audioNameDic[_id] = _tempArray[0];
            // Ids containing "Music" are not preloaded; every other clip is loaded through
            // ResourcePool ahead of its first play.
            if (!_id.Contains("Music"))
            {
                ResourcePool.inst.LoadResource(fightClipPath + _tempArray[0]);
            }
            if (_tempArray.Length > 1)
            {
                // Invariant culture makes "0.5" parse with a dot whatever the device locale.
                audioVolumeDic[_id] = float.Parse(_tempArray[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                audioVolumeDic[_id] = 1.0f;
            }
        }
    }

    public static string GetAudioPath(string _id)
    {
        return fightClipPath + GetAudioName(_id);
    }

    public static string GetAudioPath(string _id, SoundType _soundType)
    {
        return fightClipPath + GetAudioName(_id, _soundType);
    }

    public static string GetAudioName(string _id, SoundType _soundType)
    {
        // Concatenating the enum uses its member name, giving a key of the form
        // "unitCode_MemberName".
        string key = _id + "_" + _soundType;
        string audioName = null;
        audioNameDic.TryGetValue(key, out audioName);
        return audioName;
    }

    /// <summary>
    /// eg: "skill_0010_Ring.mp3"
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static string GetAudioName(string _id)
    {
        string audioName = null;
        audioNameDic.TryGetValue(_id, out audioName);
        return audioName;
    }

    public static float GetAudioVolume(string _id, SoundType _soundType)
    {
        string key = _id + "_" + _soundType;
        float nameVolume = 0.0f;
        if (!audioVolumeDic.TryGetValue(key, out nameVolume))
        {
            // An id with no entry plays at full volume instead of silently.
            nameVolume = 1.0f;
        }
        return nameVolume;
    }

    public static float GetAudioVolume(string _id)
    {
        float nameVolume = 0.0f;
        if (!audioVolumeDic.TryGetValue(_id, out nameVolume))
        {
            nameVolume = 1.0f;
        }
        return nameVolume;
    }

    public static int PlayClip(string _unitCode, Vector3 _pos, SoundType _soundType)
    {
        if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
        {
            return -1;
        }
        string audioName = GetAudioName(_unitCode, _soundType);
        // A missing entry or the name "none" means no sound, and -1 is returned without touching
        // AudioManager.
        if (audioName == null || audioName == "none")
        {
            return -1;
        }
        float volume = GetAudioVolume(_unitCode, _soundType);
        return AudioManager.Inst.PlayClip(fightClipPath + audioName, _pos, volume);
    }

    public static AudioClip GetAudioClip(string _clipId)
    {
        string clipPath = GetAudioPath(_clipId);
        AudioClip audioClip = ResourcePool.inst.LoadResource(clipPath) as AudioClip;
        return audioClip;
    }

    public static AudioSource PlayeUIClip(string _clipId)
    {
        if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
        {
            return null;
        }

        float volume = GetAudioVolume(_clipId);
        AudioClip audioClip = GetAudioClip(_clipId);
        // Plays through NGUITools, outside AudioManager's pool, so the play has no ID and StopClip
        // cannot stop it.
        return NGUITools.PlaySound(audioClip, volume);
    }

    public static int PlayClip(string _clipId, Vector3 _pos)
    {
        if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
        {
            return -1;
        }
        float volume = GetAudioVolume(_clipId);
        string clipPath = GetAudioPath(_clipId);
        return AudioManager.Inst.PlayClip(clipPath, _pos, volume);
    }

    public static int PlayClip(string _clipId, Transform target)
    {
        if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
        {
            return -1;
        }
        float volume = GetAudioVolume(_clipId);
        string clipPath = GetAudioPath(_clipId);
        return AudioManager.Inst.PlayClip(clipPath, target, volume);
    }

    public static void StopClip(int playID)
    {
        if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
        {
            return;
        }
        AudioManager.Inst.StopClip(playID);
    }
    /// <summary>
    /// 获取按钮点击的音效
    /// </summary>
    /// <param name="clipId"></param>
    /// <returns></returns>
    public static AudioClip GetButtonAudioClip(string clipId)
    {
        // Only the first call loads a clip; later calls return that same clip whatever id they
        // pass.
        if (null == buttonClickAudioClip)
        {
            buttonClickAudioClip = GetAudioClip(clipId);
        }
        return buttonClickAudioClip;
    }
    /// <summary>
    /// 根据播放id列表获取对应的音效源列表
    /// </summary>
    /// <param name="playIDList"></param>
    /// <returns></returns>
    public static List<MyBaseAudioSource> GetAudioSourceList(List<int> playIDList)
    {
        return AudioManager.Inst.GetAudioSourceList(playIDList);
    }
}
