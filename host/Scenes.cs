using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The game's scenes as the Unity project's build settings list them. Engine scenes are not
	/// written: each builder creates the scene's root objects with the game's real components.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			EngineHost.RegisterScene("Level1", Level1);
			EngineHost.RegisterScene("Level3", Level3);
			EngineHost.RegisterScene("Level2_3D", Level2_3D);
			EngineHost.RegisterScene("Level4", Level4);
		}

		/// <summary>Creates a root object, inactive while its components are added, then wakes it
		/// as a scene load does (Awake and OnEnable of each component).</summary>
		static GameObject Root(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			foreach (Type t in components) go.AddComponent(t);
			go.SetActive(true);
			return go;
		}

		/// <summary>Start-up: SDK initialisation.</summary>
		static void Level1()
		{
			Root("SDKInit", typeof(SDKInit));
		}

		/// <summary>Loading screen between scenes.</summary>
		static void Level3()
		{
		}

		/// <summary>Hangar and menus.</summary>
		static void Level2_3D()
		{
		}

		/// <summary>Battle.</summary>
		static void Level4()
		{
		}
	}
}
