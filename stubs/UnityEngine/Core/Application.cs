// Stand-in for UnityEngine.Application. dataPath is the repository's Assets/ folder (or
// UNITY_DATA_PATH); persistentDataPath is UNITY_PERSISTENT_DATA_PATH, else a folder under the
// user's local data. Scenes load through the host's table (EngineHost.RegisterScene).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		static string s_DataPath;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = logMessageReceived;
			if (cb != null) cb(condition, stackTrace, type);
		}

		public static string dataPath
		{
			get
			{
				if (s_DataPath == null) s_DataPath = FindDataPath();
				return s_DataPath;
			}
		}

		static string FindDataPath()
		{
			string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
			if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "Assets");
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}

		public static string persistentDataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				string path = !string.IsNullOrEmpty(env) ? env
					: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "AirCombat");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// This stub always reports LinuxPlayer, and isPlaying is always true, whatever the host
		/// is; Unity reports the platform actually running and gives false for isPlaying in edit
		/// mode.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>
		/// This stub only logs the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit() { Engine.Quit(); }

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false, null); }
		public static bool isLoadingLevel { get { return false; } }
		public static string loadedLevelName { get { return Engine.LoadedScene; } }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(levelName, true, op);
			return op;
		}
	}
}
