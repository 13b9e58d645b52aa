/*
 * Shows the hint text for the current fight-tutorial state, received through "FTEnterState" and
 * applied once in Start. Each state maps to a localized hint. When the hint differs from the
 * displayed Message, a coroutine fades the old text out, swaps in the new text, waits, then fades
 * it in. The bound TxtAlpha drives the fade, and RollHint carries a second line used by the roll
 * steps.
 */
using System;
using System.Collections;
using UnityEngine;
using EZData;

public class FightTutorialPage : MonoBehaviourContext
{
	private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateRollHintProperty = new EZData.Property<string>();

	private readonly EZData.Property<float> _privateTxtAlphaProperty = new EZData.Property<float>();

	public EZData.Property<string> MessageProperty
	{
		get
		{
			return _privateMessageProperty;
		}
	}

	public string Message
	{
		
		get
		{
			return MessageProperty.GetValue();
		}
		set
		{
			MessageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> RollHintProperty
	{
		get
		{
			return _privateRollHintProperty;
		}
	}

	public string RollHint
	{
		
		get
		{
			return RollHintProperty.GetValue();
		}
		set
		{
			RollHintProperty.SetValue(value);
		}
	}

	public EZData.Property<float> TxtAlphaProperty
	{
		get
		{
			return _privateTxtAlphaProperty;
		}
	}

	public float TxtAlpha
	{
		
		get
		{
			return TxtAlphaProperty.GetValue();
		}
		set
		{
			TxtAlphaProperty.SetValue(value);
		}
	}

	private void Awake()
	{
		Messenger<FightTutorialState>.AddListener("FTEnterState", OnFTEnterState);
	}

	private void Start()
	{
		OnFTEnterState(TutorialController.CurFTState);
	}

	private void OnDestroy()
	{
		Messenger<FightTutorialState>.RemoveListener("FTEnterState", OnFTEnterState);
	}

	private void OnFTEnterState(FightTutorialState _state)
	{
		// States with no case, and the init, welcome and s03 states, leave hint empty, so the
		// current message fades out to blank.
		string hint = string.Empty;
		switch (_state)
		{
		case FightTutorialState.a00_Init:
		case FightTutorialState.a01_Welcome:
		case FightTutorialState.s03_DialogCompleteCalibrate:
			break;
		case FightTutorialState.s02_Calibrate:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.calibrateStart);
			// The calibrate step sets Message and full alpha directly, so the comparison below
			// finds no difference and the text appears instantly without a fade.
			TxtAlpha = 1f;
			Message = hint;
			break;
		case FightTutorialState.s04_LeftTilt:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.leftTilt);
			break;
		case FightTutorialState.s05_RightTilt:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.rightTilt);
			break;
		case FightTutorialState.s06_DialogCompleteTilt:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.tiltCompleted);
			break;
		case FightTutorialState.s07_FireMissile:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.fireMissile);
			break;
		case FightTutorialState.s08_FireCannon:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.fireCannon);
			break;
		case FightTutorialState.s09_DialogRoll:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.rollIntro);
			break;
		case FightTutorialState.s10_LeftRoll:
			// Both roll steps keep the rollIntro main message, so it does not fade between s09,
			// s10 and s11; only RollHint changes, and it is set without a fade.
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.rollIntro);
			RollHint = LocalizeUtils.GetTutorialHint(TutorialHint.leftRoll);
			break;
		case FightTutorialState.s11_RightRoll:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.rollIntro);
			RollHint = LocalizeUtils.GetTutorialHint(TutorialHint.rightRoll);
			break;
		case FightTutorialState.s12_DialogCompleteRoll:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.rollCompleted);
			break;
		case FightTutorialState.s13_DialogFindEnemy:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.findEnemy);
			break;
		case FightTutorialState.s14_DialogDestroyEnemy:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.followRadar);
			break;
		case FightTutorialState.s15_DialogCompleteDestroyEnemy:
			hint = LocalizeUtils.GetTutorialHint(TutorialHint.enemyKilled);
			break;
		case FightTutorialState.s16_DialogCompleteFight:
			hint = string.Empty;
			break;
		}
		if (string.Compare(Message, hint) != 0)
		{
			SetMessageText(hint);
		}
	}

	private void SetMessageText(string txt)
	{
		MyDebug.Debug.Log("SetMessageText :" + txt);
		// Starting and stopping by name cancels any running fade, so the newest text always wins;
		// stopping by name affects only coroutines started by name.
		StopCoroutine("UpdateMessage");
		StartCoroutine("UpdateMessage", txt);
	}

	private IEnumerator UpdateMessage(string txt)
	{
		float fadeoutTime = 0.2f;
		float fadeinTime = 0.05f;
		float whiteWait = 0.5f;
		float curAlpha = TxtAlpha;
		// The fade-out length scales with the current alpha: alpha 1 gives 0.2 s, alpha 0.5 gives
		// 0.1 s, and alpha 0 is raised to 0.01 s. The result is capped at 1 s.
		float fadeTime = TxtAlpha * fadeoutTime;
		if (fadeTime <= 0f)
		{
			fadeTime = 0.01f;
		}
		else if (fadeTime > 1f)
		{
			fadeTime = 1f;
		}
		double beginTime = Time.realtimeSinceStartup;
		double passTime = 0.0;
		// Real time is used, so the fades run at the same speed regardless of the game's time
		// scale.
		while ((double)Time.realtimeSinceStartup - beginTime < (double)fadeTime)
		{
			passTime = (double)Time.realtimeSinceStartup - beginTime;
			TxtAlpha = Mathf.Lerp(curAlpha, 0f, (float)passTime / fadeTime);
			yield return null;
		}
		Message = txt;
		TxtAlpha = (curAlpha = 0f);
		// The text stays invisible for the half-second whiteWait before fading in.
		yield return Yielders.GetWaitForSeconds(whiteWait);
		passTime = 0.0;
		beginTime = (double)Time.realtimeSinceStartup;
		fadeTime = fadeinTime;
		while ((double)Time.realtimeSinceStartup - beginTime < (double)fadeTime)
		{
			passTime = (double)Time.realtimeSinceStartup - beginTime;
			TxtAlpha = Mathf.Lerp(curAlpha, 1f, (float)passTime / fadeTime);
			yield return null;
		}
		// The loop can exit before the lerp reaches 1, so full opacity is set explicitly.
		TxtAlpha = 1f;
	}
}
