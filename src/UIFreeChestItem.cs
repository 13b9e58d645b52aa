/*
 * View model for one free chest in a list. Refresh reads the chest's state, remaining seconds and
 * config from the free-chest profile, then fills the score, reward and state-index properties.
 * RefreshPerSecondIfNeed is ticked every second by the group and updates only the countdown text
 * while the chest is waiting. Once the state moves on, it falls back to a full Refresh.
 * OnTapReceive claims a ready chest unless a score chest must be received first, then shows reward
 * popups at Pos_L and Pos_R.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EZData;

public class UIFreeChestItem : Context
{
    private readonly Property<string> _privateScoreTxtProperty = new Property<string>();
    public Property<string> ScoreTxtProperty
    {
        get {
            return this._privateScoreTxtProperty;
        }
    }
    public string ScoreTxt
    {
        get
        {
            return this.ScoreTxtProperty.GetValue();
        }

        set
        {
            this.ScoreTxtProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateTimingProperty = new Property<string>();
    public Property<string> TimingProperty
    {
        get {
            return this._privateTimingProperty;
        }
    }
    public string Timing
    {
        get
        {
            return this.TimingProperty.GetValue();
        }

        set
        {
            this.TimingProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateRewardIconProperty = new Property<string>();
    public Property<string> RewardIconProperty
    {
        get {
            return this._privateRewardIconProperty;
        }
    }
    public string RewardIcon
    {
        get
        {
            return this.RewardIconProperty.GetValue();
        }

        set
        {
            this.RewardIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateRewardAmountProperty = new Property<string>();
    public Property<string> RewardAmountProperty
    {
        get {
            return this._privateRewardAmountProperty;
        }
    }
    public string RewardAmount
    {
        get
        {
            return this.RewardAmountProperty.GetValue();
        }

        set
        {
            this.RewardAmountProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateStateIdxProperty = new Property<int>();
    public Property<int> StateIdxProperty
    {
        get {
            return this._privateStateIdxProperty;
        }
    }
    public int StateIdx
    {
        get
        {
            return this.StateIdxProperty.GetValue();
        }

        set
        {
            this.StateIdxProperty.SetValue(value);
        }
    }

    private readonly Property<Vector3> _privatePos_LProperty = new Property<Vector3>();
    public Property<Vector3> Pos_LProperty
    {
        get {
            return this._privatePos_LProperty;
        }
    }
    public Vector3 Pos_L
    {
        get
        {
            return this.Pos_LProperty.GetValue();
        }

        set
        {
            this.Pos_LProperty.SetValue(value);
        }
    }

    private readonly Property<Vector3> _privatePos_RProperty = new Property<Vector3>();
    public Property<Vector3> Pos_RProperty
    {
        get {
            return this._privatePos_RProperty;
        }
    }
    public Vector3 Pos_R
    {
        get
        {
            return this.Pos_RProperty.GetValue();
        }

        set
        {
            this.Pos_RProperty.SetValue(value);
        }
    }



    public UIFreeChestItem()
    {
    }

    /// <summary>
    /// Chest id and state cached by Refresh, so the per-second check only needs the state lookup
    /// and not the whole config.
    /// </summary>
    private int chestId;
    private FreeChestState curChestState;
    /// <summary>
    /// Last computed countdown text, compared with Timing before assigning.
    /// </summary>
    private string timingStr = "-";

    public void Refresh(int chestId)
    {
        this.chestId = chestId;
        double leastSec = 0;
        var profile = ProfileMgr.FreeChestProfile;
        // leastSec receives the seconds left, which only the Waiting case uses.
        curChestState = profile.GetFreeChestState(chestId, out leastSec);
        var cfg = profile.GetFreeChest(chestId);

        ScoreTxt ="+"+ cfg.score;
        RewardIcon = UIDataUtils.GetFreeChestRewardIcon(cfg.rewardType);
        RewardAmount = "x" + cfg.rewardAmount;

        // State index for the view: WaitReceive is 1, Received is 2, and Waiting and Idle are 3.
        // Any other state keeps the previous index and clears the text.
        switch (curChestState)
        {
            case FreeChestState.WaitReceive:
                timingStr = string.Empty;
                StateIdx = 1;
                break;
            case FreeChestState.Received:
                timingStr = string.Empty;
                StateIdx = 2;
                break;
            case FreeChestState.Waiting:
                // Only a waiting chest shows a countdown, formatted from the remaining seconds.
                timingStr = TimeFormatter.FormatTime(leastSec, TimeFormatter.TimeUnitType.t1);
                StateIdx = 3;
                break;
            case FreeChestState.Idle:
                StateIdx = 3;
                timingStr = string.Empty;
                break;
            default:
                timingStr = string.Empty;
                break;
        }

        // Timing is assigned only when the text differs, so an unchanged countdown does not go
        // through the setter.
        if (timingStr != Timing)
        {
            Timing = timingStr;
        }
    }

    /// <summary>
    /// Does nothing unless the cached state is Waiting, so idle or received chests cost no profile
    /// lookup per tick.
    /// </summary>
    public void RefreshPerSecondIfNeed()
    {
        if (curChestState == FreeChestState.Waiting)
        {
            double leastSec = 0;
            var state = ProfileMgr.FreeChestProfile.GetFreeChestState(chestId, out leastSec);
            if (state == FreeChestState.Waiting)
            {
                timingStr = TimeFormatter.FormatTime(leastSec, TimeFormatter.TimeUnitType.t1);
                if (timingStr != Timing)
                {
                    Timing = timingStr;
                }
            }
            else
            {
                // The wait has ended, so a full Refresh picks up the new state, index and text.
                Refresh(chestId);
            }
        }
    }

    public void OnTapReceive()
    {
        var profile = ProfileMgr.FreeChestProfile;
        // Uses the brief state lookup; only a chest in WaitReceive can be claimed.
        var state = profile.GetFreeChestStateBrief(chestId);
        if (state == FreeChestState.WaitReceive)
        {
            // A receivable score chest blocks this tap; HasScoreChestNeedReceive shows its own
            // prompt.
            if (UIScoreChest.HasScoreChestNeedReceive())
            {
                return;
            }

            // The chest is claimed before the config is read for the popups, and a "trunk" reward
            // gets no popup.
            profile.ReceiveFreeChest(chestId);

            var cfg = profile.GetFreeChest(chestId);
            if (cfg.rewardType == "trunk")
            {
                return;
            }
            if (cfg.rewardType.StartsWith("BP-"))
            {
                // Blueprint rewards carry the id after the dash: "BP-12" with amount 3 shows a
                // blueprint page holding {"12": 3}.
                var spliteds = cfg.rewardType.Split('-');
                if (spliteds.Length > 1)
                {
                    string id = spliteds[1];
                    var bpContent = new Dictionary<string, int>();
                    bpContent[id] = cfg.rewardAmount;
                    MonoSingleton<PageController>.inst.ShowPopPage(
                        "RewardBlueprintPackgePage",
                        PageData.Hash(
                            "BlueprintContent", bpContent,
                            "Title", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Blueprint"),
                            "Hint", string.Empty
                        )
                    );
                }
            }
            else
            {
                // Other rewards show two prompts: the reward icon and amount at Pos_L, and the
                // task score at Pos_R.
                var iconData = new PageData();
                iconData["resIcon"] = UIDataUtils.GetCostSmallSprite(cfg.rewardType);
                iconData["resAmount"] = cfg.rewardAmount;
                iconData["position"] = Pos_L;
                MonoSingleton<PageController>.inst.ShowPopPage("PromptResIconPage", iconData);

                var scoreData = new PageData();
                scoreData["resIcon"] = UIDataUtils.GetCostSmallSprite("TaskScore");
                scoreData["resAmount"] = cfg.score;
                scoreData["position"] = Pos_R;
                MonoSingleton<PageController>.inst.ShowPopPage("PromptResIconPage", scoreData);
            }
        }
    }
}
