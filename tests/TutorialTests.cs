/*
 * Drives the game through its two tutorials with simulated clicks, tilts and touches, checking
 * each guide state, the on-screen hints and the saved tutorial record. Small helpers wrap the
 * common steps: finding active pages, clicking through story dialogs, waiting for a fight-tutorial
 * state, swiping, and opening the fight tutorial from the settings page. Each test starts its own
 * game, and two of them restart it to check that finished steps are not shown again. Every wait is
 * bounded by a frame count, so a stuck tutorial fails the assertion instead of hanging.
 */
using MiniJSON;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// GameObject.Find returns only active objects, so a page that exists but is hidden counts
		/// as not shown.
		/// </summary>
		static bool Shown(string page)
		{
			return GameObject.Find(page) != null;
		}

		static void ReadStory()
		{
			// Clicks Continue at most five times while the dialog is up, then requires it to be
			// closed, so a story longer than five pages fails here.
			Assert.True(EngineHost.RunUntil(() => Shown("StoryDialog"), 300));
			for (int i = 0; i < 5 && Shown("StoryDialog"); i++) GameRun.Click(GameObject.Find("StoryDialog").transform, "Continue");
			Assert.False(Shown("StoryDialog"));
		}

		/// <summary>
		/// Allows up to 1200 frames for the fight tutorial to reach the given state and reports
		/// whether it did.
		/// </summary>
		static bool Until(FightTutorialState state)
		{
			return EngineHost.RunUntil(() => TutorialController.CurFTState == state, 1200);
		}

		static string Hint()
		{
			return BattlefieldGuideDialog.Page.label_msg.text;
		}

		/// <summary>
		/// Transform.Find also reaches inactive children, so this reads the child's own active flag
		/// and throws if the page or path is missing.
		/// </summary>
		static bool Active(string page, string path)
		{
			return GameObject.Find(page).transform.Find(path).gameObject.activeSelf;
		}

		// A finger swiped across the screen by (x, y) pixels in a few frames, then lifted.
		static void Swipe(float x, float y)
		{
			// Moves from screen point (640, 360) in quarter steps, one per frame; Swipe(-300, 0)
			// touches x = 640, 565, 490, 415 and 340. The empty SetTouches call afterwards lifts
			// the finger.
			for (int i = 0; i <= 4; i++)
			{
				EngineHost.SetTouches(new Touch { position = new Vector2(640 + x * i / 4, 360 + y * i / 4) });
				EngineHost.RunFrames(1);
			}
			EngineHost.SetTouches();
		}

		static GameObject Hud(string control)
		{
			return GameObject.Find("HUDPage").transform.Find("Controls/" + control).gameObject;
		}

		static void LearnToFight()
		{
			// Holds the device at the neutral tilt so the plane is not steered before the tilt
			// steps ask for it.
			EngineHost.SetAcceleration(GameRun.Held);
			GameRun.Click(GameObject.Find("MainPage").transform, "Setting");
			GameRun.Click(GameObject.Find("SettingPage").transform, "Tabs/2");
			GameRun.Click(GameObject.Find("SettingPage").transform, "Setting(Clone)/Tutorial");
			Assert.True(EngineHost.RunUntil(() => TutorialController.Inst != null, 300));
			Assert.Equal(GameModes.TUTORIAL, BeforeGameInfo.inst.GameMode);
		}

		[Fact]
		public void A_new_player_is_led_through_the_hangar_to_the_first_map_fight_once()
		{
			GameRun.Start();
			Assert.True(EngineHost.RunUntil(() => Shown("MainPage"), 300));
			Transform main = GameObject.Find("MainPage").transform;
			Assert.True(TutorialMgr.Inst.IsWork);
			ReadStory();
			Assert.True(EngineHost.RunUntil(() => Shown("InputPage"), 300));
			InputPageLogic input = GameObject.Find("InputPage").GetComponent<InputPageLogic>();
			Assert.Equal("Your name", GameRun.Text(input.transform, "Title"));
			// Sets the input value directly rather than typing, then confirms with the right-hand
			// button.
			input.transform.Find("Input").GetComponent<UIInput>().value = "Iceman";
			GameRun.Click(input.transform, "RightButton(Clone)");
			Assert.Equal("Iceman", GameRun.Text(main, "Alias"));
			ReadStory();
			Assert.True(EngineHost.RunUntil(() => HangarGuider.Inst.CurHGState == HangarGuideState.EF5_A01_WaitEnterMap, 300));
			Assert.True(main.Find("GameMode/GuideArrow").gameObject.activeSelf);
			GameRun.Click(main, "Classes/B");
			Assert.Equal("Trainer", GameRun.Text(main, "Name"));

			GameRun.Click(main, "GameMode");
			Assert.Equal(HangarGuideState.EF5_A02_WaitTapBuilding, HangarGuider.Inst.CurHGState);
			// The guide building is looked up at run time, and its position id forms the path of
			// the building to tap on the map.
			Assert.True(EngineHost.RunUntil(() => MapBuildingRecordMgr.Inst.GetTutorialGuideBuilding() != null, 600));
			// Lets two frames pass so the guide arrow can be attached before it is checked.
			EngineHost.RunFrames(2);
			string building = "MapRoot/Map/Buildings/" + MapBuildingRecordMgr.Inst.GetTutorialGuideBuilding().posId;
			Assert.True(Active("MapUIPage", building + "/GuideStep(Clone)/Arrow"));
			GameRun.Click(GameObject.Find("MapUIPage").transform, building);
			Assert.False(Active("MapUIPage", building + "/GuideStep(Clone)"));
			Assert.Equal(HangarGuideState.EF5_A03_WaitTapAttack, HangarGuider.Inst.CurHGState);
			Assert.True(Active("MapDialog_Common", "Bg/Attack/GuideArrow"));
			GameRun.Click(GameObject.Find("MapDialog_Common").transform, "Bg/Attack");
			// Tapping Attack ends the hangar guide before the fight scene loads.
			Assert.False(TutorialMgr.Inst.IsWork);
			Assert.Empty(GameRun.Errors);
			Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "Level4", 600));
			var saved = GameRun.Saved();
			Assert.Equal("Iceman", saved["UserAlias"]);
			// After the first run the saved record marks exactly two steps as done, in this order.
			Assert.Equal("{\"ChangeName\":1,\"EnterBattlefield\":1}", Json.Serialize(saved["Tutorial"]));

			// A restart from this save must show no story, no guide and no arrow.
			main = GameRun.Restart();
			EngineHost.RunFrames(60);
			Assert.False(TutorialMgr.Inst.IsWork);
			Assert.False(Shown("StoryDialog"));
			Assert.False(main.Find("GameMode/GuideArrow").gameObject.activeSelf);
		}

		[Fact]
		public void A_player_who_named_himself_and_left_is_led_on_from_the_map_step()
		{
			// Starts from a save that has only the naming step done, so the guide resumes at
			// entering the map and skips the story and name input.
			Transform main = GameRun.ToHangar("\"Tutorial\":{\"ChangeName\":1}");
			EngineHost.RunFrames(60);
			Assert.True(TutorialMgr.Inst.IsWork);
			Assert.Equal(HangarGuideState.EF5_A01_WaitEnterMap, HangarGuider.Inst.CurHGState);
			Assert.False(Shown("StoryDialog") || Shown("InputPage"));
			Assert.True(main.Find("GameMode/GuideArrow").gameObject.activeSelf);
		}

		[Fact]
		public void The_fight_tutorial_runs_its_states_to_the_hangar_and_skips_its_welcome_the_second_time()
		{
			GameRun.ToHangar();
			LearnToFight();
			Assert.True(Until(FightTutorialState.a01_Welcome));
			EngineHost.RunFrames(30);
			Assert.Equal("Welcome to flight training!", Hint());
			Assert.True(Until(FightTutorialState.b01_ChooseControl));
			EngineHost.RunFrames(2);
			Transform pause = GameObject.Find("PausePage").transform;
			GameRun.Click(pause, "Setting/Gravity");
			GameRun.Click(pause, "Setting/Confirm");
			Assert.False(Shown("PausePage"));
			Assert.True(Until(FightTutorialState.c02_Calibrate));
			Assert.True(EngineHost.RunUntil(() => Shown("CalibratePage"), 300));
			Assert.True(Until(FightTutorialState.c04_LeftTilt));
			Assert.True(Active("HUDTutorialPage", "Tilt"));
			// Tilting left and then right by 0.3 around the held value moves the tutorial on
			// through the tilt steps.
			EngineHost.SetAcceleration(GameRun.Held + new Vector3(-0.3f, 0, 0));
			Assert.True(Until(FightTutorialState.c05_RightTilt));
			EngineHost.SetAcceleration(GameRun.Held + new Vector3(0.3f, 0, 0));
			Assert.True(Until(FightTutorialState.e02_LeftRoll));
			// Returns to neutral before the swipes, so the roll steps are driven by touch alone.
			EngineHost.SetAcceleration(GameRun.Held);
			Swipe(-300, 0);
			Assert.True(Until(FightTutorialState.e03_RightRoll));
			EngineHost.RunFrames(60);
			Swipe(300, 0);
			Assert.True(Until(FightTutorialState.e05_FlipFlop));
			EngineHost.RunFrames(60);
			Swipe(0, -300);
			Assert.True(Until(FightTutorialState.e07_FireMissile));
			Assert.True(Active("HUDTutorialPage", "Missile"));
			Assert.True(Hud("Missile/Hint").activeSelf);
			UICamera.Notify(Hud("Missile"), "OnClick", null);
			Assert.True(Until(FightTutorialState.e08_FireCannon));
			Assert.True(Hud("Cannon/Hint").activeSelf);
			// The cannon stays pressed until the state moves on, and its hint must be gone once it
			// is released.
			UICamera.Notify(Hud("Cannon"), "OnPress", true);
			Assert.True(Until(FightTutorialState.e10_FindEnemy));
			UICamera.Notify(Hud("Cannon"), "OnPress", false);
			Assert.False(Hud("Cannon/Hint").activeSelf);

			EngineHost.RunFrames(30);
			PlayerPlaneAction player = GameInfo.inst.Player.GetComponent<PlayerPlaneAction>();
			Transform plane = player.transform;
			Assert.Equal("B08", GameInfo.inst.CurrentPlaneName);
			// Steers toward the first enemy for up to 4000 frames: the enemy position in the
			// plane's own space gives left/right tilt from x and pitch from minus y, each clamped
			// to ±0.4 around neutral. While a target is locked, a missile is fired every tenth
			// frame.
			for (int frame = 0; frame < 4000 && TutorialController.CurFTState == FightTutorialState.e10_FindEnemy; frame++)
			{
				UnitManager enemy = GameInfo.inst.enemyUnitMangerList.Count > 0 ? GameInfo.inst.enemyUnitMangerList[0] : null;
				if (enemy != null)
				{
					Vector3 to = plane.InverseTransformPoint(enemy.transform.position).normalized;
					EngineHost.SetAcceleration(GameRun.Held + new Vector3(Mathf.Clamp(to.x, -0.4f, 0.4f), Mathf.Clamp(-to.y, -0.4f, 0.4f), 0));
				}
				if (player.LockedTarget != null && frame % 10 == 0) UICamera.Notify(Hud("Missile"), "OnClick", null);
				EngineHost.RunFrames(1);
			}
			Assert.True(Until(FightTutorialState.e12_ComeBackToHangar));
			EngineHost.RunFrames(60);
			Assert.Equal("Hangar", GameRun.Text(BattlefieldGuideDialog.Page.transform, "Tween/Dialog/Right/Label"));
			GameRun.Click(BattlefieldGuideDialog.Page.transform, "Tween/Dialog/Right");
			Assert.True(EngineHost.RunUntil(() => Shown("MainPage"), 600));
			Assert.False(TutorialMgr.Inst.IsWork);
			// Back in the hangar, the plane switches from the tutorial's B08 to C01 and a third
			// finished step is saved.
			Assert.Equal("C01", PlaneRecordMgr.inst.CurrentPlane);
			Assert.Equal("{\"ChangeName\":1,\"EnterBattlefield\":1,\"LearnFight\":1}", Json.Serialize(GameRun.Saved()["Tutorial"]));
			Assert.Empty(GameRun.Errors);

			// The second run of the fight tutorial goes straight to choosing the control, with no
			// welcome dialog.
			GameRun.Restart();
			LearnToFight();
			Assert.True(Until(FightTutorialState.b01_ChooseControl));
			Assert.Null(BattlefieldGuideDialog.Page);
		}
	}
}
