// Stand-in for UnityEngine.Debug: writes to the console and raises Application.logMessageReceived.
// UNITY_LOG_LEVEL (log | warning | error | none) limits what is printed.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		static readonly int s_Level = ParseLevel(Environment.GetEnvironmentVariable("UNITY_LOG_LEVEL"));

		static int ParseLevel(string s)
		{
			switch ((s ?? "").ToLowerInvariant())
			{
				case "none": return 0;
				case "error": return 1;
				case "warning": return 2;
				default: return 3;
			}
		}

		/// <summary>
		/// Always true in this stub; Unity gives true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		static void Write(LogType type, string message, string stackTrace)
		{
			int level = type == LogType.Log ? 3 : (type == LogType.Warning ? 2 : 1);
			if (level <= s_Level)
			{
				string prefix = type == LogType.Log ? "" : "[" + type + "] ";
				Console.WriteLine(prefix + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
			}
			Application.RaiseLog(message, stackTrace, type);
		}

		public static void Log(object message) { Write(LogType.Log, Convert.ToString(message), ""); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message), ""); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message), Environment.StackTrace); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", Environment.StackTrace); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Convert.ToString(message), Environment.StackTrace); }

		/// <summary>
		/// The draw calls do nothing here, where Unity draws the lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}
