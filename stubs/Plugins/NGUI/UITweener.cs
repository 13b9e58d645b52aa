// Stand-in for NGUI's tweens: a UITweener advances with the frame loop (unscaled time when ignoreTimeScale), sets its value each frame and runs onFinished when done; UIPlayTween plays the tweens of its target.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor, mDirection = 1f, mStartTime;
	bool mStarted;

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		// No step runs here until the next frame's Update, while NGUI's Play also calls Update at
		// once.
		if (enabled) return;
		mStarted = false;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample();
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished.Clear();
		EventDelegate.Add(onFinished, del);
	}

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;
		if (duration > 0f) mFactor += mDirection * (ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime) / duration;
		if (style == Style.Loop) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		bool done = style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f);
		if (done) mFactor = duration > 0f ? Mathf.Clamp01(mFactor) : mDirection > 0f ? 1f : 0f;
		Sample();
		if (!done) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	void Sample()
	{
		float f = Mathf.Clamp01(mFactor);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(f) : f);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.LerpUnclamped(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Vector3.LerpUnclamped(from, to, factor); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect r = GetComponent<UIRect>();
		if (r != null) r.alpha = Mathf.LerpUnclamped(from, to, factor);
	}
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public bool includeChildren;
	public bool resetOnPlay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	int mActive;

	// plays the target's tweens of the group; onFinished runs when the last is done (at once if there are none)
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy) return;
		mActive = 0;
		foreach (UITweener tw in includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>())
		{
			if (tw.tweenGroup != tweenGroup) continue;
			mActive++;
			tw.Play(forward);
			if (resetOnPlay) tw.ResetToBeginning();
			EventDelegate.Add(tw.onFinished, OnFinished, true);
		}
		if (mActive == 0) EventDelegate.Execute(onFinished);
	}

	void OnFinished()
	{
		if (--mActive == 0) EventDelegate.Execute(onFinished);
	}
}

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;
	bool mOneShot;
	// set in a prefab instead of a callback: methodName is sent to target's object
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }

	public EventDelegate(Callback call) { mCallback = call; }

	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, callback, false); }

	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate d in list)
		{
			if (d != null && d.mCallback == callback) return;
		}
		list.Add(new EventDelegate(callback) { mOneShot = oneShot });
	}

	internal static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			if (d.mOneShot) list.Remove(d);
			// A target with a methodName becomes a SendMessage to the target's GameObject, which
			// reaches that method on every script there, where NGUI calls the method by reflection
			// on the target script alone.
			if (d.mCallback != null) d.mCallback();
			else if (d.target != null) d.target.SendMessage(d.methodName);
		}
	}
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
