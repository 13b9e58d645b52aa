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
			foreach (string terrain in Enum.GetNames(typeof(TerrainNames)))
			{
				EngineHost.RegisterScene(terrain, () => { });
			}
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

		/// <summary>Instantiates the scene objects kept as a prefab under Resources/Scenes/, under their own name.</summary>
		static void Prefab(string path)
		{
			UnityEngine.Object.Instantiate(Resources.Load("Scenes/" + path)).name = path.Substring(path.LastIndexOf('/') + 1);
		}

		/// <summary>Start-up: SDK initialisation, the start-up driver (config, language, login), the NGUI root for its dialogs.</summary>
		static void Level1()
		{
			Root("SDKInit", typeof(SDKInit));
			Root("Level1", typeof(Level1));
			Prefab("UI Root");
		}

		/// <summary>Loading screen between scenes: the NGUI root, the loading view and its driver.</summary>
		static void Level3()
		{
			Prefab("UI Root");
			Prefab("Level3/Loading");
		}

		/// <summary>Hangar and menus: the NGUI root the pages go under, the 3D hangar with its camera and gestures, the driver,
		/// the check of the signed-in social account.</summary>
		static void Level2_3D()
		{
			Prefab("UI Root");
			Prefab("Level2_3D/Hangar");
			Root("Level2", typeof(Level2));
			Root("SocialAccountChecker", typeof(SocialAccountChecker));
		}

		/// <summary>Battle, with the swipe recognizer that hands the player's swipes to FightOperateController.FingerSwipe.</summary>
		static void Level4()
		{
			Root("Level4", typeof(Level4));
			Root("BattleManager", typeof(BattleManager));
			FightOperateController.Inst.gameObject.AddComponent<PresentSwipeRecognizer>().EventMessageName = "FingerSwipe";
		}
	}
}
