using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// A second player's game (a member of the team Aces) driven at the Photon level: its own client of the in-process cloud joins
	// the room the first player's game made and sends what that game's PhotonOpMgr, PvpController, PVPPlayerController,
	// PlaneTransformSync and SynPlaneAction send for a remote player: its join request and readiness, its views once
	// loaded, its plane (serialised by the game's PlaneTransformSync, flying straight, taking no damage) and, when
	// firing, missile hits on the enemy player it sees (its mirror of that plane follows the serialised moves).
	public class RemoteGame : MonoBehaviour
	{
		public NetworkingPeer peer;
		public PlayerInfo info;
		public readonly Dictionary<string, Camps> camps = new Dictionary<string, Camps>();
		public readonly List<PlayerInfo> players = new List<PlayerInfo>();
		public Transform plane, target;
		public bool firing;
		double m_FightAt;
		string m_Filter;

		public static RemoteGame Start(string filter)
		{
			GameObject root = new GameObject("RemoteGame");
			DontDestroyOnLoad(root);
			RemoteGame game = root.AddComponent<RemoteGame>();
			game.peer = new NetworkingPeer { SendMonoMessageTargets = new HashSet<GameObject> { root } };
			game.m_Filter = filter;
			// Every PhotonNetwork call made for this client must go through As.
			game.As(() => PhotonNetwork.ConnectToMaster("127.0.0.1", 5055, "YOUR_PHOTON_APP_ID", "autoJoinRoom"));
			return game;
		}

		public void As(Action a)
		{
			// The game's peer is put back even when the call throws.
			NetworkingPeer current = PhotonNetwork.networkingPeer;
			PhotonNetwork.networkingPeer = peer;
			try { a(); } finally { PhotonNetwork.networkingPeer = current; }
		}

		// A view of this client with its RPC receiver.
		public GameObject View(string name, int id)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = transform;
			// The view id is set while this client's peer is current, so the view is registered
			// with this client.
			As(() => go.AddComponent<PhotonView>().viewID = id);
			go.AddComponent<RemoteView>().game = this;
			return go;
		}

		/// <summary>
		/// This joins only a room matching the filter in the SQL lobby, and prefers fuller rooms.
		/// </summary>
		void OnConnectedToMaster() { PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, new TypedLobby("myLobby", LobbyType.SqlLobby), m_Filter); }

		void OnJoinedRoom()
		{
			// The player's photonId is this client's Photon player id, which keys the camps.
			info = new PlayerInfo("user_0_20002", PhotonNetwork.player.ID.ToString(), "Wingman", "TAG2", "2", "C01", "CN1", "MS1", 8, 180, 2, "Aces", "11", 0);
			info.viewID = PhotonNetwork.AllocateViewID();
			View("Op", 0).GetComponent<PhotonView>().RPC("OnRequestJoinRoom", PhotonTargets.MasterClient, PhotonNetwork.player, info.ToString(), false);
		}

		void Update()
		{
			// Fight sets m_FightAt. The views are made once, when Photon's time reaches it, and
			// the reset to 0 keeps them from being made again.
			if (m_FightAt > 0 && PhotonNetwork.time >= m_FightAt)
			{
				m_FightAt = 0;
				// The controller's view takes the last id, MAX_VIEW_IDS - 1.
				View("PvpController", PhotonNetwork.MAX_VIEW_IDS - 1);
				foreach (PlayerInfo p in players) View("Player_" + p.id, p.viewID);
			}
			// The plane flies straight at 150 units a second.
			if (plane != null) plane.position += plane.forward * 150f * Time.deltaTime;
			// One missile hit of 150 is sent every 15 frames, to the client that owns the target's
			// mirror.
			if (firing && target != null && Time.frameCount % 15 == 0)
			{
				As(() => target.GetComponent<PhotonView>().RPC("ApplyDamage_Request", PhotonPlayer.Find(int.Parse(players.Find(p => "Mirror_" + p.id == target.name).photonId)),
					new RpcDamagePack { damageName = info.id, damage = 150, ds = (int)DamageSource.Missile }.ToString()));
			}
		}

		public void Load(double at) { m_FightAt = at; }

		// Its own plane, as PVPPlayerController.Create_Realy makes and announces it.
		public void Fly()
		{
			// This runs once per game, however many mirrors arrive.
			if (plane != null) return;
			int id = 0;
			As(() => id = PhotonNetwork.AllocateViewID());
			plane = View("Plane", id).transform;
			plane.gameObject.AddComponent<PlaneTransformSync>();
			plane.position = new Vector3(0, 2000, 1500);
			plane.rotation = Quaternion.LookRotation(Vector3.right);
			// The announcement goes out through this player's own view. That view exists only
			// after the fight views are made.
			As(() => transform.Find("Player_" + info.id).GetComponent<PhotonView>().RPC("CreatePlane_Realy_Remote", PhotonTargets.Others,
				100f, 100f, plane.position, plane.rotation, 0, id, "{}", 100));
		}
	}

	public class RemoteView : MonoBehaviour
	{
		public RemoteGame game;

		[RPC]
		void OnAllowPlayerJoinRoom(PhotonPlayer photonPlayer, string realy, string camps, string virtuals) { Know(realy, camps, virtuals); }

		[RPC]
		void OnAllowVirtualPlayerJoinRoom(string virtuals, string camps) { Know("[]", camps, virtuals); }

		void Know(string realy, string camps, string virtuals)
		{
			// Camps are keyed by photonId. A later message overwrites earlier values.
			foreach (var e in (Dictionary<string, object>)MiniJSON.Json.Deserialize(camps)) game.camps[e.Key] = (Camps)Enum.Parse(typeof(Camps), e.Value.ToString());
			foreach (string json in ((List<object>)MiniJSON.Json.Deserialize(realy)).Concat((List<object>)MiniJSON.Json.Deserialize(virtuals)))
			{
				PlayerInfo p = new PlayerInfo(json);
				// A player announced again replaces his earlier entry instead of adding a second
				// one.
				game.players.RemoveAll(q => q.id == p.id);
				game.players.Add(p);
			}
		}

		[RPC]
		void IsReadyToFight() { GetComponent<PhotonView>().RPC("ReadyToFight", PhotonTargets.MasterClient, PhotonNetwork.player); }

		[RPC]
		void Fight(double startTime) { game.Load(startTime); }

		// Another player's plane as PVPPlayerController.CreatePlane_Realy_Remote mirrors it; the player's own it takes as target.
		[RPC]
		void CreatePlane_Realy_Remote(float HP, float OriginalHP, Vector3 position, Quaternion rotation, int activePlaneIdx, int viewID, string etcParamJson, int otherSidePing)
		{
			// Player views are named "Player_" plus the id.
			string id = name.Substring("Player_".Length);
			GameObject mirror = game.View("Mirror_" + id, viewID);
			mirror.transform.position = position;
			mirror.transform.rotation = rotation;
			mirror.AddComponent<PlaneTransformSync>();
			// Only a plane in the other camp becomes the target. Any mirror's arrival makes this
			// client fly.
			if (game.camps[game.players.Find(p => p.id == id).photonId] != game.camps[game.info.photonId]) game.target = mirror.transform;
			game.Fly();
		}

		[RPC]
		void BeDestroy_Remote(string lastAttacker)
		{
			// The target is cleared so that firing stops until a new enemy plane appears.
			if (game.target == transform) game.target = null;
			Destroy(gameObject);
		}
	}

	public class PvpTests
	{
		// A player who has PvP 1v1 and 2v2 (level 8); medals: this season's, or none yet.
		static string Record(int medal)
		{
			DateTime now = DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds).Date;
			string season = new DateTime(now.Year, now.Month, now.Day < 16 ? 1 : 16).ToString("yyyy-MM-dd HH:mm:ss");
			// A negative medal value leaves out the MedalRecord, so the player has no medals yet.
			return "\"Exp\":2800,\"UserAlias\":\"Falcon\"" + (medal < 0 ? "" : ",\"MedalRecord\":{\"cur\":{\"startAt\":\"" + season + "\",\"C\":" + medal + ",\"B\":0,\"A\":0,\"S\":0,\"T\":0}}");
		}

		static Transform Page(string name) { return GameObject.Find(name).transform; }

		static string Lang(string key) { return LanguageManager.inst.GetValue(key); }

		// From the hangar's PvP button through ChoosePvpPage to VersusPage, connected and in a room; a fresh Photon
		// client first, as a new start of the game's process has.
		static Transform Versus(string record, string mode)
		{
			// A fresh peer, so no room or state from an earlier test remains.
			PhotonNetwork.Disconnect();
			PhotonNetwork.networkingPeer = new NetworkingPeer();
			Transform main = GameRun.ToHangar(record);
			EngineHost.SetAcceleration(GameRun.Held);
			GameRun.Click(main, "Pvp");
			GameRun.Click(Page("ChoosePvpPage"), mode);
			Assert.True(EngineHost.RunUntil(() => PhotonNetwork.inRoom, 100));
			return Page("VersusPage");
		}

		static int Medal(Dictionary<string, object> saved)
		{
			return Convert.ToInt32(((Dictionary<string, object>)((Dictionary<string, object>)saved["MedalRecord"])["cur"])["C"]);
		}

		static int ExpectedMedal(PvpResult result)
		{
			float mine = 0, theirs = 0;
			// Expected medals come from the game's own average medals and its Lua CalcMedal, not
			// from a fixed number.
			PvpController.Inst.CalcAvgMedal(ref mine, ref theirs);
			return DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.CalcMedal(PlaneCategory.C, result, mine, theirs);
		}

		[Fact]
		public void A_1v1_against_a_robot_is_fought_to_its_result_and_its_medals_and_chest_are_kept()
		{
			double now = (DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds;
			// The chest interval is 86400 s with a target of 2 wins and 1 already counted, so one
			// win makes it ready to receive.
			Transform versus = Versus(Record(-1) + ",\"UserAvatar\":\"5\",\"PvpBonusPkg\":{\"start\":" + (int)now + ",\"itv\":86400,\"tgt\":2,\"cur\":1}", "Pvp1");
			Assert.Equal("Falcon", GameRun.Text(versus, "Scal/Me/Alias"));
			Assert.Equal(Lang("WaitForOtherPlayer"), GameRun.Text(versus, "BottomBar/Right"));

			// The master adds the game's robot when no one else comes; the countdown starts the fight.
			Assert.True(EngineHost.RunUntil(() => PhotonDataMgr.inst.GetOthers().Count == 1, 1000));
			PlayerInfo robot = PhotonDataMgr.inst.GetOthers()[0];
			Assert.StartsWith("Robot_", robot.id);
			// The robot is not a Photon player, so the room still counts one.
			Assert.Equal(1, PhotonNetwork.room.playerCount);
			EngineHost.RunFrames(10);
			Assert.Equal(robot.alias, GameRun.Text(versus, "Scal/V1/Table/0/Alias"));
			// Each row shows the player's avatar, his class's medal icon and his medals.
			Transform mine = versus.Find("Scal/Me"), his = versus.Find("Scal/V1/Table/0");
			Assert.Equal(new[] { "Avatar_5", "Medal_C", robot.avatar, "Medal_C" },
				new[] { mine.Find("Avatar"), mine.Find("MedalSprite"), his.Find("Avatar"), his.Find("MedalSprite") }.Select(t => t.GetComponent<UISprite>().spriteName));
			// With no record, the player's medal shows 0.
			Assert.Equal(new[] { "0", robot.vspoint.ToString() }, new[] { GameRun.Text(mine, "Medal"), GameRun.Text(his, "Medal") });
			Assert.True(versus.Find("BottomBar/Beginning").gameObject.activeSelf);
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null, 600));
			Assert.Equal("Level4", EngineHost.CurrentScene);

			// The player fights to the result (three kills, or the time is up); the first kill shows on the HUD and its score page.
			Transform hud = Page("HUDPage");
			PlayerInfo me = PvpController.Inst.GetAllBattlePlayer()[0];
			bool scored = false;
			GameRun.Fight(() =>
			{
				// Only the first kill is checked, once.
				if (scored || robot.deadNum + me.deadNum == 0) return;
				scored = true;
				string score = robot.deadNum + ":" + me.deadNum;
				Assert.Equal(score, GameRun.Text(hud, "FightStatus/Status"));
				GameRun.Click(hud, "FightStatus");
				Assert.Equal(score.Replace(":", " : "), GameRun.Text(Page("PVPScorePage"), "Score"));
				Assert.Equal("Falcon", GameRun.Text(Page("PVPScorePage"), "Friends/0/Name"));
				Assert.False(Page("PVPScorePage").Find("Seats/Friend1").gameObject.activeSelf);
				GameRun.Click(Page("PVPScorePage"), "Close");
			});
			int kills = robot.deadNum, lost = me.deadNum;
			// The fight ends at three kills or when the clock runs out.
			Assert.True(kills == 3 || FightTimeMgr.Inst.DisplayTime < 1);
			Assert.True(kills > lost);
			Assert.Equal(PvpResult.Win, FightStatusDataMgr.inst.PvpResult);
			int medal = ExpectedMedal(PvpResult.Win);
			Assert.Equal(medal, FightStatusDataMgr.inst.VsPoint);
			Assert.True(medal > 0);

			Transform over = GameRun.OverPage("PVPGameOverPage");
			Assert.Equal(Lang("Result_Win"), GameRun.Text(over, "Title"));
			Assert.Equal(kills + " : " + lost, GameRun.Text(over, "Score"));
			Assert.Equal(kills + ":" + lost, GameRun.Text(over, "Detail/Title"));
			Assert.Equal(kills.ToString(), GameRun.Text(over, "Detail/Friends/0/Score"));
			Assert.Equal(new[] { "Falcon", robot.alias }, over.Find("Players").Cast<Transform>().Select(t => GameRun.Text(t, "Name")));
			Assert.Equal(10001, PlayerTagManager.Decode(GameRun.Text(over.Find("Players").GetChild(0), "Tag").Substring(1)));
			Assert.Contains(over.Find("Grid").Cast<Transform>(), t => t.Find("Icon").GetComponent<UISprite>().spriteName == "Medal_C" && GameRun.Text(t, "Num") == medal.ToString());
			Assert.False(over.Find("Rematch").gameObject.activeSelf);
			// The client has left Photon once the fight is over.
			Assert.False(PhotonNetwork.connected);

			// The server keeps the medals of this season (the first fight opens it), the PvP counts and the chest's second win.
			var saved = GameRun.Saved();
			Assert.Equal(medal, Medal(saved));
			var battle = (Dictionary<string, object>)saved["BattleRecord"];
			Assert.Equal(1, Convert.ToInt32(battle["PVP1Count"]));
			Assert.Equal(1, Convert.ToInt32(battle["PVP1WinCount"]));
			Assert.Equal(medal, Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.C));
			Assert.Equal(PvpBonusPkgState.WaitReceive, Singleton<PvpBonusPkgRecordMgr>.inst.GetCurrentBonusState);

			GameRun.Click(over, "Menu");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			GameRun.Click(Page("MainPage"), "Pvp");
			GameRun.Click(Page("ChoosePvpPage"), "BonusBox");
			Assert.Equal(Lang("PvpSupplyPkgUnlocked"), GameRun.Text(Page("PvpBonusMsgDialog"), "Msg"));
			GameRun.Click(Page("ChoosePvpPage"), "Close");
			GameRun.Click(Page("MainPage"), "TaskCollection");
			GameRun.Click(Page("TaskCollectionPage"), "Content/PvpChest/Open/Receive");
			Transform chest = Page("PvpBonusPackgePage");
			Assert.Equal(new[] { "x 300", "x 20", "x 10" }, chest.Find("Bonus").Cast<Transform>().Select(t => GameRun.Text(t, "Amount")));
			int gold = UserProfile.inst.Gold;
			GameRun.Click(chest, "Bonus/0");
			Assert.Equal(gold + 300, UserProfile.inst.Gold);
			saved = GameRun.Saved();
			Assert.Equal(gold + 300, Convert.ToInt32(saved["Gold"]));
			// Receiving the chest counts it and starts a new interval.
			Assert.Equal(1, Convert.ToInt32(((Dictionary<string, object>)saved["BattleRecord"])["PvpBonusPkgCnt"]));
			Assert.Equal(PvpBonusPkgState.WaitStart, Singleton<PvpBonusPkgRecordMgr>.inst.GetCurrentBonusState);
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		[Fact]
		public void In_a_2v2_two_clients_meet_in_one_room_see_each_others_planes_and_fight_to_a_result()
		{
			Transform versus = Versus(Record(200), "Pvp2");
			// The second player's game looks for a room as its PhotonOpMgr.JoinRandomRoom does for a class C plane in area 2.
			RemoteGame remote = RemoteGame.Start("C0 = 8 AND C1 <= 2 AND C2 >= 2 AND C3 = 1 AND C4 = 0");
			Assert.True(EngineHost.RunUntil(() => PhotonDataMgr.inst.GetRealyPlayerCount() == 2, 100));
			Assert.Equal(2, PhotonNetwork.room.playerCount);
			string room = null;
			remote.As(() => room = PhotonNetwork.room.name);
			Assert.Equal(PhotonNetwork.room.name, room);
			Assert.Equal("Wingman", GameRun.Text(versus, "Scal/V2/Table/1/Alias"));

			// Two robots fill the room; both games load the battle.
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null && GameObject.Find("user_0_20002") != null && remote.target != null, 1500));
			Assert.Equal(4, PvpController.Inst.GetAllBattlePlayer().Count);
			Transform mirror = GameObject.Find("user_0_20002").transform, player = GameInfo.inst.Player.transform;
			Assert.Contains(mirror.GetComponent<UnitManager>(), GameInfo.inst.enemyUnitMangerList);
			Vector3 seen = mirror.position, seenThere = remote.target.position;
			EngineHost.RunFrames(60);
			// Over 60 frames each copy moves more than 100 and stays within 80 of the plane it
			// follows.
			Assert.True(Vector3.Distance(seen, mirror.position) > 100);
			Assert.True(Vector3.Distance(remote.plane.position, mirror.position) < 80);
			Assert.True(Vector3.Distance(seenThere, remote.target.position) > 100);
			Assert.True(Vector3.Distance(player.position, remote.target.position) < 80);

			// The second player shoots the first down three times.
			remote.firing = true;
			Assert.True(EngineHost.RunUntil(() => BattleManager.IsGameOver, 1500));
			PlayerInfo me = PvpController.Inst.GetAllBattlePlayer()[0];
			Assert.Equal(3, me.deadNum);
			Assert.Equal(PvpResult.Lose, FightStatusDataMgr.inst.PvpResult);
			int medal = ExpectedMedal(PvpResult.Lose);
			Assert.True(medal < 0);
			Transform over = GameRun.OverPage("PVPGameOverPage");
			Assert.Equal(Lang("Result_Lose"), GameRun.Text(over, "Title"));
			Assert.EndsWith(": 3", GameRun.Text(over, "Score"));
			// The second player's row shows his team; no one else has one.
			Transform wingman = over.Find("Players").Cast<Transform>().Single(t => GameRun.Text(t, "Name") == "Wingman");
			Assert.Equal(new[] { "Wingman" }, over.Find("Players").Cast<Transform>().Where(t => t.Find("Team").gameObject.activeSelf).Select(t => GameRun.Text(t, "Name")));
			Assert.Equal("Aces", GameRun.Text(wingman, "Team/Name"));
			Assert.Equal(new[] { "Team_F_1", "Team_B_1" }, new[] { "F", "B" }.Select(n => wingman.Find("Team/Avatar/" + n).GetComponent<UISprite>().spriteName));
			// A loss gives a negative medal value, which is taken from the 200 held.
			Assert.Equal(200 + medal, Medal(GameRun.Saved()));
			Assert.Equal(1, Convert.ToInt32(((Dictionary<string, object>)GameRun.Saved()["BattleRecord"])["PVP2Count"]));
			// The record had no PvpBonusPkg, and a loss adds none.
			Assert.False(GameRun.Saved().ContainsKey("PvpBonusPkg"));

			GameRun.Click(over, "Menu");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			// Only the second player is left in the room.
			remote.As(() => Assert.Equal(1, PhotonNetwork.room.playerCount));
			remote.As(PhotonNetwork.Disconnect);
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		// The fight flown without shooting (the robot seldom scores) up to its last 10 seconds: the HUD shows the mode's opening message,
		// the clock counting down (a second now and then skipped as Photon's time is read), warned (and NearTheTimeAnim's tween played)
		// from 00:10; the pause page has no Surrender.
		[Fact]
		public void Leaving_a_fight_for_the_background_is_caught_and_costs_the_medals_of_a_loss_at_the_next_start()
		{
			Versus(Record(200), "Pvp1");
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null, 1500));
			Transform hud = Page("HUDPage");
			Assert.True(EngineHost.RunUntil(() => hud.Find("gameModeItem/Show").gameObject.activeSelf, 300));
			Assert.Equal("1v1", GameRun.Text(hud, "gameModeItem/Show/Hint"));
			Assert.Equal("Shoot your opponent down three times.", GameRun.Text(hud, "gameModeItem/Show/SubHint"));
			GameRun.Click(hud, "Controls/Pause");
			Assert.False(Page("PausePage").Find("Pause/Surrender").gameObject.activeSelf);
			GameRun.Click(Page("PausePage"), "Pause/Resume");
			var clock = new List<string>();
			Assert.True(EngineHost.RunUntil(() =>
			{
				string time = GameRun.Text(hud, "Time");
				if (clock.LastOrDefault() != time) clock.Add(time);
				// "mm:ss" is zero-padded, so comparing the strings compares the times. "" is seen
				// before the clock appears.
				bool last = time != "" && time.CompareTo("00:10") <= 0;
				Assert.Equal(last, hud.Find("Time/Warning").gameObject.activeSelf);
				return last;
			}, 6000), string.Join(" ", clock) + " over:" + BattleManager.IsGameOver);
			// Each distinct value is seen once and in falling order.
			Assert.Equal(clock.Distinct().OrderByDescending(t => t), clock);
			Assert.True(clock.Count > 120);
			Assert.True(hud.Find("Time").GetComponent<TweenScale>().enabled);
			int medal = ExpectedMedal(PvpResult.Lose);
			// Pausing the engine stands for the game being sent to the background.
			EngineHost.Pause(true);
			PVPFightRecord record = PVPFightRecordMgr.Inst.GetRecord();
			Assert.True(record.isCloseGame && !record.isNormalGame && record.isAutoJoinRoom);
			Assert.Equal("C", record.curPlaneCate);

			// The game is closed in the background: its Photon client is gone; the next start settles the escape.
			PhotonNetwork.Disconnect();
			PhotonNetwork.networkingPeer = new NetworkingPeer();
			GameRun.Restart();
			EngineHost.RunFrames(10);
			// The loss is charged from the record kept at the escape, and the record is then
			// removed.
			Assert.Equal(200 + medal, Medal(GameRun.Saved()));
			Assert.Null(PVPFightRecordMgr.Inst.GetRecord());
		}

		[Fact]
		public void Backing_out_of_the_versus_page_before_a_match_leaves_the_cloud_and_no_robot_comes()
		{
			GameRun.Click(Versus(Record(-1), "Pvp1"), "TopBar/Back");
			Assert.False(PhotonNetwork.connected);
			// Long enough for a robot to have been added if the room were still open.
			EngineHost.RunFrames(1200);
			Assert.True(GameObject.Find("MainPage").activeInHierarchy);
			Assert.False(GameObject.Find("VersusPage") != null && GameObject.Find("VersusPage").activeInHierarchy);
			Assert.Equal("Level2_3D", EngineHost.CurrentScene);
			Assert.Empty(PhotonDataMgr.inst.GetAllPlayer());
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}
	}
}
