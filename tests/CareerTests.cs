/*
 * Tests of the career and mission modes that win fights and then check the pages, the star and
 * replay bookkeeping, and the saved record. The helpers chain together: CareerPage shows the
 * chapter list, and Open taps a mission item and returns its info page, or null when none opens.
 * The info page's Start loads the battle, Fight plays it to a required win and returns the result
 * page, and ToHangar goes back to the world map. Record reads one section of the saved record, so
 * checks see what was written, not only what is in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MiniJSON;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class CareerTests
	{
		// The career page has no opener in this version (its back button names GameModePage, which is not in the game): shown as a base page.
		static Transform CareerPage()
		{
			EngineHost.SetAcceleration(GameRun.Held);
			PageController.inst.ShowBasePage("CareerPage");
			EngineHost.RunFrames(2);
			return GameObject.Find("CareerPage").transform;
		}

		static Transform Open(Transform page, string item)
		{
			// Item paths are chapter/level under ScrollView/Chapters; for example, "1/2" is
			// chapter 1, mission 2. A null result is how the tests see that a mission is locked.
			GameRun.Click(page, "ScrollView/Chapters/" + item);
			GameObject info = GameObject.Find("CareerInfoPage");
			return info == null ? null : info.transform;
		}

		// Fought until the battle ends (see GameRun.Fight), won, then its result page.
		static Transform Fight(string overPage)
		{
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null, 300));
			GameRun.Fight();
			// Fight asserts the win, so it suits only battles the test expects to win.
			Assert.True(FightStatusDataMgr.inst.IsComplete);
			return GameRun.OverPage(overPage);
		}

		// Back from a fight that is not PvP, the hangar opens on the world map.
		static void ToHangar(Transform over)
		{
			GameRun.Click(over, "Hangar");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MapUIPage") != null, 300));
		}

		static Dictionary<string, object> Record(string key)
		{
			return (Dictionary<string, object>)GameRun.Saved()[key];
		}

		[Fact]
		public void A_new_player_wins_the_first_career_mission_which_opens_the_second_a_duel_and_wins_it()
		{
			GameRun.ToHangar();
			Transform page = CareerPage();
			Assert.Equal("CAREER", GameRun.Text(page, "Title"));
			// No stars are earned yet, out of the 30 the page counts.
			Assert.Equal("0/30", GameRun.Text(page, "StarStatus"));
			Assert.Equal("Chapter 1: The Coast", GameRun.Text(page, "ChapterTitle"));
			// Chapter 1's second mission opens no info page before the first one is won.
			Assert.Null(Open(page, "1/2"));

			GameRun.Click(Open(page, "1/1"), "Start");
			Transform over = Fight("CareerGameOverPage");
			Assert.IsType<CareerCtl_Defence>(BattleManager.Inst.GetComponent<CareerCtl>());
			ToHangar(over);
			int defence = CareerProfileMgr.inst.GetStarNum(GameModes.Career_Defence, 1);
			// The page is shown again so that it is rebuilt with the new star count.
			page = CareerPage();
			Assert.Equal(defence + "/30", GameRun.Text(page, "StarStatus"));
			Assert.Equal(defence.ToString(), GameRun.Text(page, "ScrollView/Chapters/1/1/Stars"));

			Transform info = Open(page, "1/2");
			Assert.Equal("1_2 :Career_Duel", GameRun.Text(info, "LevelName"));
			GameRun.Click(info, "Start");
			over = Fight("CareerGameOverPage");
			Assert.IsType<CareerCtl_Duel>(BattleManager.Inst.GetComponent<CareerCtl>());
			int duel = CareerProfileMgr.inst.GetStarNum(GameModes.Career_Duel, 1);
			Assert.True(defence > 0 && duel > 0);
			Assert.Equal("胜利", GameRun.Text(over, "Title"));
			Assert.Equal(duel, over.Find("Tasks").Cast<Transform>().Count(t => t.Find("Star").GetComponent<UISprite>().spriteName == "Star_Career"));
			// Each mode code maps level 1 to its stars: 201 for the defence mission and 202 for
			// the duel.
			Assert.Equal("{\"201\":{\"1\":" + defence + "},\"202\":{\"1\":" + duel + "}}", Json.Serialize(GameRun.Saved()["CareerTask"]));
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		[Fact]
		public void Two_mission_mode_levels_a_wave_fight_and_a_duel_are_won_and_kept_in_the_battle_record()
		{
			GameRun.ToHangar();
			MissionItem mission = DataMgrSingleton<MissionDataMgr>.Inst.GetMissionItem(1);
			int kills = 0;
			foreach (int idx in new[] { 1, 2 })
			{
				// No page of this version starts mission mode: set as the mode pages set theirs, from the level's data, then Level4.
				MissionLevelItem level = mission.GetMissionLevelItem(idx);
				EngineHost.SetAcceleration(GameRun.Held);
				// These fields are set before Level4 loads; categoryGroup[0] takes the level's
				// first category.
				BeforeGameInfo.inst.GameMode = GameModes.MISSION;
				BeforeGameInfo.inst.MissionIndex = mission.missionIdx;
				BeforeGameInfo.inst.missionCategoryCode = level.categoryGroup[0];
				BeforeGameInfo.inst.TerrainName = (TerrainNames)level.scene;
				CYBEVIO.Utils.LoadLevel("Level4");
				Assert.True(EngineHost.RunUntil(() => GameInfo.inst.enemyUnitMangerList.Count > 0, 600));
				if (idx == 2) Assert.StartsWith("B08", GameInfo.inst.enemyUnitMangerList[0].name);
				Transform over = Fight("MissionGameOverPage");
				Assert.NotNull(BattleManager.Inst.GetComponent(idx == 1 ? typeof(MissionController_T1) : typeof(MissionController_T7)));
				// A running total: level 1 adds 2 kills and level 2 adds 1, so the saved
				// GenKillCnt must read 2 and then 3.
				kills += idx == 1 ? 2 : 1;
				Assert.Equal(kills, Convert.ToInt32(Record("BattleRecord")["GenKillCnt"]));
				Assert.Equal("No bonus this time", GameRun.Text(over, "RewardNothing"));
				ToHangar(over);
			}
		}

		[Fact]
		public void A_perfect_mission_replayed_to_its_limit_stays_locked_after_a_restart_and_a_spent_one_is_refused()
		{
			// The seeded record gives mission 1_1 three stars and an r of 2 before the replay.
			GameRun.ToHangar("\"CareerTask\":{\"201\":{\"1\":3},\"204\":{\"1\":1},\"209\":{\"1\":3}},\"Chapter\":{\"1_1\":{\"r\":2,\"t\":0}}");
			Transform page = CareerPage();
			Assert.Null(Open(page, "1/5"));
			Assert.Equal("2_1 :Career_Sweep", GameRun.Text(Open(page, "2/1"), "LevelName"));
			PageController.inst.DismissAllPopPage();
			EngineHost.RunFrames(2);
			Transform info = Open(page, "1/1");
			// With r at 2, the hint shows a count of 1.
			Assert.Equal("可重玩次数:1", GameRun.Text(info, "RepeatHint"));
			GameRun.Click(info, "Start");
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null, 300));
			// The replay is lost on purpose; r must still go from 2 to 3, so even a lost attempt
			// counts.
			GameInfo.inst.Player.GetComponent<UnitManager>().ApplyDamage("C01", 5000f, DamageSource.Missile);
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("CareerGameOverPage") != null, 300));
			// Thirty frames pass after the result page appears before the saved record is read.
			EngineHost.RunFrames(30);
			Assert.Equal(3, Convert.ToInt32(((Dictionary<string, object>)Record("Chapter")["1_1"])["r"]));

			// After a restart, the lock must still hold, read again from what was saved.
			GameRun.Restart();
			info = Open(CareerPage(), "1/1");
			Assert.StartsWith("开启倒计时:", GameRun.Text(info, "LockedHint"));
			GameRun.Click(info, "Start");
			// Start on the locked mission loads no battle. The scene stays Level2_3D, and the
			// refusal is logged among the errors.
			Assert.Equal("Level2_3D", EngineHost.CurrentScene);
			Assert.Contains("不能进行游戏", GameRun.Errors);
		}
	}
}
