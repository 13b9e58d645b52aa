// Stand-in for UnityEngine.Time: the host's loop advances a fixed step per frame, so runs are
// deterministic; timeScale is honoured.
namespace UnityEngine
{
	public class Time
	{
		static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime, s_LevelLoadTime;
		static int s_FrameCount;
		internal static bool InFixedStep;
		internal static float FrameStep = 1f / 30f;

		public static float time { get { return s_Time; } }
		public static float unscaledTime { get { return s_UnscaledTime; } }
		public static float deltaTime { get { return InFixedStep ? fixedDeltaTime : s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		/// <summary>
		/// Unsmoothed here, unlike Unity's smoothed deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		/// <summary>
		/// Unlike Unity, where this is wall-clock seconds since start, it returns the summed
		/// unscaled frame steps.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;

		internal static void Advance()
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = FrameStep;
			s_DeltaTime = FrameStep * timeScale;
			s_Time += s_DeltaTime;
			s_UnscaledTime += FrameStep;
		}

		internal static void OnLevelLoaded() { s_LevelLoadTime = s_Time; }

		internal static void Reset()
		{
			s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = s_LevelLoadTime = 0f;
			s_FrameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
