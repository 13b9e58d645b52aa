/*
 * Drives the battle HUD by writing to a HUDPageContext that Awake creates and binds to the
 * NguiRootContext, so Awake must run before any status or time method. Score messages arrive
 * through "RefreshFightScore" and become text in status slot 0. Slot 2 becomes visible only after
 * an Init call with an index other than 0 sets DisplayFightStatus2. Button handlers forward
 * straight to FightOperateController or PageController.
 */
using UnityEngine;

// 战斗 HUD: 战局状态(图标与计数)、战斗时间, 摇杆, 操作按键; 显示经 HUDPageContext 绑定
public class HUDPageLogic : MonoSingleton<HUDPageLogic>
{
	public JoyStickEF3 joystickControl;
	private HUDPageContext context;
	private bool hideWarningTime;

	private void Awake()
	{
		context = new HUDPageContext();
		context.gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		context.IsPvpMode = MonoSingleton<BeforeGameInfo>.inst.PvpMode;
		GetComponent<NguiRootContext>().SetContext(context);
		Messenger<int, int>.AddListener("RefreshFightScore", OnRefreshFightScore);
	}

	private void OnDestroy()
	{
		Messenger<int, int>.RemoveListener("RefreshFightScore", OnRefreshFightScore);
	}

	private void OnRefreshFightScore(int score, int opponentScore)
	{
		// For example, scores 3 and 1 become "3:1" in status slot 0.
		UpdateFightStatus(score + ":" + opponentScore);
	}

	public void InitFightStatus(string icon, string status)
	{
		InitFightStatus(0, icon, status);
	}

	public void InitFightStatus(string icon1, string status1, string icon2, string status2)
	{
		InitFightStatus(0, icon1, status1);
		InitFightStatus(1, icon2, status2);
	}

	/// <summary>
	/// Any statusIdx other than 0, such as 1 or 5, goes to slot 2. The visibility flag and the icon
	/// are set before the text is written.
	/// </summary>
	public void InitFightStatus(int statusIdx, string icon, string status)
	{
		context.ShowFightStatus = true;
		if (statusIdx == 0)
		{
			context.FightStatusIcon1 = icon;
		}
		else
		{
			context.FightStatusIcon2 = icon;
			context.DisplayFightStatus2 = true;
		}
		UpdateFightStatus(statusIdx, status);
	}

	public void UpdateFightStatus(string status)
	{
		UpdateFightStatus(0, status);
	}

	public void UpdateFightStatus(string status1, string status2)
	{
		UpdateFightStatus(0, status1);
		UpdateFightStatus(1, status2);
	}

	public void UpdateFightStatus(int statusIdx, string status)
	{
		if (statusIdx == 0)
		{
			context.FightStatus1 = status;
		}
		else
		{
			context.FightStatus2 = status;
		}
	}

	// 剩余时间; 最后 10 秒显示警示底, 每秒通知 NearTheTime
	public void UpdateTime(float seconds)
	{
		context.LabelTopMiddle = TimeFormatter.ConvertToTimeIgnoreHours(seconds);
		// Once HideWaringTime sets hideWarningTime, the warning stays off until ResetTimeState
		// clears it. For example, 10 seconds shows the warning and broadcasts NearTheTime, while
		// 10.5 does not.
		context.ShowLabelTopMiddleBg = !hideWarningTime && seconds <= 10f;
		if (context.ShowLabelTopMiddleBg)
		{
			Messenger<float>.Broadcast("NearTheTime", seconds);
		}
	}

	/// <summary>
	/// The flag is cleared before the call to UpdateTime, so that call can show the warning again.
	/// The int is widened to float.
	/// </summary>
	public void ResetTimeState(int seconds)
	{
		hideWarningTime = false;
		UpdateTime(seconds);
	}

	public void EnterPvpOverTime()
	{
		context.PvpOverTimeHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVPOverTime");
	}

	public void HideWaringTime()
	{
		hideWarningTime = true;
		// The background is cleared here at once, because UpdateTime only recomputes it on its
		// next call.
		context.ShowLabelTopMiddleBg = false;
	}

	public void BringIn()
	{
		Messenger.Broadcast("HUDPartZoomIn");
	}

	public void BringOut()
	{
		Messenger.Broadcast("HUDPartZoomOut");
	}

	// 操作按键 (NGUI 的按下/松开与点击): 机炮与加减速按住生效, 导弹, 机动, 暂停
	public void OnPressCannon()
	{
		FightOperateController.Inst.ShootingCannon();
	}

	public void OnReleaseCannon()
	{
		FightOperateController.Inst.CancelShootingCannon();
	}

	public void OnTapMissile()
	{
		FightOperateController.Inst.LaunchMissile();
	}

	public void OnPressSpeedUp()
	{
		FightOperateController.Inst.SpeedingUp();
	}

	public void OnReleaseSpeedUp()
	{
		FightOperateController.Inst.CanncelSpeedingUp();
	}

	public void OnPressSpeedDown()
	{
		FightOperateController.Inst.SpeedingDown();
	}

	public void OnReleaseSpeedDown()
	{
		FightOperateController.Inst.CancelSpeedingDown();
	}

	public void OnTapDfm()
	{
		FightOperateController.Inst.Dfm();
	}

	public void OnTapPause()
	{
		MonoSingleton<PageController>.inst.ShowPausePage(true);
	}

	public override void Release()
	{
	}
}
