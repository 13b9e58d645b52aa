// The host API of the engine stand-in (README.md, "Host API"): what Unity's player does around the
// game's code. The start (host/) and the tests register the scenes, load the first one, run frames
// and feed input through it.
using System;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Seconds of game time that one frame advances (before Time.timeScale).</summary>
		public static float FrameTime
		{
			get { return Time.FrameStep; }
			set { Time.FrameStep = value; }
		}

		/// <summary>Adds a scene to the build list: its index is the order of registration.</summary>
		public static void RegisterScene(string name, Action build)
		{
			Engine.Scenes.RemoveAll(s => s.Key == name);
			Engine.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Loads a scene now (outside a frame), as the player loads the first scene.</summary>
		public static void LoadScene(string name) { Engine.RequestLoad(name, false, null); }

		public static string CurrentScene { get { return Engine.LoadedScene; } }
		public static bool QuitRequested { get { return Engine.QuitRequested; } }
		public static int Frame { get { return Time.frameCount; } }

		/// <summary>Runs up to <paramref name="count"/> frames; stops early when the game quits.</summary>
		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
		}

		/// <summary>Runs frames until the condition holds (checked before each frame); false if it
		/// did not within maxFrames or the game quit.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				if (Engine.QuitRequested) return false;
				Engine.Frame();
			}
			return condition();
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too), stops all coroutines and
		/// timers, sets time back to zero, clears the input and re-reads PlayerPrefs from its file.</summary>
		public static void Reset() { Engine.Reset(); }

		/// <summary>Sends OnApplicationPause(paused) to the active MonoBehaviours, as the player does
		/// when the app goes to the background (true) and comes back (false).</summary>
		public static void Pause(bool paused) { Engine.Pause(paused); }

		public static void SetAxis(string name, float value) { Input.FedAxes[name] = value; }
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) Input.Fed.Add(key);
			else Input.Fed.Remove(key);
		}
		public static void SetMouse(Vector3 position, bool buttonDown)
		{
			Input.mousePosition = position;
			SetKey(KeyCode.Mouse0, buttonDown);
		}
		public static void SetTouches(params Touch[] touches) { Input.FedTouches = touches ?? new Touch[0]; }
		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
	}
}
