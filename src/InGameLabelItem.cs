/*
 * Animates an in-game banner through a data-bound context. ShowText fills the context with the
 * hint texts and a boss line, fades alpha in while scaling from 3 to 1, holds for showTime, then
 * fades out and hides the banner. DismissText interrupts whatever is running with a one-second
 * fade from the current alpha. All timing uses real time since startup, so the banner keeps
 * animating when the time scale changes. Awake must run before either call, since it creates the
 * context and caches the transform.
 */
using UnityEngine;
using System.Collections;
using System;

public class InGameLabelItem : MonoBehaviour
{
    public NguiRootContext View;
    public InGameLabelItemContext Context;
    const float SCALE_FADEIN = 3;
    const float SCALE_FADEOUT = 1;
    public EasingCurvesUtil.EaseType easeTypeFadein = EasingCurvesUtil.EaseType.easeOutBack;
    public EasingCurvesUtil.EaseType easeTypeFadeout = EasingCurvesUtil.EaseType.easeOutBack;

    Transform trans;
    void Awake()
    {
        this.Context = new InGameLabelItemContext();
        View.SetContext(this.Context);

        trans = transform;
    }

    public void ShowText(float fadeInTime, float fadeOutTime, float showTime, string hint, string subHint = "")
    {
        StopAllCoroutines();
        StartCoroutine(ShowText_IEnum(fadeInTime, fadeOutTime, showTime, hint, subHint));
    }
    IEnumerator ShowText_IEnum(float fadeInTime, float fadeOutTime, float showTime, string hint, string subHint)
    {
        float passTime = 0;

        Context.VisableHint = true;
        Context.Alpha = 0;
        this.Context.Hint = hint;
        this.Context.SubHint = subHint;
        SetBossTalk();

        float scale = SCALE_FADEIN;
        trans.localScale = Vector3.one * scale;

        float beginTime = Time.realtimeSinceStartup;
        // The condition is <= and elapsed time is updated after easing, so the first frame is
        // drawn at lerp 0 and the end state is forced right after the loop.
        while (passTime <= fadeInTime)
        {
            float lerpVal = Mathf.Clamp01(passTime / fadeInTime);
            Context.Alpha = EasingCurvesUtil.Easing(0f, 1f, lerpVal, easeTypeFadein);
            scale = EasingCurvesUtil.Easing(SCALE_FADEIN, SCALE_FADEOUT, lerpVal, easeTypeFadein);
            trans.localScale = Vector3.one * scale;
            passTime = Time.realtimeSinceStartup - beginTime;
            yield return null;
        }
        Context.Alpha = 1;
        trans.localScale = Vector3.one;

        beginTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - beginTime < showTime)
        {
            yield return null;
        }

        passTime = 0;
        beginTime = Time.realtimeSinceStartup;
        while (passTime < fadeOutTime)
        {
            float lerpVal = passTime / fadeOutTime;
            Context.Alpha = EasingCurvesUtil.Easing(1f, 0f, lerpVal, easeTypeFadeout);
            // Both endpoints of the scale ease are 1, so this phase visibly changes only alpha.
            scale = EasingCurvesUtil.Easing(1f, SCALE_FADEOUT, lerpVal, easeTypeFadeout);
            trans.localScale = Vector3.one * scale;
            passTime = Time.realtimeSinceStartup - beginTime;
            yield return null;
        }
        // Alpha is not forced to 0 here; the last frame's eased value remains while the hint is
        // hidden.
        Context.VisableHint = false;
    }

    public void DismissText()
    {
        StopAllCoroutines();
        // SCALE_FADEOUT doubles as the fade duration here, giving a one-second fade.
        StartCoroutine(FadeOut(SCALE_FADEOUT));
    }
    IEnumerator FadeOut(float fadeOutTime)
    {
        float passTime = 0;
        float orgA = Context.Alpha;
        float scale = SCALE_FADEOUT;

        float beginTime = Time.realtimeSinceStartup;
        while (passTime < fadeOutTime)
        {
            float lerpVal = passTime / fadeOutTime;
            Context.Alpha = EasingCurvesUtil.Easing(orgA, 0f, lerpVal, easeTypeFadeout);
            scale = EasingCurvesUtil.Easing(SCALE_FADEOUT, SCALE_FADEOUT, lerpVal, easeTypeFadeout);
            trans.localScale = Vector3.one * scale;
            passTime = Time.realtimeSinceStartup - beginTime;
            yield return null;
        }
        Context.Alpha = 0;
    }

    /// <summary>
    /// Only BOSS mode gets a line, looked up by mission index, so mission 3 reads key BossTalk_3;
    /// other modes clear it.
    /// </summary>
    void SetBossTalk()
    {
        if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.BOSS)
        {
            int index = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
            Context.BossTalk = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BossTalk_" + index);
        }
        else
        {
            Context.BossTalk = String.Empty;
        }
    }
}
