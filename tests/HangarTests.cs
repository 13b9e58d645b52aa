/*
 * Drives the hangar's main page the way a player would. Each test starts the game through GameRun
 * on a fresh saved folder and a server record, clicks or drags through the UI, then checks the
 * scene, page, plane and labels. Each test ends by asserting that the game logged no error or
 * exception. The tests share GameRun's static state and its error list, so each one calls ToHangar
 * first, which resets the engine and clears that list.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HangarTests
	{
		/// <summary>
		/// Checks that each named child's activeSelf equals shown, passing the path as the
		/// assertion message so a failure names the child; activeSelf ignores parents, so a child
		/// can pass while an inactive parent keeps it hidden.
		/// </summary>
		static void Shown(Transform page, bool shown, params string[] paths)
		{
			foreach (string path in paths) Assert.True(page.Find(path).gameObject.activeSelf == shown, path);
		}

		[Fact]
		public void The_start_lands_in_the_hangar_on_the_first_plane_and_browsing_changes_the_plane()
		{
			Transform page = GameRun.ToHangar();
			Assert.Equal("Level2_3D", EngineHost.CurrentScene);
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			Assert.Equal("C01", Han.inst.currentPlaneName);
			Assert.Equal("Trainer", GameRun.Text(page, "Name"));
			Assert.StartsWith("Class:C", GameRun.Text(page, "ClassAndType"));
			// Find returns null for a missing child, so this checks that the page has no State
			// child at all; Shown would throw on it instead.
			Assert.Null(page.Find("State"));

			GameRun.Click(page, "Classes/B");
			// The model on the stand is checked by its object name, under the stand's first child.
			Assert.Equal("B08", Han.inst.stand.GetChild(0).GetChild(0).name);
			Assert.Equal("Striker", GameRun.Text(page, "Name"));
			Assert.StartsWith("Class:B", GameRun.Text(page, "ClassAndType"));
			Assert.Equal("Player level 2", GameRun.Text(page, "Lock/LockCondition"));
			Shown(page, true, "BuyEarly", "Lock/LockCondition");
			Shown(page, false, "Upgrade", "UpgradePlane", "BuyPlane", "Cost", "UnlockTip", "PlaneLocked");
			// Upgrade is hidden for the locked B08, so tapping it must leave MainPage as the base
			// page.
			GameRun.Click(page, "Upgrade");
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			GameRun.Click(page, "Dots/0");
			Assert.Equal("B08", Han.inst.currentPlaneName);

			// A drag from x 900 down to x 300 in steps of 100, which is seven positions with one
			// frame each, followed by a release at x 300; this leftward swipe brings back C01.
			for (int x = 900; x >= 300; x -= 100)
			{
				EngineHost.SetMouse(new Vector3(x, 360, 0), true);
				EngineHost.RunFrames(1);
			}
			EngineHost.SetMouse(new Vector3(300, 360, 0), false);
			EngineHost.RunFrames(2);
			Assert.Equal("C01", Han.inst.currentPlaneName);
			Assert.Equal("Trainer", GameRun.Text(page, "Name"));
			Shown(page, true, "Upgrade", "UpgradePlane", "IAPPack");
			Shown(page, false, "BuyEarly", "Lock");
			Assert.Empty(GameRun.Errors);
		}

		// B08 is bought early only by the owner of C01, the plane before it that unlocks by level.
		[Fact]
		public void A_plane_whose_forerunner_is_not_owned_is_locked()
		{
			// This overrides the default OwnerPlanes, so the player owns A03 but not C01.
			Transform page = GameRun.ToHangar("\"OwnerPlanes\":[\"A03\"]");
			GameRun.Click(page, "Classes/B");
			Assert.Equal("B08", Han.inst.currentPlaneName);
			Shown(page, true, "PlaneLocked", "Lock/LockCondition");
			Shown(page, false, "Upgrade", "BuyPlane", "BuyEarly", "Cost");
			Assert.Empty(GameRun.Errors);
		}

		// Two planes with their blueprints, a task done, the store new to him, gold for a tech and the week's sale news unread.
		[Fact]
		public void The_buttons_mark_what_waits_and_a_count_falls_when_its_cause_goes()
		{
			// One task has cur equal to tgt, so it is done and waiting for its reward.
			Transform page = GameRun.ToHangar("\"Exp\":300,\"OwnerPlanes\":[\"C01\",\"B08\"],\"Blueprint\":{\"C01\":5,\"B08\":8},"
				+ "\"CommonTask\":{\"s1\":{\"id\":1,\"cur\":10,\"tgt\":10,\"rwd\":\"gold|100\"}}");
			Assert.Equal("2", GameRun.Text(page, "Blueprint/Hint"));
			Assert.Equal("1", GameRun.Text(page, "TaskCollection/Hint"));
			Shown(page, true, "Blueprint/Hint", "TaskCollection/Hint", "Store/Hint", "Upgrade/Hint", "Setting/Hint");
			Shown(page, false, "Achievement/Badge", "Chat/Hint", "Classes/B/Hint");

			GameRun.Click(page, "Blueprint");
			Transform bp = GameObject.Find("BlueprintPage").transform, rows = bp.Find("ScrollView/Table/Grid_OwnedPlane");
			Assert.Equal(5, rows.childCount);
			// Of the five rows, only the two for the owned planes are active, and only the first
			// is highlighted.
			Shown(rows, true, "0", "1", "0/HighLight");
			Shown(rows, false, "2", "3", "4", "1/HighLight");
			GameRun.Click(rows, "0/Tap");
			Transform up = GameObject.Find("UpgradePlanePage").transform;
			GameRun.Click(up, "Upgrade");
			GameRun.Click(up, "Close");
			GameRun.Click(bp, "Back");
			// Upgrading C01 with its blueprints takes the blueprint count from 2 down to 1.
			Assert.Equal("1", GameRun.Text(page, "Blueprint/Hint"));

			GameRun.Click(page, "TaskCollection");
			EngineHost.RunFrames(30);
			Assert.Equal("2", GameRun.Text(page, "TaskCollection/Hint")); // the day's free chest, given as the page shows it
			GameRun.Click(GameObject.Find("TaskCollectionPage").transform, "Content/s1/Task/Receive");
			// Receiving s1's reward takes the task count from 2 back to 1.
			Assert.Equal("1", GameRun.Text(page, "TaskCollection/Hint"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_hangar_plays_the_main_menu_music_lowered_on_the_map()
		{
			Transform page = GameRun.ToHangar();
			AudioSource music = BGMController.inst.GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			Assert.NotNull(music.clip);
			GameRun.Click(page, "GameMode");
			// The volume is compared to three decimal places: 0.6 while the map is open, and 1
			// again after Back.
			Assert.Equal(0.6f, music.volume, 3);
			GameRun.Click(GameObject.Find("MapUIPage").transform, "Back");
			Assert.Equal(1f, music.volume, 3);
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void A_tap_on_the_gold_or_an_attribute_shows_its_tip_until_a_tap_elsewhere()
		{
			Transform page = GameRun.ToHangar();
			GameRun.Click(page, "Gold");
			Transform tip = GameObject.Find("GeneralMsgDialog").transform;
			Shown(tip, false, "Layout1", "Layout2");
			Assert.Equal("Gold", GameRun.Text(tip, "Layout3/Bg/Title"));
			Assert.Equal("Gold buys planes, weapons and upgrades.", GameRun.Text(tip, "Layout3/Bg/Msg"));
			// A press and release at a spot away from the gold button, followed by 30 frames, must
			// close the tip.
			EngineHost.SetMouse(new Vector3(640, 360, 0), true);
			EngineHost.RunFrames(1);
			EngineHost.SetMouse(new Vector3(640, 360, 0), false);
			EngineHost.RunFrames(30);
			Assert.False(tip.gameObject.activeSelf);

			// An attribute row opens the same dialog in Layout2, which shows a message instead of
			// a title.
			GameRun.Click(page, "Attrs/List/0");
			Shown(tip, true, "Layout2");
			Assert.Equal("Agility +8.3%", GameRun.Text(tip, "Layout2/Bg/Msg"));
			Assert.Empty(GameRun.Errors);
		}

		// The open tip, by the object tapped and with that object's title (Layout3) or message (Layout2).
		static void TipAt(Transform page, string path, string layout, string text)
		{
			GameRun.Click(page, path);
			Transform tip = PageController.inst.GetActivePage("GeneralMsgDialog").transform;
			// The dialog must sit on the tapped object, within 0.001 world units.
			Assert.True(Vector3.Distance(page.Find(path).position, tip.position) < 0.001f, path);
			Assert.Equal(text, GameRun.Text(tip, layout));
		}

		[Fact]
		public void Each_tip_opens_by_what_was_tapped_another_tap_shows_the_others_and_a_second_tap_closes_it()
		{
			Transform page = GameRun.ToHangar();
			TipAt(page, "Attrs/List/0", "Layout2/Bg/Msg", "Agility +8.3%");
			// Each name is both the child tapped and the LanguageManager key for the title, so the
			// expected text follows the game's language data.
			foreach (string name in new[] { "Medal", "Gold", "Diamond", "Level" }) TipAt(page, name, "Layout3/Bg/Title", LanguageManager.inst.GetValue(name));
			// Level was the last tip opened, so tapping it a second time closes the dialog instead
			// of reopening it.
			GameRun.Click(page, "Level");
			Assert.Null(PageController.inst.GetActivePage("GeneralMsgDialog"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_close_up_shows_the_plane_detail_with_its_engine_lit_and_goes_back()
		{
			Transform page = GameRun.ToHangar();
			// The first particle emitter under the stand is expected to be off in the hangar, lit
			// in the close-up, and off again once back.
			ParticleEmitter flame = Han.inst.stand.GetComponentInChildren<ParticleEmitter>();
			Assert.False(flame.emit);
			GameRun.Click(page, "CloseUp");
			Assert.Equal("CloseUpPage", PageController.inst.CurrentBasePage);
			Assert.Equal("C01 Trainer", GameRun.Text(GameObject.Find("CloseUpPage").transform, "Detail/PlaneName"));
			Assert.True(flame.emit);
			Transform close = GameObject.Find("CloseUpPage").transform;
			// The label's text includes its NGUI colour tags, so the expected string must include
			// them too.
			Assert.Equal("[4c4c4c]Agility: [-][323232]+8.3%[-]", GameRun.Text(close, "Detail/MainAttr/0"));
			GameRun.Click(close, "HideUI");
			Shown(close, false, "Back", "Detail", "Capture");
			// After HideUI, any tap on the screen brings back the buttons and the detail.
			EngineHost.SetMouse(new Vector3(640, 360, 0), true);
			EngineHost.RunFrames(1);
			EngineHost.SetMouse(new Vector3(640, 360, 0), false);
			EngineHost.RunFrames(30);
			Shown(close, true, "Back", "Detail", "Capture");
			GameRun.Click(close, "Back");
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			Assert.False(flame.emit);
			Assert.Empty(GameRun.Errors);
		}
	}
}
