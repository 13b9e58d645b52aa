/*
 * Runs the in-battle flight tutorial as a state machine over FightTutorialState. EnterState sets
 * the current state, shows its hint dialog or HUD page and, for timed steps, schedules completion
 * through Unity's Invoke. CompleteState then picks the next state and calls EnterState again.
 * Steps that need player action finish from Update (sustained tilt or joystick input) or from
 * Messenger events, which are registered in Start and removed in OnDestroy. Newbies start at
 * a00_Init and other players at b01_ChooseControl after three seconds; the gravity c steps and the
 * control-pad d steps both rejoin at e01_IntroRoll, while the s states form their own chain ending
 * at s16.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CYBEVIO;

public class TutorialController : MonoBehaviour {
	//当前教学状态
	private FightTutorialState curFTState;
	//记录延迟CompleteState的状态
	private FightTutorialState delayFTState;
	//是否是新手引导
	private bool isNewbie;
	//是否是新手引导
	public bool IsNewbie {
		get { return isNewbie; }
	}
	
	//记录当前场景进行过的教学状态
	private List<FightTutorialState> allEnterState = new List<FightTutorialState>();
  
	//实例
	private static TutorialController _inst;
	public static TutorialController Inst {
		get { return _inst; }
	}
	/// <summary>
	/// Static view usable when no controller exists; it reports a00_Init when no instance is alive,
	/// the same value as the first newbie step.
	/// </summary>
	public static FightTutorialState CurFTState {
		get {
			if (_inst == null) return FightTutorialState.a00_Init;
			else return _inst.curFTState;
		}
	}
	
	/// <summary>
	/// Stores the scene's instance for Inst and CurFTState; OnDestroy clears it again.
	/// </summary>
	void Awake() {
		_inst = this;
	}

	/// <summary>
	/// Listeners are registered before MissionStart, so events raised while the first plane and
	/// state are created are already handled.
	/// </summary>
	void Start() {
		AddListener();  
		MissionStart();
	}
	
	void OnDestroy() {
		RemoveListener();
		_inst = null;
	}


	//计时器：倾斜持续时间
	private float tiltSustain;
	/// <summary>
	/// Completes the current step once the required input has been held without a break, because
	/// any frame that fails the test resets tiltSustain to zero. For example, at a steady 60 frames
	/// per second (deltaTime about 0.0167) a left tilt needs about 120 consecutive frames before
	/// tiltSustain passes 2. Tilt steps use device acceleration with a near-zero 0.0001 threshold;
	/// joystick steps need 0.3 on the stick axis for 3 seconds, and d04 accepts up or down through
	/// Mathf.Abs.
	/// </summary>
	void Update() {
		if (curFTState == FightTutorialState.c04_LeftTilt) {
			//左倾持续2秒
			if (FlightAcceleration.currentAcceleration.x < -0.0001f) {
				tiltSustain += Time.deltaTime;
				// Completing enters the next state, so this branch stops matching on the following
				// frame.
				if (tiltSustain > 2f) CompleteState(curFTState);
			} else tiltSustain = 0f;
		}
		else if (curFTState == FightTutorialState.c05_RightTilt) {
			//右倾持续2秒
			if (FlightAcceleration.currentAcceleration.x > 0.0001f) {
				tiltSustain += Time.deltaTime;
				if (tiltSustain > 2f) CompleteState(curFTState);
			} else tiltSustain = 0f;
		}
		else if (curFTState == FightTutorialState.d02_FlyToLeft) {
			//摇杆左移持续3秒
			if (JoyStickEF3.CurrentAcceleration.x < -0.3f) {
				tiltSustain += Time.deltaTime;
				if (tiltSustain > 3f) CompleteState(curFTState);
			} else tiltSustain = 0f;
		}
		else if (curFTState == FightTutorialState.d03_FlyToRight) {
			//摇杆右移持续3秒
			if (JoyStickEF3.CurrentAcceleration.x > 0.3f) {
				tiltSustain += Time.deltaTime;
				if (tiltSustain > 3f) CompleteState(curFTState);
			} else tiltSustain = 0f;
		}
		else if (curFTState == FightTutorialState.d04_FlyUpOrDown) {
			//摇杆上下移持续3秒
			if (Mathf.Abs(JoyStickEF3.CurrentAcceleration.y) > 0.3f) {
				tiltSustain += Time.deltaTime;
				if (tiltSustain > 3f) CompleteState(curFTState);
			} else tiltSustain = 0f;
		}
	}
	
	
	//试图进入某一个状态
	private void EnterState(FightTutorialState _state) {
		if (!allEnterState.Contains(_state)) allEnterState.Add(_state);

		curFTState = _state;
		// CancelInvoke with no name drops every pending Invoke on this behaviour, so a delayed
		// completion, calibrate page, choose-control page or NotNewbieStart scheduled earlier
		// cannot fire into the new state.
		CancelInvoke();
		// Other components learn of each transition through this message, raised before the
		// state's own actions run.
		Messenger<FightTutorialState>.Broadcast("FTEnterState", _state);

		
		switch(_state) {
			#region 新手引导

			case FightTutorialState.a00_Init:
				// a00 shows nothing; it only waits 3 seconds before the welcome dialog.
				CompleteStateDelay(curFTState, 3f);
				break;
			case FightTutorialState.a01_Welcome:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.welcomeFight), null);
				CompleteStateDelay(curFTState, 4f);
				break;
			case FightTutorialState.a02_FollowMe:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.letsTrain), null);
				CompleteStateDelay(curFTState, 4f);
				break;
			case FightTutorialState.a03_IntroPlane:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.introPlane), null);
				CompleteStateDelay(curFTState, 4f);
				break;
			case FightTutorialState.b01_ChooseControl:
				if (isNewbie) DismissBattlefieldGuideDialog();
				// The page is opened through Invoke with zero delay rather than called directly,
				// so a later EnterState's CancelInvoke can still drop it; the dialog above is
				// dismissed only on the newbie path.
				Invoke("PopChooseControlPage", 0);
				break;
			case FightTutorialState.b02_ConfirmChooseControl:
				// b02 has no timer and waits for the ConfirmSelectControl message handled by
				// OnConfirmSelectControl.
				break;

			case FightTutorialState.c01_SelectGravityMode:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.acceSelected), null);
				CompleteStateDelay(curFTState, 3f);
				break;
			case FightTutorialState.c02_Calibrate:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.calibrateStart), null);
				// Calibration has no completion timer of its own: the page opens after 5 seconds,
				// and the step completes only when a Recalibrate message arrives and OnRecalibate
				// schedules it.
				Invoke("PopCalibratePage", 5f);
				break;
			case FightTutorialState.c03_CalibrateComplete:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.calibrateCompleted), null);
				CompleteStateDelay(curFTState, 5f);
				break;
			case FightTutorialState.c04_LeftTilt:
				// Resets the hold timer so input held during the previous step does not count
				// toward this one.
				tiltSustain = 0f;
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.leftTilt), null);
				// c04 and c05 finish only through Update's tilt check, not through a timer.
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.c05_RightTilt:
				// The previous step's HUD page is hidden before the new one is shown, here and in
				// the other sequential input steps.
				DismissHUDTutorialPage();
				tiltSustain = 0f;
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.rightTilt), null);
				BringInHUDTutorialPage();
				break;
			
			case FightTutorialState.d01_SelectControlPadMode:
				// Completes when the dialog calls OnTapContinue or after 3 seconds, whichever
				// comes first; entering d02 then cancels the remaining timer.
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.joystickSelected), OnTapContinue);
				CompleteStateDelay(curFTState, 3f);
				break;
			// d02 to d04 finish through Update's joystick check.
			case FightTutorialState.d02_FlyToLeft:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.joystickLeft), null);
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.d03_FlyToRight:
				DismissHUDTutorialPage();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.joystickRight), null);
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.d04_FlyUpOrDown:
				DismissHUDTutorialPage();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.joystickUpOrDown), null);
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.d05_FlyComplete:
				DismissHUDTutorialPage();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.tiltCompleted), OnTapContinue);
				CompleteStateDelay(curFTState, 3f);
				break;

			case FightTutorialState.e01_IntroRoll:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.rollIntro), null);
				CompleteStateDelay(curFTState, 4.5f);
				break;
			case FightTutorialState.e02_LeftRoll:
				// e02, e03 and e05 finish through OnStartAerobatic with the matching manoeuvre,
				// and entering each one also unlocks it in IsAerobaticOpen.
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.leftRoll), null);
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.e03_RightRoll:
				DismissHUDTutorialPage();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.rightRoll), null);
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.e04_RollComplete:
				DismissHUDTutorialPage();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.horiRollCompleted), null);
				CompleteStateDelay(curFTState, 4f);
				break;
			case FightTutorialState.e05_FlipFlop:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.backflip), null);
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.e06_FlipFlopComplete:
				DismissHUDTutorialPage();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.introWeaponSys), null);
				CompleteStateDelay(curFTState, 4.5f);
				break;
			// e07 and e08 finish through the fire handlers, 4 seconds after the first shot in the
			// step.
			case FightTutorialState.e07_FireMissile:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.fireMissile), null);
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.e08_FireCannon:
				DismissHUDTutorialPage();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.fireCannon), null);
				BringInHUDTutorialPage();
				break;
			case FightTutorialState.e09_FireWeaponComplete:
				DismissHUDTutorialPage();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.startRealCombat), null);
				CompleteStateDelay(curFTState, 4.5f);
				break;
			case FightTutorialState.e10_FindEnemy:
				// Spawns the enemy; this step has no timer and completes through OnAIDestroy,
				// which reacts to any AI destruction.
				CreateNPC();
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.followRadar), null);
				break;
			case FightTutorialState.e11_DestroyEnemyComplete:
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.enemyKilled), null);
				CompleteStateDelay(curFTState, 4.5f);
				break;
			case FightTutorialState.e12_ComeBackToHangar:
				// Terminal newbie step: CompleteState ignores e12, and the dialog's two buttons
				// are wired to OnTapRestart and OnTapReturnHangar.
				BattlefieldGuideDialog.ShowDialog(LocalizeUtils.GetTutorialHint(TutorialHint.returnToHangar), null, OnTapRestart, MonoBehaviourSingleton<LanguageManager>.inst.GetValue("playAgain"), OnTapReturnHangar, MonoBehaviourSingleton<LanguageManager>.inst.GetValue("HANGAR"));
				break;
			#endregion
			
			
			#region 非新手引导自动校准倾斜基准
			// The s states with an empty case advance only when a handler such as OnAIDestroy or
			// OnTapContinue completes the current state, since Update and the fire and aerobatic
			// handlers check only c, d and e states.
			case FightTutorialState.s02_Calibrate:
				Invoke("PopCalibratePage", 2f);
				break;
			case FightTutorialState.s03_DialogCompleteCalibrate:
				// Hides the calibrate page and freezes time; time resumes when s03 completes.
				MonoSingleton<PageController>.inst.ShowCalibratePage(false);
				TimeEx.PauseTime();
				break;
			case FightTutorialState.s04_LeftTilt:
				tiltSustain = 0f;
				break;
			case FightTutorialState.s05_RightTilt:
				tiltSustain = 0f;
				break;
			case FightTutorialState.s06_DialogCompleteTilt:
				CompleteStateDelay(curFTState, 2f);
				break;
			case FightTutorialState.s07_FireMissile:
				break;
			case FightTutorialState.s08_FireCannon:
				break;
			case FightTutorialState.s09_DialogRoll:
				CompleteStateDelay(curFTState, 4f);
				break;
			case FightTutorialState.s10_LeftRoll:
				break;
			case FightTutorialState.s11_RightRoll:
				break;
			case FightTutorialState.s12_DialogCompleteRoll:
				CompleteStateDelay(curFTState, 3f);
				break;
			case FightTutorialState.s13_DialogFindEnemy:
				CreateNPC();
				CompleteStateDelay(curFTState, 3f);
				break;
			case FightTutorialState.s14_DialogDestroyEnemy:
				break;
			case FightTutorialState.s15_DialogCompleteDestroyEnemy:
				CompleteStateDelay(curFTState, 2f);
				break;
			case FightTutorialState.s16_DialogCompleteFight:
				MonoSingleton<BGMController>.inst.FadeOut();
				// Final s step: music fades and time stays paused, because CompleteState ignores
				// s16.
				TimeEx.PauseTime();
				break;
			#endregion
		}
	}
	
	//当前状态已经完成
	private void CompleteState(FightTutorialState _state) {
		// Maps each finished state to its successor and enters it, so every transition passes
		// through EnterState; e12 and s16 are terminal and change nothing.
		switch(_state) {
			#region 新手引导

			case FightTutorialState.a00_Init:
				EnterState(FightTutorialState.a01_Welcome);
				break;
			case FightTutorialState.a01_Welcome:
				EnterState(FightTutorialState.a02_FollowMe);
				break;
			case FightTutorialState.a02_FollowMe:
				EnterState(FightTutorialState.a03_IntroPlane);
				break;
			case FightTutorialState.a03_IntroPlane:
				EnterState(FightTutorialState.b01_ChooseControl);
				break;
			case FightTutorialState.b01_ChooseControl:
				EnterState(FightTutorialState.b02_ConfirmChooseControl);
				break;
			case FightTutorialState.b02_ConfirmChooseControl:
				// Closes the choose-control page, then branches on the stored control mode:
				// control pad leads to the d steps and anything else to the gravity c steps.
				MonoSingleton<PageController>.inst.ShowPausePage(false);
				if (MonoSingleton<LocalUserProfileManager>.inst.IsControlPad)
					EnterState(FightTutorialState.d01_SelectControlPadMode);
				else
					EnterState(FightTutorialState.c01_SelectGravityMode);
				break;
			
			case FightTutorialState.c01_SelectGravityMode:
				EnterState(FightTutorialState.c02_Calibrate);
				break;
			case FightTutorialState.c02_Calibrate:
				EnterState(FightTutorialState.c03_CalibrateComplete);
				break;
			case FightTutorialState.c03_CalibrateComplete:
				EnterState(FightTutorialState.c04_LeftTilt);
				break;
			case FightTutorialState.c04_LeftTilt:
				EnterState(FightTutorialState.c05_RightTilt);
				break;
			case FightTutorialState.c05_RightTilt:
				// c05's HUD page is hidden here because entering e01 does not hide it itself.
				DismissHUDTutorialPage();
				EnterState(FightTutorialState.e01_IntroRoll);
				break;
			
			case FightTutorialState.d01_SelectControlPadMode:
				EnterState(FightTutorialState.d02_FlyToLeft);
				break;
			case FightTutorialState.d02_FlyToLeft:
				EnterState(FightTutorialState.d03_FlyToRight);
				break;
			case FightTutorialState.d03_FlyToRight:
				EnterState(FightTutorialState.d04_FlyUpOrDown);
				break;
			case FightTutorialState.d04_FlyUpOrDown:
				EnterState(FightTutorialState.d05_FlyComplete);
				break;
			case FightTutorialState.d05_FlyComplete:
				EnterState(FightTutorialState.e01_IntroRoll);
				break;
			
			case FightTutorialState.e01_IntroRoll:
				EnterState(FightTutorialState.e02_LeftRoll);
				break;
			case FightTutorialState.e02_LeftRoll:
				// Refills the player plane's energy after each taught manoeuvre (both rolls and
				// the flip) before moving on.
				RenewEnergy();
				EnterState(FightTutorialState.e03_RightRoll);
				break;
			case FightTutorialState.e03_RightRoll:
				RenewEnergy();
				EnterState(FightTutorialState.e04_RollComplete);
				break;
			case FightTutorialState.e04_RollComplete:
				EnterState(FightTutorialState.e05_FlipFlop);
				break;
			case FightTutorialState.e05_FlipFlop:
				RenewEnergy();
				EnterState(FightTutorialState.e06_FlipFlopComplete);
				break;
			case FightTutorialState.e06_FlipFlopComplete:
				EnterState(FightTutorialState.e07_FireMissile);
				break;
			case FightTutorialState.e07_FireMissile:
				EnterState(FightTutorialState.e08_FireCannon);
				break;
			case FightTutorialState.e08_FireCannon:
				EnterState(FightTutorialState.e09_FireWeaponComplete);
				break;
			case FightTutorialState.e09_FireWeaponComplete:
				EnterState(FightTutorialState.e10_FindEnemy);
				break;
			case FightTutorialState.e10_FindEnemy:
				EnterState(FightTutorialState.e11_DestroyEnemyComplete);
				break;
			case FightTutorialState.e11_DestroyEnemyComplete:
				EnterState(FightTutorialState.e12_ComeBackToHangar);
				break;
			case FightTutorialState.e12_ComeBackToHangar:
				break;
			#endregion


			#region 非新手引导自动校准倾斜基准

			case FightTutorialState.s02_Calibrate:
				EnterState(FightTutorialState.s03_DialogCompleteCalibrate);
				break;
			case FightTutorialState.s03_DialogCompleteCalibrate:
				// Undoes the pause set when s03 was entered.
				TimeEx.ResumeTime();
				EnterState(FightTutorialState.s04_LeftTilt);
				break;
			case FightTutorialState.s04_LeftTilt:
				EnterState(FightTutorialState.s05_RightTilt);
				break;
			case FightTutorialState.s05_RightTilt:
				EnterState(FightTutorialState.s06_DialogCompleteTilt);
				break;
			case FightTutorialState.s06_DialogCompleteTilt:
				EnterState(FightTutorialState.s07_FireMissile);
				break;
			case FightTutorialState.s07_FireMissile:
				EnterState(FightTutorialState.s08_FireCannon);
				break;
			case FightTutorialState.s08_FireCannon:
				EnterState(FightTutorialState.s09_DialogRoll);
				break;
			
			case FightTutorialState.s09_DialogRoll:
				EnterState(FightTutorialState.s10_LeftRoll);
				break;
			case FightTutorialState.s10_LeftRoll:
				EnterState(FightTutorialState.s11_RightRoll);
				break;
			case FightTutorialState.s11_RightRoll:
				EnterState(FightTutorialState.s12_DialogCompleteRoll);
				break;
			case FightTutorialState.s12_DialogCompleteRoll:
				EnterState(FightTutorialState.s13_DialogFindEnemy);
				break;

			case FightTutorialState.s13_DialogFindEnemy:
				EnterState(FightTutorialState.s14_DialogDestroyEnemy);
				break;
			case FightTutorialState.s14_DialogDestroyEnemy:
				EnterState(FightTutorialState.s15_DialogCompleteDestroyEnemy);
				break;
			case FightTutorialState.s15_DialogCompleteDestroyEnemy:
				EnterState(FightTutorialState.s16_DialogCompleteFight);
				break;
			case FightTutorialState.s16_DialogCompleteFight:
				break;
			#endregion
		}
	}
	
	//延迟完成一步教学状态
	private void CompleteStateDelay(FightTutorialState _state, float _delay) {
		// Only one delayed completion can be pending, because a new call replaces both the
		// remembered state and the timer. For example, a call at t=0 with 4 seconds followed by
		// another at t=3 fires at t=7, which is why the fire and aerobatic handlers check
		// IsDelayingComplete first.
		delayFTState = _state;
		CancelInvoke("DoDelayCompleteState");
		Invoke("DoDelayCompleteState", _delay);
	}
	
	//查看某个状态是否正在延迟完成
	private bool IsDelayingComplete(FightTutorialState _state) {
		// True only while the pending timer belongs to this exact state; a leftover delayFTState
		// from a timer that already fired does not count, because IsInvoking is then false.
		if (delayFTState == _state && IsInvoking("DoDelayCompleteState")) return true;
		else return false;
	}
	
	//真正做延迟完成一个状态的事
	private void DoDelayCompleteState() {
		// Every caller of CompleteStateDelay passes curFTState and EnterState cancels the timer,
		// so when this runs the remembered state is still the current one.
		CompleteState(delayFTState);
	}
	
	
	/// <summary>
	/// Used by both c02 and s02; the guide dialog is dismissed before the calibrate page appears.
	/// </summary>
	private void PopCalibratePage() {
		DismissBattlefieldGuideDialog();
		MonoSingleton<PageController>.inst.ShowCalibratePage(true);
	}

	/// <summary>
	/// Opens the pause page as a blocking popup at 0.65 alpha and puts its settings panel into
	/// tutorial mode; OnSelectControlMode and OnConfirmSelectControl then advance b01 and b02.
	/// </summary>
	private void PopChooseControlPage() {
		PausePanel ppanel = MonoSingleton<PageController>.inst.ShowPopPage("PausePage",
			PageData.Hash("cicrle", false, "block", true, "alpha", 0.65f)).GetComponent<PausePanel>();
		ppanel.Context.InitSettingPanelInTutorial();
	}

	private void DismissBattlefieldGuideDialog() {
		BattlefieldGuideDialog.DismissDialog();
	}

	/// <summary>
	/// Shows the HUD tutorial page as a fully transparent blocking popup with activeCollider off;
	/// DismissHUDTutorialPage hides it by the same name.
	/// </summary>
	private void BringInHUDTutorialPage() {
		MonoSingleton<PageController>.inst.ShowPopPage("HUDTutorialPage",
			PageData.Hash("cicrle", false, "block", true, "alpha", 0f, "activeCollider", false));
	}
	private void DismissHUDTutorialPage() {
		MonoSingleton<PageController>.inst.HidePage("HUDTutorialPage", null);
	}

	private void RenewEnergy() {
		// Does nothing when there is no player plane or it has no PlayerPlaneAction, for example
		// while a replacement plane is still pending after a crash.
		if (MonoSingleton<GameInfo>.inst.Player != null) {
			PlayerPlaneAction pinfo = MonoSingleton<GameInfo>.inst.Player.GetComponent<PlayerPlaneAction>();
			if (pinfo != null) pinfo.RenewEnergy();
		}
	}




	#region HANDLE MESSAGES
	
	/// <summary>
	/// Must stay in step with RemoveListener, which OnDestroy calls with the same names and
	/// delegates.
	/// </summary>
	private void AddListener() {
		Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
		Messenger.AddListener("AIDestroy", OnAIDestroy);

		Messenger<string>.AddListener("PlayerFireCannon", OnPlayerFireCannon);
		Messenger<string>.AddListener("PlayerFireMissile", OnPlayerFireMissile);
		
		Messenger<AerobaticType>.AddListener("StartAerobatic", OnStartAerobatic);
		Messenger.AddListener("Recalibrate", OnRecalibate);
		Messenger.AddListener("SelectControlMode", OnSelectControlMode);
		Messenger.AddListener("ConfirmSelectControl", OnConfirmSelectControl);
		Messenger.AddListener("Surrender", OnSurrender);
	}
	
	private void RemoveListener() {
		Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
		Messenger.RemoveListener("AIDestroy", OnAIDestroy);

		Messenger<string>.RemoveListener("PlayerFireCannon", OnPlayerFireCannon);
		Messenger<string>.RemoveListener("PlayerFireMissile", OnPlayerFireMissile);

		Messenger<AerobaticType>.RemoveListener("StartAerobatic", OnStartAerobatic);
		Messenger.RemoveListener("Recalibrate", OnRecalibate);
		Messenger.RemoveListener("SelectControlMode", OnSelectControlMode);
		Messenger.RemoveListener("ConfirmSelectControl", OnConfirmSelectControl);
		Messenger.RemoveListener("Surrender", OnSurrender);
	}
	
	
	//****************************************
	//处理看完了一段引导文案
	//****************************************
	void OnTapContinue() {
		// Completes whatever state is current at the moment of the call, with no delay.
		CompleteState(curFTState);
	}
	
	//重玩一次教学关
	void OnTapRestart() {
		TimeEx.ResumeTime();
		// Clearing the visit list relocks every manoeuvre in IsAerobaticOpen until the roll steps
		// are reached again; the replay starts at control selection and skips the a steps.
		allEnterState.Clear();
		MonoSingleton<BGMController>.inst.PlayInGameMusic();
		EnterState(FightTutorialState.b01_ChooseControl);
	}
	
	void OnTapReturnHangar() {
		// Resumes time, ends the tutorial session in TutorialMgr, clears the game mode and loads
		// Level2_3D.
		TimeEx.ResumeTime();
		TutorialMgr.Inst.StopWork();
		MonoSingleton<BeforeGameInfo>.inst.GameMode = GameModes.NULL;
		Utils.LoadLevel("Level2_3D");
	}
	
	void EmptyHandle() {
	}
	
	
	//敌方飞机销毁
	void OnAIDestroy() {
		//敌人的销毁被当做是完成了当前步骤，接着玩吧
		CompleteStateDelay(curFTState, 1f);
	}
	
	//玩家飞机销毁
	void OnPlayerDestroy() {
		//玩家飞机销毁，延迟一秒后自己创建新飞机
		StartCoroutine("CreatePlayerPlaneDelay");
	}
	
	/// <summary>
	/// Waits one second, then spawns a fresh plane at the tutorial birth point; the current state
	/// is left unchanged.
	/// </summary>
	IEnumerator CreatePlayerPlaneDelay() {
		yield return Yielders.GetWaitForSeconds(1f);
		CreatePlayerPlane(); 
	}
	
	//玩家发射炮弹
	void OnPlayerFireCannon(string cannonName) {
		if (curFTState == FightTutorialState.e08_FireCannon) {
			// The IsDelayingComplete check keeps repeated shots from restarting the 4-second
			// timer.
			if (!IsDelayingComplete(curFTState))
				CompleteStateDelay(curFTState, 4f);
		}
	}
	
	//玩家发射导弹
	void OnPlayerFireMissile(string missileName) {
		// Only the e07 step reacts; further missiles while the timer runs are ignored.
		if (curFTState == FightTutorialState.e07_FireMissile) {
			if (!IsDelayingComplete(curFTState))
				CompleteStateDelay(curFTState, 4f);
		}
	}
	
	//飞机执行了机动动作
	void OnStartAerobatic(AerobaticType aerobaticType) {
		// Only the manoeuvre that matches the current step counts; for example, a RollRight during
		// e02 is ignored.
		if (curFTState == FightTutorialState.e02_LeftRoll) {
			if (aerobaticType == AerobaticType.RollLeft && !IsDelayingComplete(curFTState))
				CompleteStateDelay(curFTState, 4f);
		}
		else if (curFTState == FightTutorialState.e03_RightRoll) {
			if (aerobaticType == AerobaticType.RollRight && !IsDelayingComplete(curFTState))
				CompleteStateDelay(curFTState, 4f);
		}
		else if (curFTState == FightTutorialState.e05_FlipFlop) {
			if (aerobaticType == AerobaticType.FlipFlop && !IsDelayingComplete(curFTState))
				CompleteStateDelay(curFTState, 4f);
		}
	}
	
	//重新校正倾斜基准角度
	void OnRecalibate() {
		// A recalibration outside c02 is ignored; during c02 it completes the step 1 second later.
		if (curFTState == FightTutorialState.c02_Calibrate) {
			CompleteStateDelay(curFTState, 1f);
		}
	}
	
	//选择了操作模式
	void OnSelectControlMode() {
		// Completes immediately and moves to b02.
		if (curFTState == FightTutorialState.b01_ChooseControl) {
			CompleteState(curFTState);
		}
	}
	
	//确认了选择操作模式
	void OnConfirmSelectControl() {
		if (curFTState == FightTutorialState.b02_ConfirmChooseControl) {
			CompleteState(curFTState);
		}
	}
	
	//投降啦
	void OnSurrender() {
		// Surrendering ends the tutorial the same way as the hangar button.
		OnTapReturnHangar();
	}

	#endregion
	
	
	
	//新建玩家飞机
	private void MissionStart() {
		//建立我方飞机
		CreatePlayerPlane();
		
		//如果是新手，则开启新手引导
		if (!TutorialMgr.Inst.IsComplete(TutorialStage.LearnFight)) {
			// The stage is marked complete and reported as soon as a newbie run begins, so a later
			// run of this scene takes the non-newbie path even if this one is abandoned.
			isNewbie = true;
			TutorialMgr.Inst.CompleteStage(TutorialStage.LearnFight);
		}
		//开始计时
		FightTimeMgr.Inst.Timing();
		
		//飞行教学的开场白
		if (isNewbie) {
			EnterState(FightTutorialState.a00_Init);
		} else {
			// Non-newbies skip the a steps and reach b01 after 3 seconds, unless an EnterState
			// cancels the Invoke first.
			Invoke("NotNewbieStart", 3);
		}
	}
	
	private void NotNewbieStart() {
		EnterState(FightTutorialState.b01_ChooseControl);
	}
	
	//创建玩家飞机
	private void CreatePlayerPlane() {
		// The plane id comes from TutorialMgr, and the birth position and rotation come from the
		// tutorial birth points for the terrain set in BeforeGameInfo.
		string plane = TutorialMgr.Inst.GetTutorialPlane();
		Vector3 birthPos = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerPoint(GameModes.TUTORIAL, MonoSingleton<BeforeGameInfo>.inst.TerrainName);
		Quaternion birthRot = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerRotation(GameModes.TUTORIAL, MonoSingleton<BeforeGameInfo>.inst.TerrainName);
		PlayerInfo info = new PlayerInfo(plane, birthPos, birthRot);
		GameObjectCreator.CreatePlayerPlane(ref info, true);
	}
	
	//建立NPC
	private void CreateNPC() {
		UnitPos npcInfo = new UnitPos();
		npcInfo.specificType = SpecificType.Planes;
		npcInfo.grade = TutorialMgr.Inst.GetNPCLevel();
		npcInfo.camp = Camps.Red;
		npcInfo.position = DataMgrSingleton<BirthPointMgr>.Inst.GetAIPoint(GameModes.TUTORIAL, 1);
		// The NPC is placed at tutorial AI point 1 and turned to face the player's current
		// position.
		npcInfo.rotation = Quaternion.LookRotation(MonoSingleton<GameInfo>.inst.PlayerPosition - npcInfo.position);
		
		GameObjectCreator.CreateUnit(npcInfo);
	}
	
	//判断机动动作是否已经开放（新手引导过程中）
	public bool IsAerobaticOpen(AerobaticType aerobaticType) {
		// Returns whether the step teaching this manoeuvre has been entered since the scene start
		// or the last restart: RollLeft at e02, RollRight at e03, FlipFlop at e05, Climbout at
		// e06; any other type returns false.
		bool blRet = false;
		if (aerobaticType == AerobaticType.RollLeft) {
			blRet = allEnterState.Contains(FightTutorialState.e02_LeftRoll);
		}
		else if (aerobaticType == AerobaticType.RollRight) {
			blRet = allEnterState.Contains(FightTutorialState.e03_RightRoll);
		}
		else if (aerobaticType == AerobaticType.FlipFlop) {
			blRet = allEnterState.Contains(FightTutorialState.e05_FlipFlop);
		}
		else if (aerobaticType == AerobaticType.Climbout) {
			blRet = allEnterState.Contains(FightTutorialState.e06_FlipFlopComplete);
		}
		return blRet;
	}
}
