/*
 * Play-through tests of fights, driven frame by frame through EngineHost, with GameRun's
 * navigation helpers and the game's own singletons. Each test first reaches a battle, either a
 * career mission through StartMission or a map fight through GameRun.ToMapFight. It then acts as
 * the player would: tilting the simulated phone with SetAcceleration, tapping HUD controls through
 * UICamera.Notify, or applying damage directly. Finally it checks the outcome in the battle
 * managers, on the result page the game opens, and in the saved record read back with
 * GameRun.Saved. Tilts are given as offsets added to GameRun.Held, the resting tilt.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniJSON;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BattleTests
	{
		// The first career mission opened from the hangar as its chapter item opens it, and started: through Level3 into Level4.
		static PlayerPlaneAction StartMission()
		{
			GameRun.ToHangar();
			// The resting tilt keeps the plane flying level until a test adds an offset to it.
			EngineHost.SetAcceleration(GameRun.Held);
			// Chapter 1 and level 1 are put into TempData before the page is shown, which gives
			// the LevelName 1_1 asserted below.
			TempData.inst.Put("chapter", 1);
			TempData.inst.Put("level", 1);
			PageController.inst.ShowPopPage("CareerInfoPage");
			// Two frames let the popped page come up before GameObject.Find looks for it.
			EngineHost.RunFrames(2);
			Transform info = GameObject.Find("CareerInfoPage").transform;
			Assert.Equal("1_1 :Career_Defence", GameRun.Text(info, "LevelName"));
			// Before this mission is won the page shows this BonusHint; after the win the first
			// test expects a different one.
			Assert.Equal("固定奖励", GameRun.Text(info, "BonusHint"));
			GameRun.Click(info, "Start");
			// RunUntil gives up after 300 frames and returns false, so a battle that never spawns
			// the player fails here instead of hanging.
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.Player != null, 300));
			Assert.Equal("Level4", EngineHost.CurrentScene);
			return GameInfo.inst.Player.GetComponent<PlayerPlaneAction>();
		}

		[Fact]
		public void A_career_mission_is_flown_and_won_and_its_reward_and_stars_are_kept()
		{
			PlayerPlaneAction player = StartMission();
			int goldBefore = UserProfile.inst.Gold;
			Transform plane = player.transform;
			// Sixty frames let the plane settle first. A +0.3 x tilt held for 30 frames must then
			// swing the nose's x by more than 0.2.
			EngineHost.RunFrames(60);
			Vector3 heading = plane.forward;
			EngineHost.SetAcceleration(GameRun.Held + new Vector3(0.3f, 0, 0));
			EngineHost.RunFrames(30);
			Assert.True(plane.forward.x > heading.x + 0.2f);

			// The player's hands: the phone tilted toward the nearest enemy, the HUD's missile button tapped while one is locked.
			Transform hud = GameObject.Find("HUDPage").transform;
			UnitManager target = null;
			float targetHP = 0;
			bool hit = false;
			// Capped at 3000 frames, and the loop stops early once the battle is over.
			for (int frame = 0; frame < 3000 && !BattleManager.IsGameOver; frame++)
			{
				UnitManager enemy = GameInfo.inst.enemyUnitMangerList.OrderBy(u => Vector3.Distance(u.transform.position, plane.position)).FirstOrDefault();
				if (enemy != null)
				{
					// The enemy's direction is taken in the plane's own space and clamped to ±0.4
					// per axis, x steering sideways and -y up or down. An enemy straight to the
					// right gives (1,0,0), so the tilt becomes Held + (0.4, 0, 0).
					Vector3 to = plane.InverseTransformPoint(enemy.transform.position).normalized;
					EngineHost.SetAcceleration(GameRun.Held + new Vector3(Mathf.Clamp(to.x, -0.4f, 0.4f), Mathf.Clamp(-to.y, -0.4f, 0.4f), 0));
				}
				// Fires only on every tenth frame while something is locked, so the taps are
				// spaced out.
				if (player.LockedTarget != null && frame % 10 == 0)
				{
					// Records only the first locked enemy and its HP. After that enemy is
					// destroyed, target reads null again, but targetHP is no longer 0, so no
					// second target replaces it.
					if (target == null && targetHP == 0)
					{
						target = player.LockedTarget.GetComponent<UnitManager>();
						targetHP = target.unitAction.unitProperty.HP;
					}
					UICamera.Notify(hud.Find("Controls/Missile").gameObject, "OnClick", null);
				}
				EngineHost.RunFrames(1);
				// The |= keeps hit true after the target is destroyed and the right-hand side
				// turns false.
				hit |= target != null && target.unitAction.unitProperty.HP < targetHP;
			}
			Assert.True(BattleManager.IsGameOver);
			// target compares equal to null once the object is destroyed, through Unity's
			// overloaded ==. Together with hit, this shows the first locked enemy was damaged and
			// then destroyed.
			Assert.True(hit && target == null);
			Assert.Empty(GameInfo.inst.enemyUnitMangerList);
			Assert.Equal(2, FightStatusDataMgr.inst.kills);
			Assert.True(player.unitProperty.HP < player.unitProperty.OriginalHP);

			// Gold and stars are read from the managers first, then compared with what the result
			// page shows and what was saved.
			int gold = FightStatusDataMgr.inst.RewardGold, stars = CareerProfileMgr.inst.GetStarNum(GameModes.Career_Defence, 1);
			Transform over = GameRun.OverPage("CareerGameOverPage");
			Assert.Equal("胜利", GameRun.Text(over, "Title"));
			Assert.Equal(3, over.Find("Tasks").childCount);
			Assert.Equal(stars, over.Find("Tasks").Cast<Transform>().Count(t => t.Find("Star").GetComponent<UISprite>().spriteName == "Star_Career"));
			Assert.Contains(over.Find("Grid").Cast<Transform>(), t => GameRun.Text(t, "Num") == gold.ToString());
			Assert.True(gold > 0 && stars > 0);
			Assert.Equal(goldBefore + gold, UserProfile.inst.Gold);
			var saved = GameRun.Saved();
			Assert.Equal(goldBefore + gold, System.Convert.ToInt32(saved["Gold"]));
			Assert.Equal(FightStatusDataMgr.inst.RewardExp, System.Convert.ToInt32(saved["Exp"]));
			// Stars are saved under the mode code and then the level. The leaf is serialized, so
			// its number compares as text with stars.ToString().
			Assert.Equal(stars.ToString(), Json.Serialize(((Dictionary<string, object>)((Dictionary<string, object>)saved["CareerTask"])["201"])["1"]));

			GameRun.Click(over, "Hangar");
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MapUIPage") != null, 300));
			Assert.Equal(stars, CareerProfileMgr.inst.GetStarNum(GameModes.Career_Defence, 1));
			PageController.inst.ShowPopPage("CareerInfoPage");
			EngineHost.RunFrames(2);
			// The same info page, opened again after the win, must now show a different BonusHint
			// than the one checked in StartMission.
			Assert.Equal("随机奖励", GameRun.Text(GameObject.Find("CareerInfoPage").transform, "BonusHint"));
			Assert.DoesNotContain(GameRun.Errors, e => e.StartsWith("Exception"));
		}

		[Fact]
		public void The_players_death_ends_the_fight_as_a_loss_with_no_reward_and_the_building_stays()
		{
			GameRun.ToMapFight();
			int gold = UserProfile.inst.Gold;
			// 5000 missile damage kills the player at once, and a single frame is enough to end
			// the battle.
			GameInfo.inst.Player.GetComponent<UnitManager>().ApplyDamage("C01", 5000f, DamageSource.Missile);
			EngineHost.RunFrames(1);
			Assert.True(BattleManager.IsGameOver);
			Transform over = GameRun.OverPage("MapCommonModeOverPage");
			Assert.Equal("[FF8869]Mission failed[-]", GameRun.Text(over, "Title"));
			// A loss adds no reward items. Gold is unchanged both in memory and in the saved
			// record, and building n1 is still on the map.
			Assert.Equal(0, over.Find("Grid").childCount);
			Assert.Equal("No bonus this time", GameRun.Text(over, "RewardNothing"));
			Assert.Equal(gold, UserProfile.inst.Gold);
			Assert.NotNull(MapBuildingRecordMgr.Inst.GetMapBuilding("n1"));
			var saved = GameRun.Saved();
			Assert.Equal(gold, System.Convert.ToInt32(saved["Gold"]));
			Assert.True(((Dictionary<string, object>)((Dictionary<string, object>)saved["MapBuilding"])["pos"]).ContainsKey("n1"));
		}

		// Survival fought by the HUD's hands, which shoot down three planes and chase the last one until the time runs out: the mode's
		// opening message, each kill's gold (10 for a plane of level 1, 20 of level 2), the clock counting down second by second, its
		// warning and NearTheTimeAnim's tween from 00:10.
		[Fact]
		public void A_map_fights_HUD_shows_its_opening_message_each_kills_gold_and_the_clock_warned_in_its_last_10_seconds()
		{
			// The current Unix time in seconds, used as the seeded building's refreshTime.
			double now = (System.DateTime.UtcNow - TimeManager.UNIX_START).TotalSeconds;
			GameRun.Click(GameRun.ToHangar("\"MapBuilding\":{\"refreshTime\":" + now + ",\"pos\":{\"n1\":{\"bt\":2,\"code\":\"3_1\"}}}"), "GameMode");
			GameRun.Attack(GameObject.Find("MapUIPage").transform, "n1");
			Transform hud = GameObject.Find("HUDPage").transform;
			var shown = new List<string>();
			var clock = new List<string>();
			GameRun.Fight(() =>
			{
				// Each frame collects the text of whichever of the two Show panels is active. Its
				// labels are joined with a trailing |, for example "Gold +10|". Each distinct text
				// is kept once, in order of first appearance.
				foreach (Transform item in new[] { "gameModeItem", "rewardItem" }.Select(n => hud.Find(n + "/Show")).Where(t => t.gameObject.activeSelf))
				{
					string text = item.Cast<Transform>().Aggregate("", (s, label) => s + label.GetComponent<UILabel>().text + "|");
					if (!shown.Contains(text)) shown.Add(text);
				}
				string time = GameRun.Text(hud, "Time");
				// Skips frames with no time and frames where the time has not changed, so clock
				// holds each shown second exactly once.
				if (time == "" || clock.LastOrDefault() == time) return;
				clock.Add(time);
				// The warning must be on exactly when the time is at or below 00:10. Comparing the
				// strings works because both are fixed two-digit mm:ss.
				Assert.Equal(time.CompareTo("00:10") <= 0, hud.Find("Time/Warning").gameObject.activeSelf);
				if (time == "00:10") Assert.True(hud.Find("Time").GetComponent<TweenScale>().enabled);
			});
			Assert.Equal(new[] { "Survival|Survive the waves of enemies.|", "Gold +10|", "Gold +20|" }, shown);
			Assert.Equal(3, FightStatusDataMgr.inst.kills);
			Assert.False(FightStatusDataMgr.inst.IsComplete);
			// The expected clock runs from 02:59 down to 00:01, which is 179 values; for example,
			// s = 179 gives 179 / 60 = 2 and 179 % 60 = 59. 00:00 is never recorded.
			Assert.Equal(Enumerable.Range(1, 179).Reverse().Select(s => string.Format("{0:D2}:{1:D2}", s / 60, s % 60)), clock);
		}

		[Fact]
		public void The_HUDs_speed_buttons_take_the_plane_to_its_top_and_its_low_speed_while_held()
		{
			GameRun.ToMapFight();
			SpeedControl speed = GameInfo.inst.Player.GetComponent<SpeedControl>();
			// The cruise speed is read only after the entry animation reports finished.
			Assert.True(EngineHost.RunUntil(() => speed.GetComponent<PlayerEnterAnimTrigger>().IsFinished, 600));
			Transform hud = GameObject.Find("HUDPage").transform;
			float cruise = speed.playerSpeed;
			// Each button is paired with the speed expected while it is held. Releasing it must
			// bring the speed back to within 1 of cruise.
			foreach (var (button, held) in new[] { ("SpeedUp", speed.maxSpeed), ("SpeedDown", speed.minSpeed) })
			{
				UICamera.Notify(hud.Find("Controls/" + button).gameObject, "OnPress", true);
				Assert.True(EngineHost.RunUntil(() => Mathf.Abs(speed.playerSpeed - held) < 1, 300));
				UICamera.Notify(hud.Find("Controls/" + button).gameObject, "OnPress", false);
				Assert.True(EngineHost.RunUntil(() => Mathf.Abs(speed.playerSpeed - cruise) < 1, 300));
			}
		}

		[Fact]
		public void A_destroyed_enemy_leaves_the_battle_once_and_is_counted_once()
		{
			GameRun.ToMapFight();
			Assert.True(EngineHost.RunUntil(() => GameInfo.inst.enemyUnitMangerList.Count == 3, 600));
			UnitManager enemy = GameInfo.inst.enemyUnitMangerList[0];
			float hp = enemy.unitAction.unitProperty.HP;
			// Damage of hp - 1 leaves 1 HP, so the enemy stays alive and stays listed.
			enemy.ApplyDamage("Player", hp - 1, DamageSource.Cannon);
			Assert.False(enemy.IsDied);
			Assert.Contains(enemy, GameInfo.inst.enemyUnitMangerList);
			// Two lethal hits land before the next frame. The list must shrink by exactly one and
			// the kill count must reach only 1.
			enemy.ApplyDamage("Player", hp, DamageSource.Missile);
			enemy.ApplyDamage("Player", hp, DamageSource.Missile);
			EngineHost.RunFrames(1);
			// This is true through Unity's overloaded ==, because the enemy object was destroyed.
			Assert.True(enemy == null);
			Assert.Equal(2, GameInfo.inst.enemyUnitMangerList.Count);
			Assert.Equal(1, FightStatusDataMgr.inst.kills);
			Assert.False(BattleManager.IsGameOver);
		}
	}
}
