/*
 * Binds one task slot's state to the UI through EZData properties. Refresh reads the slot's record
 * and config and fills in either a countdown or the task details, and it runs on enable and on
 * each "UserProfileUpdate" message. While the task is in the Timing state, a one-second repeating
 * DoTiming updates the countdown and requests a refresh when it reaches zero. The tap handlers
 * either claim a finished task's reward with two floating prompts or confirm a replacement while
 * the task counts down.
 */
using EZData;
using UnityEngine;
using System.Collections.Generic;

public class UICommonTask : MonoBehaviourContext
{
	/// <summary>
	/// Selects the record in ProfileMgr.CommonTaskProfile and the icon in GetTaskIcon. It must be
	/// set before the object is enabled, since OnEnable refreshes with it.
	/// </summary>
	public string slotKey;
	private CommonTaskRecordDetail record;
	private static Dictionary<string, int> bvs;

	/// <summary>
	/// Each Property pair below exposes a value to EZData bindings, and setting the plain property
	/// writes through to its Property object.
	/// </summary>
	private readonly Property<bool> _privateIsCountDownProperty = new Property<bool>();
	public EZData.Property<bool> IsCountDownProperty
	{
		get { return _privateIsCountDownProperty; }
	}

	public bool IsCountDown
	{
		get { return IsCountDownProperty.GetValue(); }
		set { IsCountDownProperty.SetValue(value); }
	}
	private readonly Property<string> _privateTimingStrProperty = new Property<string>();
	public EZData.Property<string> TimingStrProperty
	{
		get { return _privateTimingStrProperty; }
	}

	public string TimingStr
	{
		get { return TimingStrProperty.GetValue(); }
		set { TimingStrProperty.SetValue(value); }
	}
	private readonly Property<bool> _privateCanReceiveProperty = new Property<bool>();
	public EZData.Property<bool> CanReceiveProperty
	{
		get { return _privateCanReceiveProperty; }
	}

	public bool CanReceive
	{
		get { return CanReceiveProperty.GetValue(); }
		set { CanReceiveProperty.SetValue(value); }
	}
	private readonly Property<string> _privateRewardIconProperty = new Property<string>();
	public EZData.Property<string> RewardIconProperty
	{
		get { return _privateRewardIconProperty; }
	}

	public string RewardIcon
	{
		get { return RewardIconProperty.GetValue(); }
		set { RewardIconProperty.SetValue(value); }
	}
	private readonly Property<int> _privateRewardAmountProperty = new Property<int>();
	public EZData.Property<int> RewardAmountProperty
	{
		get { return _privateRewardAmountProperty; }
	}

	public int RewardAmount
	{
		get { return RewardAmountProperty.GetValue(); }
		set { RewardAmountProperty.SetValue(value); }
	}
	private readonly Property<int> _privateScoreProperty = new Property<int>();
	public EZData.Property<int> ScoreProperty
	{
		get { return _privateScoreProperty; }
	}

	public int Score
	{
		get { return ScoreProperty.GetValue(); }
		set { ScoreProperty.SetValue(value); }
	}
	private readonly Property<string> _privateDescProperty = new Property<string>();
	public EZData.Property<string> DescProperty
	{
		get { return _privateDescProperty; }
	}

	public string Desc
	{
		get { return DescProperty.GetValue(); }
		set { DescProperty.SetValue(value); }
	}
	private readonly Property<string> _privateStatusProperty = new Property<string>();
	public EZData.Property<string> StatusProperty
	{
		get { return _privateStatusProperty; }
	}

	public string Status
	{
		get { return StatusProperty.GetValue(); }
		set { StatusProperty.SetValue(value); }
	}
	private readonly Property<float> _privateProgressProperty = new Property<float>();
	public EZData.Property<float> ProgressProperty
	{
		get { return _privateProgressProperty; }
	}

	public float Progress
	{
		get { return ProgressProperty.GetValue(); }
		set { ProgressProperty.SetValue(value); }
	}
	private readonly Property<string> _privateTaskNameProperty = new Property<string>();
	public EZData.Property<string> TaskNameProperty
	{
		get { return _privateTaskNameProperty; }
	}

	public string TaskName
	{
		get { return TaskNameProperty.GetValue(); }
		set { TaskNameProperty.SetValue(value); }
	}
	private readonly Property<string> _privateTaskIconProperty = new Property<string>();
	public EZData.Property<string> TaskIconProperty
	{
		get { return _privateTaskIconProperty; }
	}

	public string TaskIcon
	{
		get { return TaskIconProperty.GetValue(); }
		set { TaskIconProperty.SetValue(value); }
	}
	/// <summary>
	/// Local positions where OnTapReceive places its prompts: Pos_L for the task's first reward and
	/// Pos_R for the score.
	/// </summary>
	private readonly Property<Vector3> _privatePos_LProperty = new Property<Vector3>();
	public EZData.Property<Vector3> Pos_LProperty
	{
		get { return _privatePos_LProperty; }
	}

	public Vector3 Pos_L
	{
		get { return Pos_LProperty.GetValue(); }
		set { Pos_LProperty.SetValue(value); }
	}
	private readonly Property<Vector3> _privatePos_RProperty = new Property<Vector3>();
	public EZData.Property<Vector3> Pos_RProperty
	{
		get { return _privatePos_RProperty; }
	}

	public Vector3 Pos_R
	{
		get { return Pos_RProperty.GetValue(); }
		set { Pos_RProperty.SetValue(value); }
	}
	private readonly Property<string> _privateReplaceBtnSpriteProperty = new Property<string>();
	public EZData.Property<string> ReplaceBtnSpriteProperty
	{
		get { return _privateReplaceBtnSpriteProperty; }
	}

	public string ReplaceBtnSprite
	{
		get { return ReplaceBtnSpriteProperty.GetValue(); }
		set { ReplaceBtnSpriteProperty.SetValue(value); }
	}
    void OnEnable()
    {
        // Refreshing before subscribing fills the view at once, and the listener then keeps it
        // current while enabled.
        Refresh(slotKey);
        Messenger.AddListener("UserProfileUpdate", OnUserProfileUpdate);
    }

	void OnDisable()
	{
		// Stops the countdown timer so a disabled row does not keep ticking.
		CancelInvoke("DoTiming");
		Messenger.RemoveListener("UserProfileUpdate", OnUserProfileUpdate);
	}

	void Refresh(string slotKey)
	{
		this.slotKey = slotKey;
		var commonTaskProfile = ProfileMgr.CommonTaskProfile;
		record = commonTaskProfile.GetCommonTaskRecordDetail(slotKey);
		var commonTaskCfgData = CfgDataCollection.GetCommonTaskCfgData(true);
		var taskState = record.GetCommonTaskState();
		var cfg = commonTaskCfgData.GetCommonTaskCfgDetail(record.taskId);
		// Remembered so that a switch between countdown and details can be detected below.
		var wasCountDown = IsCountDown;
		if (taskState == CommonTaskState.Timing)
		{
			IsCountDown = true;
			TimingStr = TimeFormatter.FormatTime(record.GetTimeToNext(), TimeFormatter.TimeUnitType.t1);
			// Cancelling first keeps repeated refreshes from stacking several one-second timers.
			CancelInvoke("DoTiming");
			InvokeRepeating("DoTiming", 1f, 1f);
		}
		else
		{
			// Only WaitReceive enables receiving. The Timing branch above leaves these detail
			// fields at their previous values.
			CanReceive = (taskState == CommonTaskState.WaitReceive);
			IsCountDown = false;
			Desc = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(cfg.desc, cfg.tgtNum);
			Progress = record.Progress;
			// Clamped so the text stays within 0..target, e.g. current 7 with target 5 shows "5/5"
			// and current -1 shows "0/5".
			var at = Mathf.Clamp(record.current, 0, record.target);
			Status = at + "/" + record.target;
			Score = cfg.score;
            RewardAmount = record.GetFirstRewardAmount();
            RewardIcon = UIDataUtils.GetCostSmallSprite(record.GetFirstRewardType());
			TaskIcon = GetTaskIcon();
		}
		// Config names are looked up with a "DTN_" prefix in both branches.
		TaskName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DTN_" + cfg.name);
		// Only when the mode switches is the collection page messaged to reposition its table and
		// NGUI told that the parent changed.
		if (wasCountDown != IsCountDown)
		{
			Messenger.Broadcast("TaskCollectionUIRefresh");
			NGUITools.MarkParentAsChanged(gameObject);
		}
		ReplaceBtnSprite = commonTaskProfile.CanReplaceToday() ? "Button_Change_Blue" : "Button_Change_Gray";
	}

	string GetTaskIcon()
	{
		string ret = "Icon_GeneralFight";
		// Unknown slot keys fall back to the same icon as "s1".
		switch (slotKey)
		{
			case "s1":
				ret = "Icon_GeneralFight";
				break;
			case "s2":
				ret = "Icon_PSI";
				break;
			case "s3":
				ret = "Icon_Collect";
				break;
		}
		return ret;
	}

	void DoTiming()
	{
		// Once the state leaves Timing, the tick does nothing. The repeating invoke keeps running
		// until OnDisable cancels it or a later Timing refresh restarts it.
		if (record.GetCommonTaskState() == CommonTaskState.Timing)
		{
			IsCountDown = true;
			var str = record.GetTimeToNext();
			TimingStr = TimeFormatter.FormatTime(str, TimeFormatter.TimeUnitType.t1);
			// At or past zero the slot asks for a new task. Ticks are skipped while
			// record.requesting is set, so they do not each send a request.
			if (str <= 0 && !record.requesting)
			{
				ProfileMgr.CommonTaskProfile.RequestRefreshCommonTask(slotKey);
			}
		}
	}

	public void OnTapReceive()
	{
		if (record.GetCommonTaskState() == CommonTaskState.WaitReceive)
		{
			if (UIScoreChest.HasScoreChestNeedReceive())
			{
				//先领取宝箱
				return;
			}
			var commonTaskProfile = ProfileMgr.CommonTaskProfile;

            // The prompts are built from the record before ReceiveCommonTaskReward runs, so they
            // show the reward being claimed.
            PageData promptPop1 = new PageData();
            promptPop1["resIcon"] = UIDataUtils.GetCostSmallSprite(record.GetFirstRewardType());
            promptPop1["resAmount"] = record.GetFirstRewardAmount();
            promptPop1["position"] = Pos_L;
            MonoSingleton<PageController>.inst.ShowPopPage("PromptResIconPage", promptPop1);

            PageData promptPop2 = new PageData();
            promptPop2["resIcon"] = UIDataUtils.GetCostSmallSprite("TaskScore");
            // The score prompt shows the task's configured score with the "TaskScore" cost sprite.
            promptPop2["resAmount"] = CfgDataCollection.GetCommonTaskCfgData(true).GetCommonTaskCfgDetail(record.taskId).score;
            promptPop2["position"] = Pos_R;
            MonoSingleton<PageController>.inst.ShowPopPage("PromptResIconPage", promptPop2);

            commonTaskProfile.ReceiveCommonTaskReward(slotKey);
		}
	}

	public void OnTapReplace()
	{
		// Replacement is only offered while the task is counting down.
		if (record.GetCommonTaskState() != CommonTaskState.Timing)
		{
			return;
		}
		var commonTaskProfile = ProfileMgr.CommonTaskProfile;
		if (commonTaskProfile.CanReplaceToday())
		{
	        var data = new PageData();
	        var cfg = CfgDataCollection.GetCommonTaskCfgData(true).GetCommonTaskCfgDetail(record.taskId);
	        data["title"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ChangeTaskTitle");
	        data["message"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ChangeTaskDesc", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DTN_" + cfg.name));
			data["subMessage"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ChangeTaskTip");
	        data["leftBtnTxt"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Cancel");
	        data["leftBtnEvtHandle"] = null;
	        data["rightBtnTxt"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Ok");
	        // The lambda reads slotKey when the button is pressed, not when the dialog opens.
	        data["rightBtnEvtHandle"] = DataUtil.WrapLambdaAction(() =>
				{
					commonTaskProfile.ManualReplaceCommonTask(slotKey);
				});
	        data["layout"] = ConfirmDialogPage.Layout.Layout2;

			MonoSingleton<PageController>.inst.ShowPopPage("ConfirmPage", data);
	    }
	    else
		{
			var msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ChangeTaskLimit");
			// With no replacements left today, only a message is shown.
			MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", msg, "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false));
		}
	}

	void OnUserProfileUpdate()
	{
		// Re-reads the record for the same slot after profile data changes.
		Refresh(slotKey);
	}
}
