// Stand-in for FingerGestures' recognizers: each reads the fingers in Update and raises FingerGestures.OnGestureEvent and its message.
using System.Collections.Generic;
using UnityEngine;
using Finger = FingerGestures.Finger;

public abstract class GestureRecognizer : MonoBehaviour
{
	// The message goes to EventMessageTarget, else this GameObject; named EventMessageName, else "On" + the gesture's name (OnTap, OnDrag, OnPinch, OnSwipe).
	public string EventMessageName;
	public GameObject EventMessageTarget;

	// Pixels a finger may move and still tap; what it must move to start a drag or pinch.
	protected const float MoveTolerance = 10f;

	void Update() { Recognize(FingerGestures.Fingers); }

	protected abstract void Recognize(List<Finger> fingers);

	protected void Raise(Gesture gesture)
	{
		FingerGestures.Fire(gesture);
		string message = string.IsNullOrEmpty(EventMessageName) ? "On" + gesture.GetType().Name.Replace("Gesture", "") : EventMessageName;
		(EventMessageTarget ? EventMessageTarget : gameObject).SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
	}

	protected static Vector2 Center(List<Finger> fingers, bool start)
	{
		Vector2 sum = Vector2.zero;
		foreach (Finger f in fingers) sum += start ? f.m_StartPosition : f.Position;
		return sum / fingers.Count;
	}
}

public class TapRecognizer : GestureRecognizer
{
	public int RequiredTaps = 1;
	const float MaxDelayBetweenTaps = 0.4f;

	int m_Taps;
	float m_LastTapTime;

	protected override void Recognize(List<Finger> fingers)
	{
		if (fingers.Count != 1 || fingers[0].m_Down) return;
		Finger f = fingers[0];
		if ((f.Position - f.m_StartPosition).magnitude > MoveTolerance)
		{
			m_Taps = 0;
			return;
		}
		m_Taps = Time.unscaledTime - m_LastTapTime <= MaxDelayBetweenTaps ? m_Taps + 1 : 1;
		m_LastTapTime = Time.unscaledTime;
		if (m_Taps < RequiredTaps) return;
		m_Taps = 0;
		Raise(new TapGesture { Position = f.Position, StartPosition = f.m_StartPosition });
	}
}

// One or more fingers moving together; a change in their number ends the drag.
public class DragRecognizer : GestureRecognizer
{
	DragGesture m_Gesture;

	protected override void Recognize(List<Finger> fingers)
	{
		List<Finger> down = fingers.FindAll(f => f.m_Down);
		if (m_Gesture != null && down.Count != m_Gesture.Fingers.Count)
		{
			m_Gesture.Phase = ContinuousGesturePhase.Ended;
			Raise(m_Gesture);
			m_Gesture = null;
		}
		if (down.Count == 0) return;
		Vector2 position = Center(down, false);
		if (m_Gesture == null)
		{
			Vector2 start = Center(down, true);
			if ((position - start).magnitude < MoveTolerance) return;
			m_Gesture = new DragGesture { StartPosition = start, Position = start, Phase = ContinuousGesturePhase.Started };
		}
		else if (position == m_Gesture.Position) return;
		else m_Gesture.Phase = ContinuousGesturePhase.Updated;
		m_Gesture.DeltaMove = position - m_Gesture.Position;
		m_Gesture.Position = position;
		m_Gesture.Fingers = down;
		Raise(m_Gesture);
	}
}

public class PinchRecognizer : GestureRecognizer
{
	PinchGesture m_Gesture;
	float m_Gap;

	protected override void Recognize(List<Finger> fingers)
	{
		List<Finger> down = fingers.FindAll(f => f.m_Down);
		if (down.Count != 2)
		{
			if (m_Gesture == null) return;
			m_Gesture.Phase = ContinuousGesturePhase.Ended;
			Raise(m_Gesture);
			m_Gesture = null;
			return;
		}
		float gap = Vector2.Distance(down[0].Position, down[1].Position);
		if (m_Gesture == null)
		{
			m_Gap = Vector2.Distance(down[0].m_StartPosition, down[1].m_StartPosition);
			if (Mathf.Abs(gap - m_Gap) < MoveTolerance) return;
			m_Gesture = new PinchGesture { StartPosition = Center(down, true), Fingers = down, Phase = ContinuousGesturePhase.Started };
		}
		else if (gap == m_Gap) return;
		else m_Gesture.Phase = ContinuousGesturePhase.Updated;
		m_Gesture.Delta = gap - m_Gap;
		m_Gap = gap;
		m_Gesture.Position = Center(down, false);
		Raise(m_Gesture);
	}
}

// A finger lifted after moving far and fast enough.
public class SwipeRecognizer : GestureRecognizer
{
	// Pixels and pixels per second; MaxDistance 0 sets no limit.
	public float MinDistance = 50f, MaxDistance, MinVelocity = 100f;
	public int MaxSimultaneousGestures = 1;

	protected override void Recognize(List<Finger> fingers)
	{
		for (int i = 0; i < fingers.Count && i < MaxSimultaneousGestures; i++)
		{
			Finger f = fingers[i];
			Vector2 move = f.Position - f.m_StartPosition;
			float distance = move.magnitude, velocity = distance / (Time.unscaledTime - f.m_StartTime);
			if (f.m_Down || distance < MinDistance || (MaxDistance > 0f && distance > MaxDistance) || velocity < MinVelocity) continue;
			SwipeGesture gesture = NewGesture();
			gesture.Position = f.Position;
			gesture.StartPosition = f.m_StartPosition;
			gesture.Velocity = velocity;
			gesture.Direction = (FingerGestures.SwipeDirection)((Mathf.RoundToInt(Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg / 45f) + 8) % 8);
			gesture.SubHorizDirection = move.x < 0f ? FingerGestures.SwipeDirection.Left : FingerGestures.SwipeDirection.Right;
			Raise(gesture);
		}
	}

	protected virtual SwipeGesture NewGesture() { return new SwipeGesture(); }
}

public class PresentSwipeRecognizer : SwipeRecognizer
{
	// The parameters are read as they stand; there is nothing to work out again.
	public void UpdateParam() { }

	protected override SwipeGesture NewGesture() { return new PresentSwipeGesture(); }
}
