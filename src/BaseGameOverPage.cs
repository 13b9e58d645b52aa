/*
 * Builds and plays the end-of-fight reward screen. RefreshGrid copies fight results into a
 * BaseRewardModel, appends one BaseRewardModelItem per nonzero reward (common rewards, then coins
 * and resources, then PvP kills), waits for the end of the frame, repositions the grid and starts
 * PlayRewardAnim. When the page animation ends, the blueprint chest animation plays if the model
 * has a chest, and onRewardAnimFinish fires afterwards. The rewardModel field is set only in
 * RefreshGrid, so DisplayKillsIfNeeded and the chest step must run after it. BlueprintChestAnim
 * plays a tween, swaps the closed chest for the open one, updates the model's hint and calls back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;
using Utils = CYBEVIO.Utils;
using XLua;

[Hotfix]
public class BaseGameOverPage : BasePage {
	/// <summary>
	/// Layout container for the reward items; repositioned once at the end of RefreshGrid.
	/// </summary>
	public UIGrid grid;
	public RewardPageAnim pageAnim;
	public BlueprintChestAnim bpChestAnim;
	/// <summary>
	/// Invoked once the page animation and any chest animation have both finished.
	/// </summary>
	public System.Action onRewardAnimFinish;
	/// <summary>
	/// Set by RefreshGrid and read later by DisplayKillsIfNeeded and DoBlueprintChestAnim, which
	/// both need it to be non-null.
	/// </summary>
	BaseRewardModel rewardModel;
	/// <summary>
	/// Set at the start of BackToHangar and cleared only when its wait times out; on the success
	/// path it stays true.
	/// </summary>
	protected bool isInBackingCoroutine = false;

	/// <summary>
	/// Any nonzero value counts as a reward, negative values included. Experience and VsPoint are
	/// checked first, then every entry of the resource dictionary; with all of them zero the result
	/// is false.
	/// </summary>
	protected bool HasAnyReward() {
		var fsDataMgr = FightStatusDataMgr.inst;
		var rewardMetrics = new int[] { fsDataMgr.RewardExp, fsDataMgr.VsPoint };
		foreach(var rewardMetric in rewardMetrics) {
			if(rewardMetric != 0) {
				return true;
			}
		}
		var res = fsDataMgr.GetAllRewardRes();
		foreach(var pair in res) {
			if(pair.Value != 0) {
				return true;
			}
		}
		return false;
	}

	protected IEnumerator RefreshGrid(BaseRewardModel rewardModel) {
		StartCoroutine(MiscUIHelper.RefreshTopCoinGrid());
		this.rewardModel = rewardModel;
		// The total fight time is truncated to whole units by the int cast.
		rewardModel.GameTime = (int)FightTimeMgr.Inst.TotalFightTime;
		var fsDataMgr = FightStatusDataMgr.inst;
		var gameMode = BeforeGameInfo.inst.GameMode;
		rewardModel.RewardExp = fsDataMgr.RewardExpIgnoreInbox;
		rewardModel.RewardVsPoint = fsDataMgr.VsPoint;
		rewardModel.HasAnyReward = HasAnyReward();
		rewardModel.RewardHint = LanguageManager.inst.GetValue("VictoryBonus");
		if(rewardModel.HasAnyReward) {
			rewardModel.RewardNothing = string.Empty;
		} else {
			rewardModel.RewardNothing = LanguageManager.inst.GetValue("GetNoVictoryBonus");
		}
		// Index i here must match index i in keysOfCommonModeRewardIcon, because the loop below
		// pairs the two arrays by position.
		var commonRewards = new EZData.Property<int>[] 
		{ rewardModel.RewardVsPointProperty, rewardModel.RewardExpProperty };
		var planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(
            Singleton<PlaneRecordMgr>.inst.CurrentPlane);
		// The key depends on the current plane's category, so a category "A" gives
		// "RewardVsPointA". Each key built this way must exist in rewardShowList, or the
		// dictionary indexer throws.
		string vsPointKey = "RewardVsPoint" + planeCategory;
		var keysOfCommonModeRewardIcon = new string[] { vsPointKey, "RewardExp" };
		var brsCfg = fsDataMgr.BrsCfgItem;
		// Numbers scaled by the config are drawn in this color; unscaled numbers stay white.
		var relativeRewardColor = UIDataUtils.ConvertColor(255f, 230f, 153f, 255f);
		// Zero entries are skipped, so the result contains only rewards that were actually earned.
		for(var i=0; i < commonRewards.Length; ++i) {
			var num = commonRewards[i].GetValue();
			if(num != 0) {
				var item = new BaseRewardModelItem();
				string key = keysOfCommonModeRewardIcon[i];
				item.IconName = rewardModel.rewardShowList[key].itemIcon;
				float scale = rewardModel.rewardShowList[key].itemIconScale;
				item.IconScale = new Vector3(scale, scale, scale);
				// Only the experience row is scaled, and only when a config exists and marks it as
				// relative to experience.
				if(brsCfg != null
				   && key == "RewardExp"
				   && brsCfg.IsRelativeToExp()) {
					// FloorToInt truncates toward the lower integer: 10 experience with a scale of
					// 0.25 gives 2.5, shown as 2.
					item.RewardNum = Mathf.FloorToInt(num * brsCfg.scale);
					item.RewardNumColor = relativeRewardColor;
				} else {
					item.RewardNum = num;
					item.RewardNumColor = Color.white;
				}
				rewardModel.Table3.Add(item);
			}
		}
		// The array order sets the display order. Types missing from the reward dictionary are
		// skipped, and each type's ToString() must be a key in rewardShowList.
		var coinTypesOfRewardIcon = new CostType[]{
			CostType.diamond, 
			CostType.gold, CostType.T1,
			CostType.A1, CostType.A2, CostType.A3,
			CostType.B1, CostType.B2, CostType.B3,
			CostType.C1, CostType.C2, CostType.C3,
			CostType.D1, CostType.D2, CostType.D3,
			CostType.P1, CostType.P2, CostType.P3, CostType.P4,
			CostType.P5, CostType.P6
		};
		var advancedCoins = fsDataMgr.GetAllRewardRes();
		var coinList = coinTypesOfRewardIcon;
		for(var i=0; i < coinList.Length; ++i) {
			var coinType = coinList[i];
			var coinNum = 0;
			if(!advancedCoins.TryGetValue(coinType, out coinNum)) {
				continue;
			}
			// Diamonds appear only in Dare mode, reduced by the level-up diamond reward when a
			// level-up happened. For example, 50 diamonds with UpgradeRwdDmd of 30 shows 20. In
			// every other mode the count is zeroed, so no diamond row is ever added.
			if(coinType == CostType.diamond) {
				if(gameMode == GameModes.Dare) {
					if(fsDataMgr.IsLevelUp) {
						coinNum -= DataMgrSingleton<UtilArgs>.Inst.UpgradeRwdDmd;
					}
				} else {
					coinNum = 0;
				}
			}
			// Skips zero counts and any diamond count pushed to zero or below by the subtraction
			// above.
			if(coinNum > 0) {
				var item = new BaseRewardModelItem();
				var key = coinType.ToString();
				item.IconName = rewardModel.rewardShowList[key].itemIcon;
				float scale = rewardModel.rewardShowList[key].itemIconScale;
				item.IconScale = new Vector3(scale, scale, scale);
				if(brsCfg != null
				   && brsCfg.IsRelativeReward(coinType)) {
					item.RewardNum = Mathf.FloorToInt(coinNum * brsCfg.scale);
					item.RewardNumColor = relativeRewardColor;
				} else {
					item.RewardNum = coinNum;
					item.RewardNumColor = Color.white;
				}
				rewardModel.Table3.Add(item);
			}
		}
		// Runs after the coin loop, so any kills item comes last in Table3.
		DisplayKillsIfNeeded();
		if(fsDataMgr.Blueprint.Count > 0) {
			rewardModel.HasBpChest = true;
			rewardModel.BpChestHint = LanguageManager.inst.GetValue("GetBpChest");
		} else {
			rewardModel.HasBpChest = false;
			rewardModel.BpChestHint = LanguageManager.inst.GetValue("GetNoBpChest");
		}
		if(bpChestAnim != null) {
			bpChestAnim.SetPageModel(this.rewardModel);
		}
		// The grid is repositioned only after the end of the frame, following the items added
		// above.
		yield return Yielders.EndOfFrame;
		grid.Reposition();
		PlayRewardAnim();
	}

	/// <summary>
	/// Adds a kills row only in single-player PvP, with kills above zero, an eligible player, the
	/// bonus open and today's count below the daily limit. Each call also adds the kills to the
	/// daily record, so calling it twice counts them twice.
	/// </summary>
	void DisplayKillsIfNeeded() {
		var fsMgr = FightStatusDataMgr.inst;
		if(!BeforeGameInfo.inst.PvpMode) {
			return;
		}
		if(BeforeGameInfo.inst.IsTeamBattle) {
			return;
		}
		if(fsMgr.kills <= 0) {
			return;
		}
		if(!TeamPvpBonusRecordMgr.inst.IsPlayerCanParticipate()) {
			return;
		}
		if(!TeamPvpBonusDataMgr.Inst.IsOpening()) {
			return;
		}
		var killsToday = TeamPvpBonusRecordMgr.inst.GetKillsThisDay();
		var killsLimit = TeamPvpBonusDataMgr.Inst.KillsLimitPerDay;
		if(killsToday >= killsLimit) {
			return;
		}
		// The full kill count is recorded even if it passes the limit. With 8 kills today, a limit
		// of 10 and 5 new kills, the check passes, the record becomes 13 and the row shows 5.
		TeamPvpBonusRecordMgr.inst.AddKillsThisDay(fsMgr.kills);
		var item = new BaseRewardModelItem();
		// Requires the "kills" key in rewardShowList and the rewardModel field already set by
		// RefreshGrid.
		item.IconName = rewardModel.rewardShowList["kills"].itemIcon;
		float scale = rewardModel.rewardShowList["kills"].itemIconScale;
		item.IconScale = new Vector3(scale, scale, scale);
		item.RewardNum = fsMgr.kills;
		item.RewardNumColor = Color.white;
		rewardModel.Table3.Add(item);
	}

	protected void PlayRewardAnim() {
		// The callback is assigned before Play so that the page animation can report its end to
		// this page.
		pageAnim.onPageAnimFinish = OnPageAnimFinish;
		pageAnim.Play();
		if(bpChestAnim != null) {
			// Puts the chest back to closed, hidden-open state before the page animation runs.
			bpChestAnim.ResetToBeginning();
		}
	}

	void OnPageAnimFinish() {
		// Started by method name as a string, so renaming DoBlueprintChestAnim without updating
		// this string stops the chest step from running.
		StartCoroutine("DoBlueprintChestAnim");
	}

	IEnumerator DoBlueprintChestAnim() {
		// Waits one frame before deciding whether to play the chest step.
		yield return null;
		if(rewardModel.HasBpChest && bpChestAnim != null) {
			// Pauses 0.5 seconds of real time before the chest tween; FinishAnim then runs from
			// the chest's own completion callback.
			yield return StartCoroutine(YieldTime(0.5f));
			bpChestAnim.Play(() => {
				FinishAnim();
			});
		} else {
			FinishAnim();
		}
	}

	void FinishAnim() {
		if(onRewardAnimFinish != null) {
			onRewardAnimFinish();
		}
	}

	/// <summary>
	/// Uses realtimeSinceStartup, so the wait ignores Time.timeScale and still ends while the game
	/// is paused or slowed.
	/// </summary>
	protected IEnumerator YieldTime(float needTime) {
		float beginTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - beginTime < needTime) {
			yield return null;
		}
	}

	public override void OnCreate(PageData data) {
	}

	/// <summary>
	/// Waits while the finish page controller is blocked, for at most 1.5 seconds of real time. On
	/// timeout it clears the flag and returns without loading. Otherwise it waits one more frame,
	/// then waits with no time limit for the battle request before loading the hangar level.
	/// </summary>
	protected IEnumerator BackToHangar() {
		isInBackingCoroutine = true;
		var beginTime = Time.realtimeSinceStartup;
		while(FightFinishPageController.Inst.IsBlocked) {
			if(Time.realtimeSinceStartup - beginTime > 1.5f) {
				isInBackingCoroutine = false;
				yield break;
			}
			yield return Yielders.EndOfFrame;
		}
		yield return Yielders.EndOfFrame;
		while(!BattleManager.Inst.IsRequested) {
			yield return Yielders.EndOfFrame;
		}
		Utils.LoadLevel("Level2_3D");
	}
}

#region RewardModel
public class BaseRewardModel : CommonModel {
	/// <summary>
	/// Each model instance has its own icon table, keyed by reward names, CostType names, "bp" and
	/// "kills". Each value holds an icon name and a uniform scale.
	/// </summary>
	public Dictionary<string, RewardShow> rewardShowList = new Dictionary<string, RewardShow>() {
		{"RewardExp", new RewardShow("Icon_xp", 1)},
		{"RewardVsPoint", new RewardShow("Medal", 1)},
		{"RewardVsPointC", new RewardShow("Medal_C", 1)},
		{"RewardVsPointB", new RewardShow("Medal_B", 1)},
		{"RewardVsPointA", new RewardShow("Medal_A", 1)},
		{"RewardVsPointS", new RewardShow("Medal_S", 1)},
		{"gold", new RewardShow("Icon_Gold_Big", 1)},
		{"diamond", new RewardShow("Icon_Diamond", 1)},
		{"A1", new RewardShow("Parts_A_01", 1)},
		{"A2", new RewardShow("Parts_A_02", 1)},
		{"A3", new RewardShow("Parts_A_03", 1)},
		{"B1", new RewardShow("Parts_B_01", 1)},
		{"B2", new RewardShow("Parts_B_02", 1)},
		{"B3", new RewardShow("Parts_B_03", 1)},
		{"C1", new RewardShow("Parts_C_01", 1)},
		{"C2", new RewardShow("Parts_C_02", 1)},
		{"C3", new RewardShow("Parts_C_03", 1)},
		{"D1", new RewardShow("Parts_D_01", 1)},
		{"D2", new RewardShow("Parts_D_02", 1)},
		{"D3", new RewardShow("Parts_D_03", 1)},
		{"AX", new RewardShow("Mysterious_Material", 1)},
		{"T1", new RewardShow("Icon_Chip", 0.8f)},
		{"P1", new RewardShow("PM1_ECU", 1)},
		{"P2", new RewardShow("PM2_Super_CPU", 1)},
		{"P3", new RewardShow("PM3_Screw", 1)},
		{"P4", new RewardShow("PM4_Optical_Fiber", 1)},
		{"P5", new RewardShow("PM5_Fireware", 1)},
		{"P6", new RewardShow("PM6_Super_Motor", 1)},
		{"P7", new RewardShow("PM7_Shield_Generator", 1)},
		{"P8", new RewardShow("PM8_lens", 1)},
		{"bp",new RewardShow("Icon_Map_box", 1.3f)},
		{"kills", new RewardShow("Icon_Star", 1f)}
	};

    /// <summary>
    /// Pairs an icon name with a scale that RefreshGrid applies equally to x, y and z.
    /// </summary>
    public class RewardShow
    {
        public string itemIcon;
        public float itemIconScale;
        public RewardShow(string _itemIcon, float _itemIconScale)
        {
            itemIcon = _itemIcon;
            itemIconScale = _itemIconScale;
        }
    }
	/// <summary>
	/// Each value is stored in an EZData.Property and exposed twice: as the Property object, which
	/// RefreshGrid reads through GetValue, and as a plain typed accessor.
	/// </summary>
	private readonly EZData.Property<int> _privateGameTimeProperty = new EZData.Property<int>();
	private readonly EZData.Property<int> _privateRewardExpProperty = new EZData.Property<int>();
	private readonly EZData.Property<int> _privateRewardVsPointProperty = new EZData.Property<int>();
	private readonly EZData.Property<string> _privateRewardHintProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateRewardNothingProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateHasAnyRewardProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateHasBpChestProperty = new EZData.Property<bool>();
	private readonly EZData.Property<string> _privateBpChestHintProperty = new EZData.Property<string>();

	public EZData.Property<int> GameTimeProperty { get { return _privateGameTimeProperty; } }
	public int GameTime {
		get { return GameTimeProperty.GetValue(); }
		set { GameTimeProperty.SetValue(value); }
	}

	public EZData.Property<int> RewardExpProperty { get { return _privateRewardExpProperty; } }
	public int RewardExp {
		get { return RewardExpProperty.GetValue(); }
		set { RewardExpProperty.SetValue(value); }
	}

	public EZData.Property<int> RewardVsPointProperty { get { return _privateRewardVsPointProperty; } }
	public int RewardVsPoint {
		get { return RewardVsPointProperty.GetValue(); }
		set { RewardVsPointProperty.SetValue(value); }
	}

	public EZData.Property<string> RewardHintProperty { get { return _privateRewardHintProperty; } }
	public string RewardHint {
		get { return RewardHintProperty.GetValue(); }
		set { RewardHintProperty.SetValue(value); }
	}

	public EZData.Property<string> RewardNothingProperty { get { return _privateRewardNothingProperty; } }
	public string RewardNothing {
		get { return RewardNothingProperty.GetValue(); }
		set { RewardNothingProperty.SetValue(value); }
	}

	public EZData.Property<bool> HasAnyRewardProperty { get { return _privateHasAnyRewardProperty; } }
	public bool HasAnyReward {
		get { return HasAnyRewardProperty.GetValue(); }
		set { HasAnyRewardProperty.SetValue(value); }
	}

	public EZData.Property<bool> HasBpChestProperty { get { return _privateHasBpChestProperty; } }
	public bool HasBpChest {
		get { return HasBpChestProperty.GetValue(); }
		set { HasBpChestProperty.SetValue(value); }
	}

	public EZData.Property<string> BpChestHintProperty { get { return _privateBpChestHintProperty; } }
	public string BpChestHint {
		get { return BpChestHintProperty.GetValue(); }
		set { BpChestHintProperty.SetValue(value); }
	}
}

/// <summary>
/// One row of Table3: icon, icon scale, the number shown and its color.
/// </summary>
public class BaseRewardModelItem : CommonItemModel {
	private readonly EZData.Property<string> _privateIconNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<Vector3> _privateIconScaleProperty = new EZData.Property<Vector3>();
	private readonly EZData.Property<int> _privateRewardNumProperty = new EZData.Property<int>();
	private readonly EZData.Property<Color> _privateRewardNumColorProperty = new EZData.Property<Color>();

	public EZData.Property<string> IconNameProperty { get { return _privateIconNameProperty; } }
	public string IconName {
		get { return IconNameProperty.GetValue(); }
		set { IconNameProperty.SetValue(value); }
	}

	public EZData.Property<Vector3> IconScaleProperty { get { return _privateIconScaleProperty; } }
	public Vector3 IconScale {
		get { return IconScaleProperty.GetValue(); }
		set { IconScaleProperty.SetValue(value); }
	}

	public EZData.Property<int> RewardNumProperty { get { return _privateRewardNumProperty; } }
	public int RewardNum {
		get { return RewardNumProperty.GetValue(); }
		set { RewardNumProperty.SetValue(value); }
	}

	public EZData.Property<Color> RewardNumColorProperty { get { return _privateRewardNumColorProperty; } }
	public Color RewardNumColor {
		get { return RewardNumColorProperty.GetValue(); }
		set { RewardNumColorProperty.SetValue(value); }
	}
}

/// <summary>
/// Extends the reward model with victory state, game mode name and button text, using the same
/// property pattern.
/// </summary>
public class CommonModeOverPageModel : BaseRewardModel {
	private readonly EZData.Property<bool> _privateIsVictoryProperty = new EZData.Property<bool>();
	private readonly EZData.Property<string> _privateGameModeNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateBtnTxtProperty = new EZData.Property<string>();

	public EZData.Property<bool> IsVictoryProperty { get { return _privateIsVictoryProperty; } }
	public bool IsVictory {
		get { return IsVictoryProperty.GetValue(); }
		set { IsVictoryProperty.SetValue(value); }
	}

	public EZData.Property<string> GameModeNameProperty { get { return _privateGameModeNameProperty; } }
	public string GameModeName {
		get { return GameModeNameProperty.GetValue(); }
		set { GameModeNameProperty.SetValue(value); }
	}

	public EZData.Property<string> BtnTxtProperty { get { return _privateBtnTxtProperty; } }
	public string BtnTxt {
		get { return BtnTxtProperty.GetValue(); }
		set { BtnTxtProperty.SetValue(value); }
	}
}
#endregion

/// <summary>
/// 动画控制，播放动画并提供回调
/// </summary>
public class BlueprintChestAnim : MonoBehaviour {

	public UISimplePlayTween playTween;
	public GameObject chestClose;
	public GameObject chestOpen;
	/// <summary>
	/// Stored by Play and invoked once the chest has opened.
	/// </summary>
	System.Action onFinish;
	/// <summary>
	/// When set, its chest hint is replaced after the chest opens.
	/// </summary>
	BaseRewardModel pageModel;

	/// <summary>
	/// Starts in the closed state, the same state PlayRewardAnim restores.
	/// </summary>
	void Start() {
		ResetToBeginning();
	}

	public void ResetToBeginning() {
		chestClose.SetActive(true);
		chestOpen.SetActive(false);
		playTween.ResetToBeginning();
	}

	public void SetPageModel(BaseRewardModel pageModel) {
		this.pageModel = pageModel;
	}

	/// <summary>
	/// The tween is restarted from its beginning before playing. The added handler clears all of
	/// the tween's finish delegates, itself included, so OpenChestAnim runs once per Play.
	/// </summary>
	public void Play(System.Action onFinish) {
		this.onFinish = onFinish;
		playTween.ResetToBeginning();
		playTween.Play();
		playTween.onFinished.Add(new EventDelegate(() => {
			playTween.onFinished.Clear();
			StartCoroutine("OpenChestAnim");
		}));
	}

	/// <summary>
	/// After the tween, the chest stays closed for 0.5 seconds, opens, and stays open for 0.75
	/// seconds. The hint and callback follow about 1.25 seconds of real time after the tween ends.
	/// </summary>
	IEnumerator OpenChestAnim() {
		yield return StartCoroutine(YieldTime(0.5f));
		chestClose.SetActive(false);
		chestOpen.SetActive(true);
		yield return StartCoroutine(YieldTime(0.75f));
		if(pageModel != null) {
			pageModel.BpChestHint = LanguageManager.inst.GetValue("BpChestOpened");
		}
		if(onFinish != null) {
			onFinish();
		}
	}

	/// <summary>
	/// Real-time wait, unaffected by Time.timeScale, matching the page's own YieldTime.
	/// </summary>
	IEnumerator YieldTime(float needTime) {
		float beginTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - beginTime < needTime) {
			yield return null;
		}
	}
}
