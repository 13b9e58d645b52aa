using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start: registers the scenes, loads Level1 and runs the frame loop.
	/// Usage: dotnet run --project host [-- --frames N] [--sign-in PLAYER]   (default: until the game quits;
	/// --sign-in: the next Play Games sign-in lets PLAYER in)
	/// </summary>
	public static class Program
	{
		public static void Start()
		{
			Scenes.Register();
			EngineHost.LoadScene("Level1");
		}

		public static int Main(string[] args)
		{
			int frames = -1;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i]);
				if (args[i] == "--sign-in" && i + 1 < args.Length) Prime31.PlayGameServices.signInNext(args[++i]);
			}
			Start();
			if (frames >= 0)
			{
				EngineHost.RunFrames(frames);
			}
			else
			{
				while (!EngineHost.QuitRequested) EngineHost.RunFrames(1);
			}
			Console.WriteLine("Stopped after frame " + EngineHost.Frame + " in scene " + EngineHost.CurrentScene);
			return 0;
		}
	}
}
