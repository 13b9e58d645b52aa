/*
 * On click, plays the chosen BtnClip by passing its enum name to UnitsAudioHelper.PlayeUIClip.
 */
using UnityEngine;

// 按钮音效: 点击时播放, 也可直接调用 PlayClip
public class xUIBtnSound : MonoBehaviour
{
    public enum BtnClip
    {
        BtnClip01,
    }

    public BtnClip clip;

    void OnClick()
    {
        PlayClip(clip);
    }

    public static void PlayClip(BtnClip clip = BtnClip.BtnClip01)
    {
        UnitsAudioHelper.PlayeUIClip(clip.ToString());
    }
}
