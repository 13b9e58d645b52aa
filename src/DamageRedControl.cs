/*
 * Flashes a red damage overlay. Enable restarts a coroutine that fades the texture in over 0.2 s
 * and out over 3 s. Timing uses realtimeSinceStartup, so the fade runs at wall-clock speed
 * whatever Time.timeScale is. Calling Enable again mid-fade stops the running fade and starts over
 * from alpha 0.
 */
using System.Collections;

using UnityEngine;

public class DamageRedControl : MonoSingleton<DamageRedControl>
{
    public UITexture uiSprite;

    void Start()
    {
        Disable();
    }

    public override void Release()
    { }

    public void Enable()
    {
        if (gameObject.activeInHierarchy)
        {
            // Stopping first keeps two fades from writing alpha at once. StopCoroutine by name
            // only stops coroutines started by the same string, which is why both calls use the
            // name.
            StopCoroutine("FadeinThenFadeoutEnum");
            StartCoroutine("FadeinThenFadeoutEnum");
        }
    }

    IEnumerator FadeinThenFadeoutEnum()
    {
        float beginTime = Time.realtimeSinceStartup;
        float passTime = 0;

        float fadeinNeedTime = 0.2f;
        float fadeoutNeedTime = 3f;

        // 开启显示，
        uiSprite.enabled = true;
        uiSprite.alpha = 0;
        // 自动渐变、

        while (Time.realtimeSinceStartup - beginTime < fadeinNeedTime)
        {
            yield return null;
            passTime = Time.realtimeSinceStartup - beginTime;
            uiSprite.alpha = Mathf.Lerp(0f, 1, passTime / fadeinNeedTime);
        }

        yield return null;
        // Alpha is pinned to 1 because the last lerp step of the fade-in can stop short, and the
        // fade-out must start from full opacity.
        uiSprite.alpha = 1;

        // fadein之后，fadeout
        beginTime = Time.realtimeSinceStartup;
        passTime = 0;

        while (Time.realtimeSinceStartup - beginTime < fadeoutNeedTime)
        {
            yield return null;
            passTime = Time.realtimeSinceStartup - beginTime;
            uiSprite.alpha = Mathf.Lerp(1f, 0, passTime / fadeoutNeedTime);
        }
        uiSprite.alpha = 0;
        uiSprite.enabled = false;
    }

    void Disable()
    {
        uiSprite.enabled = false;
    }
}
