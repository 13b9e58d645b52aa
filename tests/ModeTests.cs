/*
 * Plays the game's special modes headlessly and checks both their result pages and what ends up in
 * the saved player record. The modes are the Endless and Dare activity modes, Survival, the timed
 * Scuffle and Duel, Boss, cannon-only and the naval battle. Each test seeds a player through
 * GameRun.ToHangar with JSON fields, often built by Activity. It then starts a fight either from a
 * world-map building's attack dialog (Attack) or by filling BeforeGameInfo and loading Level4
 * (Start), and plays it with GameRun.Fight. Afterwards it reads the over page and the nested saved
 * dictionaries through Saved, and returns to the map with BackToMap, which also fails on any
 * logged exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ModeTests
	{
		// The saved activity modes of a returning player: this week's (seed 7) and this period's (the config opens one from Monday,
		// one from Friday), with more fields of Endless and Dare.
		static string Activity(string endless = "", string dare = "", string week = null)
		{
			// The clock is UTC shifted by TimeManager.PRCZoomOffsetSeconds so the week and period
			// match what the game itself computes. The default week day is that week's first day,
			// so the record counts as current.
			DateTime now = DateTime.UtcNow.AddSeconds(TimeManager.PRCZoomOffsetSeconds), monday = TimeManager.GetWeekFirstDay(now);
			// Fewer than 4 days since the week's first day gives period 0, otherwise 1. For
			// example, 1.5 days in gives "prd":0 and 5 days in gives "prd":1. The same prefix goes
			// into both endless and dare, so any extra fields a caller passes must begin with a
			// comma.
			string period = "\"prd\":" + ((now - monday).TotalDays < 4 ? 0 : 1);
			return "\"ActivityMode\":{\"week\":{\"day\":\"" + (week ?? monday.ToString("yyyy-MM-dd")) + "\",\"seed\":7},\"endless\":{" + period + endless
				+ "},\"dare\":{" + period + dare + "}}";
		}

		/// <summary>
		/// Walks the saved record one key per argument, with no keys returning the root. A missing
		/// key throws KeyNotFoundException, and a value that is not an object throws
		/// InvalidCastException, so a wrong path fails the test loudly.
		/// </summary>
		static Dictionary<string, object> Saved(params string[] path)
		{
			return path.Aggregate(GameRun.Saved(), (d, key) => (Dictionary<string, object>)d[key]);
		}

		// Started as the openers of the other modes start theirs (no page of this version opens these): the mode, mission and
		// terrain in BeforeGameInfo, then Level4.
		static void Start(GameModes mode, int mission, TerrainNames terrain)
		{
			EngineHost.SetAcceleration(GameRun.Held);
			// BeforeGameInfo is filled before LoadLevel so the level reads this mode, mission and
			// terrain when it starts, with team battle switched off.
			BeforeGameInfo info = MonoSingleton<BeforeGameInfo>.inst;
			info.GameMode = mode;
			info.IsTeamBattle = false;
			info.MissionIndex = mission;
			info.TerrainName = terrain;
			UserProfile.inst.TakeSnapshot();
			CYBEVIO.Utils.LoadLevel("Level4");
			// The player unit only exists once Level4 has set up the fight, so this waits for it,
			// with 300 as the limit passed to RunUntil, and fails instead of waiting forever.
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null, 300));
			Assert.Equal("Level4", EngineHost.CurrentScene);
		}

		// Started from its building on the world map, by the attack button of the building's dialog.
		static void Attack(string posId, string dialog)
		{
			// The world map is reached through the main page's GameMode button, and the map page
			// must exist before GameRun.Attack can find the building by posId.
			GameRun.Click(GameObject.Find("MainPage").transform, "GameMode");
			GameRun.Attack(GameObject.Find("MapUIPage").transform, posId, dialog);
		}

		/// <summary>
		/// Starts from a default hangar, plays mission 1 on HL terrain to the end, and requires a
		/// completed fight. Callers then inspect the over page.
		/// </summary>
		static void Win(GameModes mode)
		{
			GameRun.ToHangar();
			Start(mode, 1, TerrainNames.HL);
			GameRun.Fight();
			Assert.True(FightStatusDataMgr.inst.IsComplete);
		}

		static void BackToMap()
		{
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MapUIPage") != null, 300));
			// Only log entries that start with "Exception" fail here. Tests that need a fully
			// clean log assert GameRun.Errors empty separately.
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		// A mode whose result is SurvivalRewardPage: its rewards shown and kept, then back to the hangar by its menu button.
		static void SurvivalReward()
		{
			FightStatusDataMgr fight = FightStatusDataMgr.inst;
			Transform page = GameRun.OverPage("SurvivalRewardPage");
			Assert.Equal("GAME OVER", GameRun.Text(page, "Title"));
			Assert.Equal(fight.RewardExp.ToString(), GameRun.Text(page, "Grid/Exp/Num"));
			Assert.Equal(fight.RewardGold.ToString(), GameRun.Text(page, "Grid/Gold/Num"));
			Assert.True(fight.RewardExp > 0 && fight.RewardGold > 0 && fight.kills > 0);
			// Saved Exp must equal the fight's reward alone, so this holds only when the hangar
			// from Win starts with no Exp of its own.
			Assert.Equal(fight.RewardExp, Convert.ToInt32(Saved()["Exp"]));
			// Gold is compared with the profile's balance, not the reward, because the saved field
			// holds the whole balance.
			Assert.Equal(UserProfile.inst.Gold, Convert.ToInt32(Saved()["Gold"]));
			Assert.Equal(fight.kills, Convert.ToInt32(Saved("BattleRecord")["GenKillCnt"]));
			// The menu button leaves the reward page, and BackToMap then requires the map page to
			// appear.
			page.GetComponent<SurvivalRewardPage>().OnTapMenu();
			BackToMap();
		}

		[Fact]
		public void Endless_opened_from_its_map_building_is_flown_wave_after_wave_and_its_attacks_and_best_wave_are_kept()
		{
			// A fresh activity record has no "tms" field, so all 3 Endless attacks are available.
			GameRun.ToHangar(Activity());
			EndlessModeRecordMgr endless = Singleton<EndlessModeRecordMgr>.inst;
			Assert.True(endless.IsModeVisible());
			Assert.Equal(3, endless.GetRestAttackTimes());
			Attack("v1", "MapDialog_Endless");
			// The attack is counted when the dialog's attack is taken, before any fighting, so 3
			// drops to 2 here.
			Assert.Equal(2, endless.GetRestAttackTimes());
			GameRun.Fight();
			Assert.True(FightStatusDataMgr.inst.IsComplete);
			Assert.Equal(2, FightStatusDataMgr.inst.MaxWave);

			Transform over = GameRun.OverPage("ActivityModeOverPage");
			Assert.Equal("[c1ef72]Mission complete[-]", GameRun.Text(over, "Title"));
			Assert.Equal("Dr. Ghost", GameRun.Text(over, "GameModeName"));
			Assert.Equal("Waves completed: 2", GameRun.Text(over, "WaveComplete"));
			// One item of the reward grid must show the fight's gold reward as its Num.
			Assert.Contains(over.Find("Grid").Cast<Transform>(), t => GameRun.Text(t, "Num") == FightStatusDataMgr.inst.RewardGold.ToString());
			var saved = Saved("ActivityMode", "endless");
			// "tms" is the number of attacks used (1) and "wav" the best wave (2), as they are
			// saved after the fight.
			Assert.Equal(1, Convert.ToInt32(saved["tms"]));
			Assert.Equal(2, Convert.ToInt32(saved["wav"]));
			Assert.Equal(UserProfile.inst.Gold, Convert.ToInt32(Saved()["Gold"]));
			GameRun.Click(over, "Hangar");
			BackToMap();
			Assert.Equal(2, endless.GetMaxWave());
			// The return to the map does not restore the used attack: 2 remain.
			Assert.Equal(2, endless.GetRestAttackTimes());
		}

		[Fact]
		public void Endless_on_every_terrain_ends_with_the_terrains_reward()
		{
			// Every value of TerrainNames is played in turn on the same profile, each ending on
			// ActivityModeOverPage.
			GameRun.ToHangar("\"Exp\":2800," + Activity());
			foreach (TerrainNames terrain in Enum.GetValues(typeof(TerrainNames)))
			{
				Start(GameModes.Endless, 1, terrain);
				// Up to 3000 frames. Every frame all current enemies take 1e6 missile damage until
				// BattleManager.IsGameOver.
				for (int frame = 0; frame < 3000 && !BattleManager.IsGameOver; frame++)
				{
					// The list is copied with ToArray so enemies removed from it while taking
					// damage don't break the enumeration.
					foreach (UnitManager enemy in GameInfo.inst.enemyUnitMangerList.ToArray()) enemy.ApplyDamage("Player", 1e6f, DamageSource.Missile);
					EngineHost.RunFrames(1);
				}
				Transform over = GameRun.OverPage("ActivityModeOverPage");
				// The reward type expected is the one EtcRewardDataMgr ties to this terrain, and
				// the fight must have paid some of it.
				Assert.True(FightStatusDataMgr.inst.GetRewardRes(DataMgrSingleton<EtcRewardDataMgr>.Inst.GetTerrainRelativeRewardType(terrain)) > 0);
				GameRun.Click(over, "Hangar");
				BackToMap();
			}
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Endless_attacks_run_out_and_come_back_one_per_cooling_interval()
		{
			// Seconds since TimeManager.UNIX_START, the same scale as the saved "cst" field.
			double now = (DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds;
			// With all 3 attacks used and cooling started 100 seconds ago, less than one interval
			// has passed, so none are back.
			GameRun.ToHangar(Activity(",\"tms\":3,\"cst\":" + (now - 100)));
			Assert.Equal(0, Singleton<EndlessModeRecordMgr>.inst.GetRestAttackTimes());
			// One full CoolingInterval_Endless plus 100 seconds has passed, so exactly one attack
			// has come back.
			GameRun.ToHangar(Activity(",\"tms\":3,\"cst\":" + (now - DataMgrSingleton<ActivityModeLimitDataMgr>.Inst.CoolingInterval_Endless - 100)));
			Assert.Equal(1, Singleton<EndlessModeRecordMgr>.inst.GetRestAttackTimes());
			// All come back, and the next attack is the first of a new cooling.
			GameRun.ToHangar(Activity(",\"tms\":3,\"cst\":" + (now - 3 * DataMgrSingleton<ActivityModeLimitDataMgr>.Inst.CoolingInterval_Endless - 100)));
			// Three full intervals have passed, so all 3 attacks are back.
			Assert.Equal(3, Singleton<EndlessModeRecordMgr>.inst.GetRestAttackTimes());
			Attack("v1", "MapDialog_Endless");
			Assert.Equal(2, Singleton<EndlessModeRecordMgr>.inst.GetRestAttackTimes());
			// Sixty frames let the attack's record reach the save. With the count reset, "tms"
			// reads 1 rather than 4.
			EngineHost.RunFrames(60);
			Assert.Equal(1, Convert.ToInt32(Saved("ActivityMode", "endless")["tms"]));
		}

		[Fact]
		public void The_activity_modes_stay_shut_on_last_weeks_record_until_a_fight_brings_this_weeks()
		{
			// A week day long before the current week marks the record as stale, so both activity
			// modes stay hidden.
			GameRun.ToHangar(Activity(week: "2000-01-03"));
			Assert.False(Singleton<EndlessModeRecordMgr>.inst.IsModeVisible());
			Assert.False(Singleton<DareModeRecordMgr>.inst.IsModeVisible());
			Start(GameModes.SURVIVAL, 1, TerrainNames.HL);
			// A Survival fight is started and the player unit is given 5000 missile damage, which
			// ends the fight and opens the reward page.
			GameInfo.inst.Player.GetComponent<UnitManager>().ApplyDamage("C01", 5000f, DamageSource.Missile);
			GameRun.OverPage("SurvivalRewardPage");
			// Reaching the end of any fight makes ActivityModeRecordMgr refresh the record, after
			// which both modes show and the saved week day is this week's first day.
			Assert.True(Singleton<ActivityModeRecordMgr>.inst.IsUpdated);
			Assert.True(Singleton<EndlessModeRecordMgr>.inst.IsModeVisible());
			Assert.True(Singleton<DareModeRecordMgr>.inst.IsModeVisible());
			Assert.Equal(TimeManager.inst.WeekFirstDay.ToString("yyyy-MM-dd"), Saved("ActivityMode", "week")["day"]);
		}

		[Fact]
		public void Dare_opened_from_its_map_building_is_won_and_its_next_stage_is_kept()
		{
			// "stg":1 puts Dare at stage 1. Its map building v2 opens the common dialog, not an
			// Endless-style one.
			GameRun.ToHangar(Activity(dare: ",\"stg\":1"));
			DareModeRecordMgr dare = Singleton<DareModeRecordMgr>.inst;
			Assert.True(dare.IsModeVisible());
			Assert.Equal(1, dare.GetCurrentLevel());
			Attack("v2", "MapDialog_Common");
			GameRun.Fight();
			Assert.True(FightStatusDataMgr.inst.IsComplete);

			Transform over = GameRun.OverPage("ActivityModeOverPage");
			Assert.Equal("[c1ef72]Mission complete[-]", GameRun.Text(over, "Title"));
			Assert.Equal("Stage 1", GameRun.Text(over, "GameModeName"));
			// A win moves the stage on by one: both the saved "stg" and GetCurrentLevel become 2.
			Assert.Equal(2, Convert.ToInt32(Saved("ActivityMode", "dare")["stg"]));
			Assert.Equal(2, dare.GetCurrentLevel());
			GameRun.Click(over, "Hangar");
			BackToMap();
		}

		[Fact]
		public void Survival_is_flown_through_its_waves_and_its_reward_page_plays_it_again()
		{
			Win(GameModes.SURVIVAL);
			Transform page = GameRun.OverPage("SurvivalRewardPage");
			Assert.Equal(FightStatusDataMgr.inst.RewardExp, Convert.ToInt32(Saved()["Exp"]));
			// Play again restarts in place: the mode in BeforeGameInfo stays SURVIVAL, a new
			// player unit appears and the reward page goes away.
			page.GetComponent<SurvivalRewardPage>().OnTapPlayAgain();
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null && GameObject.Find("SurvivalRewardPage") == null, 300));
			Assert.Equal(GameModes.SURVIVAL, MonoSingleton<BeforeGameInfo>.inst.GameMode);
			Assert.False(BattleManager.IsGameOver);
		}

		// Scuffle is won on the most kills, Duel on fewer deaths than the opponent's.
		[Theory]
		[InlineData(GameModes.SCUFFLE)]
		[InlineData(GameModes.DUEL)]
		public void A_timed_mode_is_flown_to_its_time_and_won(GameModes mode)
		{
			Win(mode);
			// The limit comes from mission 1's GameTime in the mode's own data manager, and the
			// fight must have lasted at least that long.
			float time = mode == GameModes.SCUFFLE ? DataMgrSingleton<ScuffleDataMgr>.Inst.GetScuffleData(1).GameTime : DataMgrSingleton<DuelDataMgr>.Inst.GetDuelData(1).GameTime;
			Assert.True(FightTimeMgr.Inst.TotalFightTime >= time);
			SurvivalReward();
		}

		[Fact]
		public void Boss_is_won_when_its_last_wave_boss_falls()
		{
			Win(GameModes.BOSS);
			Assert.Equal(1, FightStatusDataMgr.inst.killsBoss);
			// The boss's remaining armor is a fraction above 0 and at most 1 when the fight is
			// won.
			Assert.True(BossController.ARMOR_REMAIN > 0 && BossController.ARMOR_REMAIN <= 1);
			SurvivalReward();
		}

		[Fact]
		public void The_cannon_only_mode_is_won_and_pays_each_wave_and_each_kill()
		{
			Win(GameModes.CANNON_ONLY);
			COWaveDataMgr waves = DataMgrSingleton<COWaveDataMgr>.Inst;
			COWaveData mission = waves.GetCOWaveData(1);
			// Two NPC kills at mission 1's per-kill amount plus the amounts of waves 1 and 2. For
			// example, 10 per kill with waves of 30 and 40 gives 2×10+30+40 = 90 Exp, and gold is
			// summed the same way.
			Assert.Equal(2 * waves.GetKillNpcExp(1) + mission.GetWaveExp(1) + mission.GetWaveExp(2), FightStatusDataMgr.inst.RewardExp);
			Assert.Equal(2 * waves.GetKillNpcGold(1) + mission.GetWaveGold(1) + mission.GetWaveGold(2), FightStatusDataMgr.inst.RewardGold);
			SurvivalReward();
		}

		[Fact]
		public void A_naval_battle_flown_with_the_planes_chosen_for_it_is_won_and_its_level_kept_until_its_reward_is_reset()
		{
			GameRun.ToHangar();
			// The same chooser is used for slots 0 to 2, so C01 is picked three times for mission
			// 1 in class C. That is what IsEnoughPlaneCnt then requires.
			var chooser = new AntiWarshipChoosePlaneModel();
			for (int slot = 0; slot < 3; slot++)
			{
				chooser.CurrentChoosePlaneIndex = slot;
				new AntiWarshipChoosePlaneItemModel(chooser, 1, PlaneCategory.C) { planeCode = "C01" }.OnTapChoose();
			}
			Assert.True(NavalBattlePlaneRecordMgr.Inst.IsEnoughPlaneCnt(1, PlaneCategory.C));
			int level = NavalBattleRecordMgr.Inst.GetMissionLevel(1);
			// The terrain is the one NavalBattleDataMgr assigns to mission 1 at the player's
			// current level, and its warship must be present.
			Start(GameModes.LABS_NAVAL_BATTLE, 1, DataMgrSingleton<NavalBattleDataMgr>.Inst.GetTerrainName(1, level));
			Assert.NotNull(GameObject.Find("Fubuki(Clone)"));
			GameRun.Fight();
			Assert.True(FightStatusDataMgr.inst.IsComplete);

			Transform page = GameRun.OverPage("NavalBattleRewardPage");
			Assert.Equal("Mission complete", GameRun.Text(page, "Title"));
			Assert.Equal("Operation Fubuki: Step 1/1", GameRun.Text(page, "BattleName"));
			// Each subtask row's star sprite must be the active one, and there are exactly two
			// rows.
			Assert.Equal(new[] { "Star_object_active", "Star_object_active" }, page.Find("Subtasks").Cast<Transform>().Select(t => t.Find("Star").GetComponent<UISprite>().spriteName));
			// The saved record for mission M1, key "1", holds 3 once it is passed.
			Assert.Equal(3, Convert.ToInt32(Saved("NavalBattle", "M1")["1"]));
			Assert.True(NavalBattleRecordMgr.Inst.IsMissionPassedCurrent(1));
			Assert.Equal(FightStatusDataMgr.inst.RewardExp, Convert.ToInt32(Saved()["Exp"]));
			page.GetComponent<NavalBattleRewardPage>().OnTapMenu();
			BackToMap();

			// Resetting the reward of a passed mission clears task (1,1,1). The mission still
			// counts as passed once, and its level returns to 1.
			NavalBattleRewardTimeMgr.Inst.RequestServerResetReward(1);
			EngineHost.RunFrames(30);
			Assert.False(NavalBattleRecordMgr.Inst.IsTaskPassed(1, 1, 1));
			Assert.True(NavalBattleRecordMgr.Inst.IsMissionPassedIncludeOnce(1));
			Assert.Equal(1, NavalBattleRecordMgr.Inst.GetMissionLevel(1));
		}

		[Fact]
		public void A_naval_battle_reward_is_not_reset_before_its_mission_is_passed()
		{
			// Mission M1 is recorded as 1, not passed, so the reset request must leave both the
			// saved value and task (1,1,1) unchanged.
			GameRun.ToHangar("\"NavalBattle\":{\"M1\":{\"1\":1}}");
			NavalBattleRewardTimeMgr.Inst.RequestServerResetReward(1);
			EngineHost.RunFrames(30);
			Assert.Equal(1, Convert.ToInt32(Saved("NavalBattle", "M1")["1"]));
			Assert.True(NavalBattleRecordMgr.Inst.IsTaskPassed(1, 1, 1));
		}
	}
}
