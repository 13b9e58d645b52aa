/*
 * Runs a five-second calibration countdown measured with Time.realtimeSinceStartup, which is
 * unaffected by Time.timeScale. OnBringIn calls RefreshPage, which pauses or resumes game time
 * depending on IgnorePauseMode and starts the timer. Update then recomputes the remaining seconds
 * each frame into bound properties. When the time runs out, it resumes time, resets the flight
 * neutral vector and broadcasts "Recalibrate". A static instance set in Awake and cleared in
 * OnDestroy lets other code query IsCalibrating or cancel it.
 */
using UnityEngine;

public class CalibratePage : BasePage
{
	private float leftTime;

	private float startTime;

	private bool timing;

	private const float totalTime = 5f;

	private static CalibratePage _inst;

	private readonly EZData.Property<int> _privateCalibrateTimeProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privateHandFrameProperty = new EZData.Property<int>();

	public EZData.Property<int> CalibrateTimeProperty
	{
		get
		{
			return _privateCalibrateTimeProperty;
		}
	}

	public int CalibrateTime
	{
		
		get
		{
			return CalibrateTimeProperty.GetValue();
		}
		set
		{
			CalibrateTimeProperty.SetValue(value);
		}
	}

	public EZData.Property<int> HandFrameProperty
	{
		get
		{
			return _privateHandFrameProperty;
		}
	}

	public int HandFrame
	{
		
		get
		{
			return HandFrameProperty.GetValue();
		}
		set
		{
			HandFrameProperty.SetValue(value);
		}
	}

	public static CalibratePage Inst
	{
		get
		{
			return _inst;
		}
	}

	public static bool IsCalibrating
	{
		get
		{
			// Reports false while the page object is inactive, even if timing is still set.
			if (_inst != null && _inst.gameObject.activeSelf)
			{
				return _inst.timing;
			}
			return false;
		}
	}

	public static void CancelCalibrating()
	{
		if (_inst != null && _inst.gameObject.activeSelf)
		{
			_inst.Cancel();
		}
	}

	private void Awake()
	{
		_inst = this;
	}

	private void OnDestroy()
	{
		_inst = null;
	}

	private void Update()
	{
		if (timing)
		{
			float elapsed = Time.realtimeSinceStartup - startTime;
			// Example: 4.6 s after start, leftTime is 0.4, so the display already rounds to 0
			// while the countdown is still running.
			leftTime = totalTime - elapsed;
			if (leftTime < 0f)
			{
				timing = false;
				leftTime = 0f;
				TimeEx.ResumeTime();
				FlightAcceleration.setNeutralVector();
				Messenger.Broadcast("Recalibrate");
			}
			CalibrateTime = Mathf.RoundToInt(leftTime);
			// Alternates 1 and 0 as the rounded count drops, for example 5→1, 4→0, 3→1.
			HandFrame = CalibrateTime % 2;
		}
	}

	public void RefreshPage()
	{
		if (MonoSingleton<BeforeGameInfo>.inst.IgnorePauseMode)
		{
			TimeEx.ResumeTime();
		}
		else
		{
			TimeEx.PauseTime();
		}
		timing = true;
		startTime = Time.realtimeSinceStartup;
		leftTime = totalTime;
	}

	public void Cancel()
	{
		// Only stops the countdown; time is not resumed and "Recalibrate" is not broadcast.
		timing = false;
	}

	public void OnTapAcceptNow()
	{
		// Backdates the start so the next Update treats the full five seconds as elapsed and
		// finishes through the normal expiry path; it has an effect only while timing is set.
		startTime = Time.realtimeSinceStartup - totalTime;
	}

	public override void OnCreate(PageData data)
	{
		
	}

	public override void OnBringIn(PageData data)
	{
		RefreshPage();
	}
}
