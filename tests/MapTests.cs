/*
 * Plays the world map's buildings from start to end. Each test writes a server record with
 * MapBuilding positions, starts the game up to the hangar and opens the map. It then attacks,
 * captures, collects or waits for a refresh. Afterwards it checks the map, the fight's HUD and
 * result page, and the record in GameServer.json. refreshTime is usually now, the seconds since
 * UNIX_START; a test that needs a refresh passes an earlier time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniJSON;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MapTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so now is each test's own start time.
		/// </summary>
		readonly double now = (DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds;
		/// <summary>
		/// This is set by ToHangar, and ServerRecord reads the store from it.
		/// </summary>
		string dir;

		// The start, for a returning player with these records on the server, up to the hangar.
		void ToHangar(string records)
		{
			// Unlike GameRun.ToHangar, this sets no gold, tag or diamonds. records is appended
			// after Tutorial's comma, so it must be non-empty JSON members with no leading comma.
			dir = GameRun.Start();
			File.WriteAllText(Path.Combine(dir, "GameServer.json"), "{\"players\":{\"" + Identifys.UserId
				+ "\":{\"id\":10001,\"OwnerPlanes\":[\"C01\"],\"Tutorial\":{\"ChangeName\":1,\"EnterBattlefield\":1}," + records + "}}}");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
		}

		static Transform OpenMap()
		{
			GameRun.Click(GameObject.Find("MainPage").transform, "GameMode");
			return GameObject.Find("MapUIPage").transform;
		}

		/// <summary>
		/// Reads the file again on each call, so it sees whatever the game has saved since; a key
		/// that is absent throws KeyNotFoundException.
		/// </summary>
		object ServerRecord(string key)
		{
			var players = (Dictionary<string, object>)((Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(dir, "GameServer.json"))))["players"];
			return ((Dictionary<string, object>)players[Identifys.UserId])[key];
		}

		// Attacks the building from its dialog and pauses the fight by the HUD's pause button; then resumes it and wins it (battle) or
		// surrenders (no battle) after turning the control settings' inverted pitch on; the result page lists the rewards of a win under
		// its caption, and its button returns to the map.
		static string Fight(Transform map, string posId, Action battle)
		{
			GameRun.Attack(map, posId);
			Vector3 at = GameInfo.inst.Player.transform.position;
			GameRun.Click(GameObject.Find("HUDPage").transform, "Controls/Pause");
			Assert.True(TimeEx.IsPaused);
			// The position is taken before the pause and compared after the click's 30 frames, so
			// a plane that moves while paused fails this check.
			Assert.Equal(at, GameInfo.inst.Player.transform.position);
			Transform pause = GameObject.Find("PausePage").transform;
			if (battle == null)
			{
				GameRun.Click(pause, "Pause/Setting");
				Assert.True(pause.Find("Back").gameObject.activeSelf);
				GameRun.Click(pause, "Setting/RevertY");
				// A sprite alpha of 1 is how the RevertY toggle shows that it is on.
				Assert.Equal(1f, pause.Find("Setting/RevertY").GetComponent<UISprite>().alpha);
				Assert.True(MonoSingleton<LocalUserProfileManager>.inst.IsRevertY);
				GameRun.Click(pause, "Back");
			}
			// battle decides both the button and the result: with a battle the fight resumes and
			// is won, and without one it is surrendered.
			GameRun.Click(pause, battle != null ? "Pause/Resume" : "Pause/Surrender");
			Assert.False(TimeEx.IsPaused);
			Assert.False(pause.gameObject.activeSelf);
			if (battle != null) battle();
			Transform over = GameRun.OverPage("MapCommonModeOverPage");
			FightStatusDataMgr fight = FightStatusDataMgr.inst;
			Assert.Equal("Victory bonus", GameRun.Text(over, "RewardHint"));
			// Gold and XP rewards appear in the grid only when the fight is complete, so each Any
			// must equal IsComplete.
			Assert.Equal(fight.IsComplete, over.Find("Grid").Cast<Transform>().Any(t => GameRun.Text(t, "Num") == fight.RewardGold.ToString()));
			Assert.Equal(fight.IsComplete, over.Find("Grid").Cast<Transform>().Any(t => t.Find("Icon").GetComponent<UISprite>().spriteName == "Icon_xp"));
			// The chest shows only when the fight gave blueprints; the test then waits up to 300
			// frames for it to open.
			bool chest = fight.Blueprint.Count > 0;
			Assert.Equal(chest, over.Find("BpChest").gameObject.activeSelf);
			if (chest) Assert.True(EngineHost.RunUntil(() => over.Find("BpChest/Open").gameObject.activeSelf && GameRun.Text(over, "BpChestHint") == "Blueprint chest opened!", 300));
			else Assert.Equal("No blueprint chest", GameRun.Text(over, "BpChestHint"));
			string title = GameRun.Text(over, "Title");
			GameRun.Click(over, "Return");
			// Return loads Level2_3D again, and 90 more frames run before the title is returned.
			Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "Level2_3D" && GameObject.Find("MapUIPage") != null, 600));
			EngineHost.RunFrames(90);
			return title;
		}

		// The enemies shot down at once, for a fight that is not about the fighting.
		static void ShootDown()
		{
			// Deals 1e6 missile damage to every enemy, up to 100 rounds with 15 frames between
			// them, and stops at game over; ToArray copies the list so that it can change during
			// the loop.
			for (int i = 0; i < 100 && !BattleManager.IsGameOver; i++)
			{
				foreach (UnitManager unit in GameInfo.inst.enemyUnitMangerList.ToArray()) unit.ApplyDamage("Test", 1e6f, DamageSource.Missile);
				EngineHost.RunFrames(15);
			}
		}

		[Fact]
		public void A_map_building_won_by_the_HUDs_controls_goes_another_surrendered_from_the_pause_page_stays_and_the_way_back_lands_on_the_map()
		{
			// Two buildings of bt 2: n1 with code 1_1 and n2 with code 2_1.
			ToHangar("\"MapBuilding\":{\"refreshTime\":" + now + ",\"pos\":{\"n1\":{\"bt\":2,\"code\":\"1_1\"},\"n2\":{\"bt\":2,\"code\":\"2_1\"}}}");
			Transform map = OpenMap();
			Assert.Equal("Defence", GameRun.Text(map, "MapRoot/Map/Buildings/n1/Name"));
			Assert.Equal("1", GameRun.Text(map, "MapRoot/Map/Buildings/n1/LevelFrame/Level"));
			GameRun.Click(map, "MapRoot/Map/Buildings/n2");
			Assert.Equal("Duel", GameRun.Text(GameObject.Find("MapDialog_Common").transform, "Bg/Title"));

			int gold = UserProfile.inst.Gold;
			// GameRun.Fight flies and fires through the HUD until the battle is over.
			Assert.Equal("[c1ef72]Mission complete[-]", Fight(map, "n1", GameRun.Fight));
			map = GameObject.Find("MapUIPage").transform;
			Assert.Null(map.Find("MapRoot/Map/Buildings/n1"));
			Assert.Null(MapBuildingRecordMgr.Inst.GetMapBuilding("n1"));
			// At least 100 more gold than before, since other rewards may add more.
			Assert.True(UserProfile.inst.Gold >= gold + 100);
			Assert.True(CollectResAnimMgr.IsMissionCompleteAnimFinished);

			Assert.True(map.Find("MapRoot/Map/Buildings/n2/New").gameObject.activeSelf);
			// Surrendering keeps n2 on the map and in the records, but clears its New mark.
			Assert.Equal("[FF8869]Mission failed[-]", Fight(map, "n2", null));
			map = GameObject.Find("MapUIPage").transform;
			Assert.NotNull(MapBuildingRecordMgr.Inst.GetMapBuilding("n2"));
			Assert.False(map.Find("MapRoot/Map/Buildings/n2/New").gameObject.activeSelf);

			GameRun.Click(map, "Back");
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			Assert.Empty(GameRun.Errors);
		}

		// Drones count the planes and the drones shot down, Air Raid its two kinds of ground targets.
		[Theory]
		[InlineData("7_1", "0/2", "0/3", "2/2", "3/3")]
		[InlineData("8_1", "0/1", "0/1", "1/1", "1/1")]
		public void A_map_fight_with_two_objectives_counts_both_on_the_HUD_up_to_its_win(string code, string first, string second, string firstWon, string secondWon)
		{
			ToHangar("\"MapBuilding\":{\"refreshTime\":" + now + ",\"pos\":{\"n1\":{\"bt\":2,\"code\":\"" + code + "\"}}}");
			GameRun.Attack(OpenMap(), "n1");
			// Before ShootDown the HUD shows first and second; after the win it shows firstWon and
			// secondWon, for example 0/2 and 0/3 becoming 2/2 and 3/3 for 7_1.
			Transform hud = GameObject.Find("HUDPage").transform.Find("FightStatus");
			EngineHost.RunFrames(30);
			Assert.Equal(first, GameRun.Text(hud, "Status"));
			Assert.Equal(second, GameRun.Text(hud, "Second/Status"));
			ShootDown();
			Assert.True(FightStatusDataMgr.inst.IsComplete);
			Assert.Equal(firstWon, GameRun.Text(hud, "Status"));
			Assert.Equal(secondWon, GameRun.Text(hud, "Second/Status"));
			Assert.True(hud.Find("Second").gameObject.activeSelf);
			Assert.Empty(GameRun.Errors);
		}

		// The HUD's hands shoot the planes, and each plane shot down brings a balloon bomb while other planes fly: five at most.
		[Fact]
		public void A_Sweep_fight_finds_a_spawn_point_for_each_balloon_bomb()
		{
			// The test passes if GameRun.Fight reaches game over and no error was logged along the
			// way.
			ToHangar("\"MapBuilding\":{\"refreshTime\":" + now + ",\"pos\":{\"n1\":{\"bt\":2,\"code\":\"6_1\"}}}");
			GameRun.Attack(OpenMap(), "n1");
			GameRun.Fight();
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_won_boss_becomes_the_players_resource_base()
		{
			// A bt 3 building with state 1, which the win turns into a captured base.
			ToHangar("\"MapBuilding\":{\"refreshTime\":" + now + ",\"pos\":{\"b1\":{\"bt\":3,\"code\":\"9_1\",\"state\":1}}}");
			Transform map = OpenMap();
			GameRun.Click(map, "MapRoot/Map/Buildings/b1");
			GameRun.Click(GameObject.Find("MapDialog_Common").transform, "Bg/Info");
			Assert.Equal("Shoot down Enemy Ace to take the base.", GameRun.Text(GameObject.Find("ConfirmPage").transform, "Message"));
			Assert.Equal("[c1ef72]Mission complete[-]", Fight(map, "b1", ShootDown));
			// Winning against the boss adds at least one blueprint to the saved record.
			Assert.NotEmpty((Dictionary<string, object>)ServerRecord("Blueprint"));
			map = GameObject.Find("MapUIPage").transform;
			Assert.True(((MapBuilding_Boss)MapBuildingRecordMgr.Inst.GetMapBuilding("b1")).IsCaptured);
			// The captured position gains res gold in the saved record, and its map object becomes
			// a UIMapBuilding_Resource.
			Assert.Equal("gold", ((Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)ServerRecord("MapBuilding"))["pos"])["b1"])["res"]);
			Assert.NotNull(map.Find("MapRoot/Map/Buildings/b1").GetComponent<UIMapBuilding_Resource>());
			EngineHost.RunFrames(30);
			Assert.Equal("You captured the Gold Mine!", GameRun.Text(GameObject.Find("PromptMsgPage").transform, "Text"));
			GameRun.Click(map, "Back");
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_resource_base_gives_what_it_made_up_to_its_capacity_and_a_bonus_package_is_received()
		{
			// t2 is 100 times 7200 seconds, which is 200 hours, before now, and gold starts at 0;
			// the asserts below expect exactly 200 gold, which is the capacity the info page
			// shows.
			ToHangar("\"Gold\":0,\"MapBuilding\":{\"refreshTime\":" + now + ",\"pos\":{\"b1\":{\"bt\":3,\"code\":\"9_1\",\"state\":2,\"res\":\"gold\",\"t2\":" + (now - 100 * 7200)
				+ "}}},\"RndBonusPkg\":{\"bonus\":{\"r1\":1}}");
			Transform map = OpenMap();
			EngineHost.RunFrames(60);
			Transform b1 = map.Find("MapRoot/Map/Buildings/b1");
			Assert.True(b1.Find("Prompt").gameObject.activeSelf);
			int gold = UserProfile.inst.Gold, serverGold = Convert.ToInt32(ServerRecord("Gold"));
			// An empty path makes Find return b1 itself, so this taps the building.
			GameRun.Click(b1, "");
			Assert.Equal(gold + 200, UserProfile.inst.Gold);
			Assert.False(b1.Find("Prompt").gameObject.activeSelf);

			GameRun.Click(map, "MapRoot/Map/BonusPkgs/r1");
			// Package r1 adds another 200 gold, both in play and in the saved record, and is
			// removed from the map and from the record's bonus list.
			Assert.Equal(gold + 400, UserProfile.inst.Gold);
			Assert.Null(map.Find("MapRoot/Map/BonusPkgs/r1"));
			Assert.Equal(serverGold + 400, Convert.ToInt32(ServerRecord("Gold")));
			Assert.Empty((Dictionary<string, object>)((Dictionary<string, object>)ServerRecord("RndBonusPkg"))["bonus"]);

			GameRun.Click(b1, "");
			Transform dialog = GameObject.Find("MapDialog_Resource").transform;
			// The base was just emptied, so it shows 0 of its 200 capacity.
			Assert.Equal("0/200", GameRun.Text(dialog, "Bg/Amount"));
			GameRun.Click(dialog, "Bg/Info");
			Assert.Equal("200", GameRun.Text(GameObject.Find("ResourceBaseInfoPage").transform, "Storage"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_map_refresh_opens_a_boss_whose_story_plays_on_the_map_before_its_first_fight()
		{
			// refreshTime is 1000 seconds in the past with no positions, so the refresh lays out
			// seven buildings and opens a boss.
			ToHangar("\"MapBuilding\":{\"refreshTime\":" + (now - 1000) + "}");
			Assert.True(EngineHost.RunUntil(() => !string.IsNullOrEmpty(MapBuildingRecordMgr.Inst.NewOpenedBoss), 600));
			Assert.Equal(7, MapBuildingRecordMgr.Inst.BuildingList.Count);
			// matchLevel is 1 for b1 and 2 for bx1.
			Assert.Equal(new[] { 1, 2 }, new[] { "b1", "bx1" }.Select(p => ((MapBuilding_Boss)MapBuildingRecordMgr.Inst.GetMapBuilding(p)).matchLevel)); // Gold Mine, Chip Factory
			OpenMap();
			EngineHost.RunFrames(60);
			Transform story = GameObject.Find("StoryDialog").transform;
			Assert.Equal("Commander, an enemy ace has landed on our map.", GameRun.Text(story, "Left/Dialog/Msg"));
			// Taps Continue up to five times, stopping once the story closes.
			for (int i = 0; i < 5 && story.gameObject.activeSelf; i++) GameRun.Click(story, "Continue");
			Assert.False(story.gameObject.activeSelf);
			// The story leaves bx1 as the building to focus on, in game-scope data, which
			// NewProcess clears between starts.
			Assert.Equal("bx1", SGData.Get("FocusBuilding", SGData.DataScope.Game));
			Assert.Empty(GameRun.Errors);
		}
	}
}
