/*
 * Fades a full-screen UISprite between transparent and black using coroutines timed by
 * realtimeSinceStartup, so Time.timeScale does not slow them. Each public fade first stops all
 * coroutines, so only the latest fade runs. ToBlack and ToTransparent use the fixed one-second
 * needTime. Fadeout (to black) and Fadein (to clear) take a duration through fadeNeedTime, and
 * FadeoutThenFadein runs a delayed 0.5 s rise and 0.5 s fall.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 用来黑场的
/// </summary>
public class FadeControl : MonoSingleton<FadeControl>
{
	public UISprite sprite;

    const float DEFAULT_NEED_TIME = 1f;
	
	float needTime = 1f;
    float fadeNeedTime = 1f;

    public void ToBlack()
    {
        MyDebug.Debug.LogWarning(Time.time + " >>>>>> ToBlack");
		StopAllCoroutines();
		StartCoroutine("FadeEnum", true);
	}
	IEnumerator FadeEnum(bool toBlack)
	{
		float beginTime = Time.realtimeSinceStartup;
		float passTime = 0;
		sprite.enabled = true;
		if(toBlack)
		{
			sprite.alpha = 0;
			// Alpha is set after each yield from elapsed/needTime, and Lerp clamps, so the last
			// pass reaches 1 exactly; half a second into a one-second fade gives 0.5.
			while(Time.realtimeSinceStartup - beginTime < needTime)
			{
				yield return null;
				passTime = Time.realtimeSinceStartup - beginTime;
                sprite.alpha = Mathf.Lerp(0, 1, passTime / needTime);
			}
		}
		else
		{
			sprite.alpha = 1;
			while(Time.realtimeSinceStartup - beginTime < needTime)
			{
				yield return null;
				passTime = Time.realtimeSinceStartup - beginTime;
                sprite.alpha = Mathf.Lerp(1, 0, passTime / needTime);
			}
		}
		// Fading to black leaves the sprite enabled at full alpha, while fading to transparent
		// hides it.
		sprite.enabled = !toBlack;
	}
	
	public void ToTransparent()
	{
		StopAllCoroutines();
		StartCoroutine("FadeEnum", false);
	}
	
	/// <summary>
	/// 秒亮，缓灭
	/// </summary>
	/// <param name="delay">Delay.</param>
	public void FadeoutThenFadein(float delay)
	{
		// Cancelling first means repeated calls restart the delay instead of queuing several runs;
		// StopAllCoroutines elsewhere does not cancel this Invoke.
		CancelInvoke("_FadeoutThenFadein");
		Invoke("_FadeoutThenFadein", delay);
	}

	void _FadeoutThenFadein()
	{
		StopAllCoroutines();
		StartCoroutine("FadeoutThenFadeinEnum");
	}

	IEnumerator FadeoutThenFadeinEnum()
	{
		float beginTime = Time.realtimeSinceStartup;
		float passTime = 0;
		float fadeoutNeedTime = 0.5f;
		float fadeintNeedTime = 0.5f;

		sprite.enabled = true;
		sprite.alpha = 0;
		while(Time.realtimeSinceStartup - beginTime < fadeoutNeedTime)
		{
			yield return null;
			passTime = Time.realtimeSinceStartup - beginTime;
			sprite.alpha = Mathf.Lerp(0, 1, passTime / fadeoutNeedTime);
		}

		yield return null;
		
		sprite.alpha = 1;
		beginTime = Time.realtimeSinceStartup;
		passTime = 0;
		while(Time.realtimeSinceStartup - beginTime < fadeintNeedTime)
		{
			yield return null;
			passTime = Time.realtimeSinceStartup - beginTime;
			sprite.alpha = Mathf.Lerp(1, 0, passTime / fadeintNeedTime);
		}
		sprite.alpha = 0;
		sprite.enabled = false;
	}

	public void Fadein()
	{
		StartFade(false, 1);
	}
	
	public void Fadein(float time)
	{
		StartFade(false, time);
	}
	
	public void Fadeout()
	{
		StartFade(true, 1);
	}

	public void Fadeout(float time)
	{
		StartFade(true, time);
	}
	
	void StartFade(bool fadeout, float time)
	{
		StopAllCoroutines();
		// With a time of 0 the loop never runs, so a fade-out stays enabled at alpha 0 and a
		// fade-in ends hidden.
		fadeNeedTime = time;
		StartCoroutine("FadeEnumCoroutine", fadeout);
	}

	IEnumerator FadeEnumCoroutine(bool fadeout)
	{
        MyDebug.Debug.LogWarning(Time.time + " FadeEnumCoroutine >>> " + Time.time + "   " + fadeout);
		// beginTime is read after this one-frame wait, so the wait is not counted in the duration.
		yield return null;
        float beginTime = Time.realtimeSinceStartup;
        float passTime = 0;
        sprite.enabled = true;
        if (fadeout)
        {
            sprite.alpha = 0;
            while (Time.realtimeSinceStartup - beginTime < fadeNeedTime)
            {
                yield return null;
                passTime = Time.realtimeSinceStartup - beginTime;
                sprite.alpha = Mathf.Lerp(0, 1, passTime / fadeNeedTime);
            }
        }
        else
        {
            sprite.alpha = 1;
            while (Time.realtimeSinceStartup - beginTime < fadeNeedTime)
            {
                yield return null;
                passTime = Time.realtimeSinceStartup - beginTime;
                sprite.alpha = Mathf.Lerp(1, 0, passTime / fadeNeedTime);
            }
            sprite.enabled = false;
        }
	}
	
	/// <summary>
	/// Snaps to black without stopping coroutines, so any running fade overwrites alpha on its next
	/// frame.
	/// </summary>
	public void SetToBlack()
	{
		sprite.enabled = true;
		sprite.alpha = 1;
	}

	public override void Release()
	{
	}
	
}
