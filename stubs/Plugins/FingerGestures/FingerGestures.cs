// Stand-in for FingerGestures: the fingers read from Input (touches, else the left mouse button), the gestures and the global gesture event.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
	// In 45 degree steps counter-clockwise from right; Sub is below the horizontal.
	public enum SwipeDirection { Right, UpRight, Up, UpLeft, Left, SubLeft, Down, SubRight }

	public class Finger
	{
		public Vector2 Position { get; internal set; }
		internal int m_Id;
		internal Vector2 m_StartPosition;
		internal float m_StartTime;
		internal bool m_Down;
	}

	public static event Action<Gesture> OnGestureEvent;

	internal static void Fire(Gesture gesture) { OnGestureEvent?.Invoke(gesture); }

	static readonly List<Finger> s_Fingers = new List<Finger>();
	static int s_Frame = -1;

	// The fingers down this frame, and those lifted since the last one (m_Down false).
	internal static List<Finger> Fingers
	{
		get
		{
			if (s_Frame == Time.frameCount) return s_Fingers;
			s_Frame = Time.frameCount;
			s_Fingers.RemoveAll(f => !f.m_Down);
			foreach (Finger f in s_Fingers) f.m_Down = false;
			if (Input.touchCount > 0) foreach (Touch t in Input.touches) Press(t.fingerId, t.position);
			else if (Input.GetMouseButton(0)) Press(0, Input.mousePosition);
			return s_Fingers;
		}
	}

	static void Press(int id, Vector2 position)
	{
		Finger finger = s_Fingers.Find(f => f.m_Id == id);
		if (finger == null) s_Fingers.Add(finger = new Finger { m_Id = id, m_StartPosition = position, m_StartTime = Time.unscaledTime });
		finger.Position = position;
		finger.m_Down = true;
	}
}

public enum ContinuousGesturePhase { Started, Updated, Ended }

public class Gesture
{
	public Vector2 Position { get; internal set; }
	public Vector2 StartPosition { get; internal set; }
}

public class ContinuousGesture : Gesture
{
	public ContinuousGesturePhase Phase { get; internal set; }
	public List<FingerGestures.Finger> Fingers { get; internal set; }
}

public class TapGesture : Gesture { }

public class DragGesture : ContinuousGesture
{
	public Vector2 DeltaMove { get; internal set; }
}

public class PinchGesture : ContinuousGesture
{
	// Change of the gap between the two fingers since the last event, in pixels.
	public float Delta { get; internal set; }
}

public class SwipeGesture : Gesture
{
	public FingerGestures.SwipeDirection Direction { get; internal set; }
	// Left or Right: the side the swipe went to.
	public FingerGestures.SwipeDirection SubHorizDirection { get; internal set; }
	// Pixels per second.
	public float Velocity { get; internal set; }
}

public class PresentSwipeGesture : SwipeGesture
{
	public Vector2 InitPosition { get { return StartPosition; } }
}
