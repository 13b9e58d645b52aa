/*
 * Plays background music on the object's single AudioSource, taking clip and volume from
 * UnitsAudioHelper's config by music id. The "SwitchMusic" message and the music setting toggle
 * mute rather than stopping playback. FadeOut ramps the volume to zero in a coroutine, and any new
 * PlayMusic cancels it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BGMController : MonoSingleton<BGMController>
{
    public const string MainMenuMusic = "MainMenuMusic";
    public const string InGameMusic = "InGameMusic";
    public const string InGameMusic_1v1 = "InGameMusic_1v1";
    public const string InGameMusic_2v2 = "InGameMusic_2v2";
    public const string InGameMusic_boss = "InGameMusic_boss";
    public const string InGameMusic_dare = "InGameMusic_dare";
    public const string InGameMusic_endless = "InGameMusic_endless";
    private AudioSource audioSource;

    void Awake()
    {
        // add listener
        Messenger<bool>.AddListener("SwitchMusic", OnSwitchMusic);

    }
    public override void Release()
    {
        // remove listener
        Messenger<bool>.RemoveListener("SwitchMusic", OnSwitchMusic);

    }
    private void OnSwitchMusic(bool val)
    {
        this.audioSource.mute = !val;
    }

    void Start()
    {
        // audioSource is assigned only here, so PlayMusic, FadeOut and OnSwitchMusic need Start to
        // have run; the two main-menu volume methods check for null instead.
        audioSource = this.GetComponent<AudioSource>();
    }
    public void PlayInGameMusic()
    {
        GameModes gameMode = BeforeGameInfo.inst.GameMode;
        string inGameMusicName = InGameMusic;
        // Modes not listed fall back to the generic InGameMusic id.
        switch (gameMode)
        {
            case GameModes.Map_Boss:
                inGameMusicName = InGameMusic_boss;
                break;
            case GameModes.Dare:
                inGameMusicName = InGameMusic_dare;
                break;
            case GameModes.Endless:
                inGameMusicName = InGameMusic_endless;
                break;
            case GameModes.PHOTON_VER_1V1:
                inGameMusicName = InGameMusic_1v1;
                break;
            case GameModes.PHOTON_VER_2V2:
                inGameMusicName = InGameMusic_2v2;
                break;
            default:
                inGameMusicName = InGameMusic;
                break;
        }
        PlayMusic(inGameMusicName);
    }
    public void PlayMusic(string name)
    {
        bool isOn = LocalSettingManager.inst.MusicOn;
        // Reapplies the saved music setting as mute on every call, so a track started while music
        // is off stays silent.
        OnSwitchMusic(isOn);

        // Cancels a running FadeOut so it cannot keep lowering the new track's volume.
        this.StopAllCoroutines();
        audioSource.clip = UnitsAudioHelper.GetAudioClip(name);
        audioSource.volume = UnitsAudioHelper.GetAudioVolume(name);
        audioSource.Play();

    }
    public void PlayMainMenuMusic()
    {
        PlayMusic(MainMenuMusic);
    }
    /// <summary>
    /// 主菜单界面的背景音乐会受到界面特效的影响而微微变得更小，所以这里进行了专门的处理
    /// 这是在主菜单，没有加载对战战斗场景之前单独进行的处理
    /// </summary>
    public void DecreaseMainMenuVolume()
    {
        if (null != audioSource)
        {
            // For example, a configured volume of 0.5 becomes 0.3.
            audioSource.volume = UnitsAudioHelper.GetAudioVolume(MainMenuMusic) * 0.6f;
        }
    }
    /// <summary>
    /// 恢复到主菜单界面的背景音乐刚开始的时候的声音水平
    /// </summary>
    public void RecoverMainMenuVolume()
    {
        if (null != audioSource)
        {
            audioSource.volume = UnitsAudioHelper.GetAudioVolume(MainMenuMusic);
        }
    }
    public void FadeOut()
    {
        this.StopAllCoroutines();
        this.StartCoroutine("FadeOut_enum");
    }
    IEnumerator FadeOut_enum()
    {
        float from = Time.realtimeSinceStartup;
        // Uses real time, so the 1.5 s fade still runs when Time.timeScale is 0; at 0.75 s t is
        // 0.5 and the volume is half the starting value.
        float time = 1.5f;
        float fromValue = this.audioSource.volume;
        while (Time.realtimeSinceStartup - from < time)
        {
            float t = (Time.realtimeSinceStartup - from) / time;
            this.audioSource.volume = Mathf.Lerp(fromValue, 0.0f, t);
            yield return null;
        }
        // The volume stays at 0 until PlayMusic or one of the volume methods sets it again.
        this.audioSource.volume = 0.0f;
        yield break;
    }
}
