using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game as the start command does, with its saved data in a fresh temporary folder.
	/// </summary>
	public static class GameRun
	{
		public static string Start()
		{
			string dir = Path.Combine(Path.GetTempPath(), "aircombat-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
			EngineHost.Reset();
			Host.Program.Start();
			return dir;
		}
	}
}
