using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game as the start command does, with its saved data in a fresh temporary folder,
	/// and keeps the errors the game logs.
	/// </summary>
	public static class GameRun
	{
		// The phone as the player holds it, level.
		public static readonly Vector3 Held = new Vector3(-0.63f, 0, -0.92f);

		/// <summary>
		/// One list for all tests; it can be shared because the assembly turns test parallelization
		/// off. It is cleared at each start.
		/// </summary>
		public static readonly List<string> Errors = new List<string>();

		static GameRun()
		{
			// Subscribed once, in the static constructor, so starts do not add the handler again.
			// Only errors and exceptions are kept, not warnings.
			Application.logMessageReceived += (condition, stackTrace, type) =>
			{
				if (type == LogType.Error || type == LogType.Exception) Errors.Add(condition);
			};
		}

		public static string Start()
		{
			// A new folder for every start, so no test sees another's saved data.
			string dir = Path.Combine(Path.GetTempPath(), "aircombat-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// Saved reads GameServer.json from Application.persistentDataPath, so this folder must
			// be the one the game uses; it is set before the engine is reset and the game started.
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
			EngineHost.Reset();
			NewProcess();
			// Cleared after NewProcess, so errors logged while the last run's clients are torn
			// down do not count against this run.
			Errors.Clear();
			Host.Program.Start();
			return dir;
		}

		// What a new process starts without: the game's singletons (each a static field of its own
		// type), static event handlers, hotfixes and message listeners, the AI's and the tilt filter's state,
		// the game-scope data that lives across scenes, the chat and Photon plug-ins' clients, the Play Games sign-in and the account check.
		static void NewProcess()
		{
			AVOS.AVBinding.Logout();
			Prime31.PlayGameServices.signOut();
			PhotonNetwork.Disconnect();
			const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public
				| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
			foreach (Type t in typeof(UserProfile).Assembly.GetTypes())
			{
				// Generic definitions are skipped. The walk through base types reaches a singleton
				// field declared in a generic base, as DataMgrSingleton<T>'s field of type T,
				// whose type is then t itself.
				for (Type d = t; d != null && !t.ContainsGenericParameters && d != typeof(object); d = d.BaseType)
				{
					foreach (System.Reflection.FieldInfo f in d.GetFields(all))
					{
						// Clears fields of the type's own type (singleton instances), delegates
						// (static events) and DelegateBridge (hotfixes). readonly and const fields
						// are left as they are.
						if ((f.FieldType == t || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(XLua.DelegateBridge)) && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
					}
				}
			}
			// Statics the rule above does not reach, put back to the values they start with.
			typeof(SearchTargetState).GetField("lastWaitTimeIndex", all).SetValue(null, 0);
			((System.Collections.IList)typeof(AIMs_mid).GetField("ignoreStateList", all).GetValue(null)).Clear();
			typeof(FlightAcceleration).GetField("_currentAcceleration", all).SetValue(null, Vector3.zero);
			typeof(CollectResAnimMgr).GetField("isMissionCompleteAnimFinished", all).SetValue(null, true);
			typeof(UIMapBuilding_Resource).GetField("isAppearTweenFinished", all).SetValue(null, true);
			typeof(SocialAccountChecker).GetField("isChecked", all).SetValue(null, false);
			((System.Collections.IDictionary)typeof(SGData).GetField("gameScopeDataDic", all).GetValue(null)).Clear();
			((System.Collections.IDictionary)typeof(Messenger).Assembly.GetType("MessengerTable").GetField("s_Listeners", all).GetValue(null)).Clear();
			AVOS.AVIMClient.Current = new AVOS.AVIMClient();
			// The last process's Photon clients are gone with it, and what waited for them; the cloud closes their rooms.
			((System.Collections.IList)typeof(NetworkingPeer).GetField("s_Peers", all).GetValue(null)).Clear();
			((System.Collections.IList)typeof(NetworkingPeer).GetField("s_Rooms", all).GetValue(null)).Clear();
			// A new peer after its lists are cleared, instead of null, so the Photon calls made
			// next find one.
			PhotonNetwork.networkingPeer = new NetworkingPeer();
		}

		// The start, for a returning player (hangar guide done, the tag the server gave him) whose records the server keeps, up to the
		// hangar; record: more fields of the saved player (JSON members), which win over the defaults.
		public static Transform ToHangar(string record = null)
		{
			string dir = Start();
			// Written once Start has returned and before RunUntil runs any frames. The record's
			// members come after the defaults, so a repeated key has its record value last.
			File.WriteAllText(Path.Combine(dir, "GameServer.json"), "{\"players\":{\"" + Identifys.UserId
				+ "\":{\"id\":10001,\"PlayerTag\":\"VVZBZUZQ\",\"Gold\":1800,\"Diamond\":20,\"OwnerPlanes\":[\"C01\"],\"Tutorial\":{\"ChangeName\":1,\"EnterBattlefield\":1}"
				+ (record == null ? "" : "," + record) + "}}}");
			// At most 300 frames for the hangar to appear, or the test fails.
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			EngineHost.RunFrames(2);
			return GameObject.Find("MainPage").transform;
		}

		// The player's record as the server keeps it.
		public static Dictionary<string, object> Saved()
		{
			var store = (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameServer.json")));
			return (Dictionary<string, object>)((Dictionary<string, object>)store["players"])[Identifys.UserId];
		}

		// The game started again on the same saved data, up to the hangar.
		public static Transform Restart()
		{
			EngineHost.Reset();
			NewProcess();
			Errors.Clear();
			Host.Program.Start();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			return GameObject.Find("MainPage").transform;
		}

		// The start up to a fight the player starts from the hangar's map: its one building, a Defence of level 1, attacked; record as ToHangar's.
		public static void ToMapFight(string record = null)
		{
			// Seconds since TimeManager.UNIX_START, so the building's refreshTime is now.
			double now = (DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds;
			Click(ToHangar("\"MapBuilding\":{\"refreshTime\":" + now + ",\"pos\":{\"n1\":{\"bt\":2,\"code\":\"1_1\"}}}" + (record == null ? "" : "," + record)), "GameMode");
			Attack(GameObject.Find("MapUIPage").transform, "n1");
		}

		// The map building's fight, as its dialog's Attack starts it, up to the player's plane in Level4.
		public static void Attack(Transform map, string posId, string dialog = "MapDialog_Common")
		{
			EngineHost.SetAcceleration(Held);
			Click(map, "MapRoot/Map/Buildings/" + posId);
			Click(GameObject.Find(dialog).transform, "Bg/Attack");
			Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "Level4" && GameInfo.inst.Player != null, 600));
		}

		// A fight's result page, once it has finished coming in.
		public static Transform OverPage(string name)
		{
			Assert.True(EngineHost.RunUntil(() => GameObject.Find(name) != null, 300));
			// 150 frames let the result page finish coming in before its texts are read.
			EngineHost.RunFrames(150);
			return GameObject.Find(name).transform;
		}

		// The player's hands until the battle is over: the phone tilted toward the enemy plane nearest the nose (circling while there is
		// none), the HUD's cannon held down while it is ahead and near, its missile tapped while one is locked; meanwhile: what the
		// test looks at after each frame.
		public static void Fight() { Fight(null); }

		public static void Fight(Action meanwhile)
		{
			Transform hud = GameObject.Find("HUDPage").transform;
			bool firing = false;
			// At most 9000 frames, so a fight that never ends fails the assertion below instead of
			// hanging.
			for (int frame = 0; frame < 9000 && !BattleManager.IsGameOver; frame++)
			{
				EngineHost.RunFrames(1);
				if (meanwhile != null) meanwhile();
				// No plane: inputs are left unchanged until there is one.
				if (GameInfo.inst.Player == null) continue;
				Transform plane = GameInfo.inst.Player.transform;
				UnitManager enemy = GameInfo.inst.enemyUnitMangerList.Where(u => u != null && u.unitAction.unitType == UnitType.AIPlane)
					.OrderBy(u => Vector3.Angle(plane.forward, u.transform.position - plane.position) * 20 + Vector3.Distance(u.transform.position, plane.position)).FirstOrDefault();
				// With no enemy the aim is to the right, so the plane circles.
				Vector3 to = enemy == null ? Vector3.right : plane.InverseTransformPoint(enemy.transform.position);
				// The tilt is added to Held, each axis clamped to ±0.4, with y's sign flipped.
				EngineHost.SetAcceleration(Held + new Vector3(Mathf.Clamp(to.normalized.x, -0.4f, 0.4f), Mathf.Clamp(-to.normalized.y, -0.4f, 0.4f), 0));
				// Ahead means within about 14° of the nose (cosine 0.97) and closer than 900.
				bool ahead = to.normalized.z > 0.97f && to.magnitude < 900;
				// The press is sent only when it changes; firing takes the new state in the same
				// expression.
				if (ahead != firing) UICamera.Notify(hud.Find("Controls/Cannon").gameObject, "OnPress", firing = ahead);
				// While a target is locked the missile is tapped at most once every 10 frames.
				if (frame % 10 == 0 && GameInfo.inst.Player.GetComponent<PlayerPlaneAction>().LockedTarget != null) UICamera.Notify(hud.Find("Controls/Missile").gameObject, "OnClick", null);
			}
			Assert.True(BattleManager.IsGameOver);
		}

		public static string Text(Transform page, string path)
		{
			return page.Find(path).GetComponent<UILabel>().text;
		}

		public static string Sprite(Transform page, string path)
		{
			return page.Find(path).GetComponent<UISprite>().spriteName;
		}

		public static bool Shown(Transform page, string path)
		{
			return page.Find(path).gameObject.activeSelf;
		}

		public static void Click(Transform page, string path)
		{
			UICamera.Notify(page.Find(path).gameObject, "OnClick", null);
			// Thirty frames after every tap let the page react; the tests read results straight
			// after Click.
			EngineHost.RunFrames(30);
		}
	}
}
