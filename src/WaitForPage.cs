/*
 * Shows a wait-for-opponent page that pauses game time while it is up and runs a real-time
 * countdown, which ends the PvP wait when it expires. If the opponent has not loaded, the cancel
 * button starts gray and disabled and is switched on after a delay. Cancelling, a timeout and
 * RemoteBack each stop the countdown.
 */
using UnityEngine;
using System.Collections;
using Debug = MyDebug.Debug;

public class WaitForPage : BasePage
{
	public UISprite btn_cancel;
	/// <summary>
	/// Derived waits: the button stays off for 8 - 5 = 3 s, then the page waits a further 20 - 8 -
	/// 5 = 7 s. That gives 10 s in total, against 8 s when the opponent has already loaded.
	/// </summary>
	private float waitButtonEnableTime = 8.0f;


	void Awake()
	{
		PageEventComponent.Attach(this.gameObject);
	}

	public void RemoteBack ()
	{
		// Stops the countdown so the timeout never calls WaitForEnd.
		this.StopAllCoroutines ();
	}

	IEnumerator CountTime()
	{
		Debug.Log (PvpController.Inst.isOpponentLoad + " " + PvpController.Inst.isLoaded);
		Debug.Log (!PvpController.Inst.isOpponentLoad || PvpController.Inst.isLoaded);
		
		if (!PvpController.Inst.isOpponentLoad)
		{
			btn_cancel.spriteName = "H_BTN_Gray_S";
			btn_cancel.gameObject.collider2D.enabled = false;

			yield return StartCoroutine(YieldTime(waitButtonEnableTime - 5));

			btn_cancel.spriteName = "H_BTN_Green_S";
			btn_cancel.gameObject.collider2D.enabled = true;

			yield return StartCoroutine(YieldTime(20-waitButtonEnableTime - 5));
		}
		else
		{
			btn_cancel.gameObject.collider2D.enabled = true;
			btn_cancel.spriteName = "H_BTN_Green_S";
			yield return StartCoroutine(YieldTime(8));
		}

		

		WaitForEnd();
	}

	/// <summary>
	/// Uses real time because OnBringIn pauses game time.
	/// </summary>
	IEnumerator YieldTime(float needTime)
	{
		var beginTime = Time.realtimeSinceStartup;
		while ((Time.realtimeSinceStartup - beginTime) < needTime)
		{
			yield return null;
		}
	}

	public void WaitForEnd()
	{
		// false marks a timeout, while OnClickCancel passes true for a user cancel.
		PvpController.Inst.FinishPvpWithWait(false);
		MonoSingleton<PageController>.inst.ShowWaitOpponentPage(false);
	}

	public void OnClickCancel()
	{
		StopAllCoroutines();

		PvpController.Inst.FinishPvpWithWait(true);
		MonoSingleton<PageController>.inst.ShowWaitOpponentPage(false);
	}

	public override void OnDismiss(PageData param)
	{
		TimeEx.ResumeTime();
		StopAllCoroutines();
	}

	public override void OnBringIn(PageData param)
	{
		// Time is paused here and resumed in OnDismiss, so these two calls must stay paired.
		TimeEx.PauseTime();
		StartCoroutine(CountTime());
	}

	override public void OnCreate(PageData data)
	{
	}
}
