// Stand-in for UnityEngine.Input (and TouchScreenKeyboard, never shown): what the host feeds
// (EngineHost.SetAxis/SetKey/SetTouches/SetMouse) is what the game reads; key and button edges are
// computed per frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		/// <summary>
		/// Only a few of Unity's key codes are declared in this stub, with the same numbers Unity
		/// gives them.
		/// </summary>
		None = 0, Return = 13, Escape = 27, F = 102, G = 103, M = 109, P = 112, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class TouchScreenKeyboard
	{
		/// <summary>
		/// Always false in this stub, while Unity reports whether the on-screen keyboard is shown.
		/// </summary>
		public static bool visible { get { return false; } }
	}

	public static class Input
	{
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_HeldLastFrame = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		internal static readonly HashSet<KeyCode> Fed = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> FedAxes = new Dictionary<string, float>();
		internal static Touch[] FedTouches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static bool multiTouchEnabled { get; set; } = true;

		public static float GetAxis(string axisName)
		{
			float v;
			return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		/// <summary>
		/// Returns the same fed value as GetAxis, while in Unity GetAxis is smoothed and only
		/// GetAxisRaw gives the unsmoothed value.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return s_Up.Contains(KeyCode.Mouse0 + button); }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static void ResetInputAxes()
		{
			s_Axes.Clear();
			s_Held.Clear();
			s_Down.Clear();
			s_Up.Clear();
		}

		internal static void BeginFrame()
		{
			s_Axes.Clear();
			foreach (KeyValuePair<string, float> a in FedAxes) s_Axes[a.Key] = a.Value;
			s_Held.Clear();
			s_Held.UnionWith(Fed);
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in s_Held) if (!s_HeldLastFrame.Contains(k)) s_Down.Add(k);
			foreach (KeyCode k in s_HeldLastFrame) if (!s_Held.Contains(k)) s_Up.Add(k);
			s_HeldLastFrame.Clear();
			s_HeldLastFrame.UnionWith(s_Held);
			s_Touches = FedTouches;
		}

		internal static void Reset()
		{
			ResetInputAxes();
			s_HeldLastFrame.Clear();
			Fed.Clear();
			FedAxes.Clear();
			FedTouches = new Touch[0];
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}
}
