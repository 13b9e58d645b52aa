/*
 * Shows an airflow mesh while the plane speeds up. StartSpeedUpEffect activates the object and
 * fades it in to maxAlpha over about 2 s. StopSpeedUpEffect fades it out over 1 s, then
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class PlaneSpeedUpAirflow : MonoBehaviour
{
	public MeshRenderer render;

	private bool isSpeeding = false; //是否处于加速状态中. 
	
	private float alpha;
	
	public float maxAlpha = 0.8f;
	
	public bool IsSpeeding
	{
		get
		{
			return isSpeeding;
		}
	}

	void Start ()
	{
		SetAlpha(0);
		SetActive(false);
	}

	void SetAlpha(float alpha)
	{
		this.alpha = alpha;
		this.render.sharedMaterial.SetFloat("_Alpha", alpha);
	}
	
	public void StartSpeedUpEffect()
	{
		SetActive(true);
		SetAlpha(0);
		// Stopping any running fade first keeps a fade-in and a fade-out from fighting over the
		// alpha.
		StopAllCoroutines();
		StartCoroutine("Fadein");
	}

	public void StopSpeedUpEffect()
	{
		// IsSpeeding turns false at once, even though the object stays visible until the fade-out
		// ends.
		isSpeeding = false;
		StopAllCoroutines();
		StartCoroutine("Fadeout");
	}
	
	private void SetActive(bool active)
	{
		isSpeeding = active;
		this.gameObject.SetActive(active);
	}
	
	IEnumerator Fadein()
	{
		float startTime = Time.time;
		float tempAlpha = alpha;
		while (tempAlpha < maxAlpha)
		{
			yield return Yielders.EndOfFrame;
			float timePassed = Time.time - startTime;
			// Alpha rises by maxAlpha every 2 s: after 1 s it is 0.4 with the default 0.8. The
			// loop ends on the first frame at or above maxAlpha, and the next lines clamp to it.
			float progress = timePassed / 2;
			tempAlpha = progress * maxAlpha;
			SetAlpha(tempAlpha);
		}
		tempAlpha = maxAlpha;
		SetAlpha(tempAlpha);
		
		yield return Yielders.EndOfFrame;
	}
	IEnumerator Fadeout()
	{
		float startTime = Time.time;
		float startAlpha = alpha;
		while (alpha > 0)
		{
			yield return Yielders.EndOfFrame;
			float timePassed = Time.time - startTime;
			float progress = timePassed / 1;
			
			// The clamp stops at 0 after 1 s, which ends the loop.
			progress = Mathf.Clamp01(1 - progress);
			SetAlpha(startAlpha *  progress);
		}
		
		yield return Yielders.EndOfFrame;
		SetActive(false);
	}
}
