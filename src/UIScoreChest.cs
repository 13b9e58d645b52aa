/*
 * Displays the daily score chest from ScoreChestProfile: its name, its icon, progress toward the
 * target score and whether it can be received. It refreshes on enable and on every
 * "UserProfileUpdate" while enabled. HasScoreChestNeedReceive is the shared gate that the
 * free-chest and PvP receive taps consult. When this chest is receivable, it shows a prompt naming
 * the chest and returns true so those taps stop.
 */
using EZData;
using UnityEngine;

public class UIScoreChest : MonoBehaviourContext
{
    private readonly Property<string> _privateTipProperty = new Property<string>();
    public Property<string> TipProperty
    {
        get {
            return this._privateTipProperty;
        }
    }
    public string Tip
    {
        get
        {
            return this.TipProperty.GetValue();
        }

        set
        {
            this.TipProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateChestNameProperty = new Property<string>();
    public Property<string> ChestNameProperty
    {
        get {
            return this._privateChestNameProperty;
        }
    }
    public string ChestName
    {
        get
        {
            return this.ChestNameProperty.GetValue();
        }

        set
        {
            this.ChestNameProperty.SetValue(value);
        }
    }

    private readonly Property<float> _privateProgressProperty = new Property<float>();
    public Property<float> ProgressProperty
    {
        get {
            return this._privateProgressProperty;
        }
    }
    public float Progress
    {
        get
        {
            return this.ProgressProperty.GetValue();
        }

        set
        {
            this.ProgressProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateProgressTxtProperty = new Property<string>();
    public Property<string> ProgressTxtProperty
    {
        get {
            return this._privateProgressTxtProperty;
        }
    }
    public string ProgressTxt
    {
        get
        {
            return this.ProgressTxtProperty.GetValue();
        }

        set
        {
            this.ProgressTxtProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateCanReceiveProperty = new Property<bool>();
    public Property<bool> CanReceiveProperty
    {
        get {
            return this._privateCanReceiveProperty;
        }
    }
    public bool CanReceive
    {
        get
        {
            return this.CanReceiveProperty.GetValue();
        }

        set
        {
            this.CanReceiveProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateReceiveTipProperty = new Property<string>();
    public Property<string> ReceiveTipProperty
    {
        get {
            return this._privateReceiveTipProperty;
        }
    }
    public string ReceiveTip
    {
        get
        {
            return this.ReceiveTipProperty.GetValue();
        }

        set
        {
            this.ReceiveTipProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateChestIconProperty = new Property<string>();
    public Property<string> ChestIconProperty
    {
        get {
            return this._privateChestIconProperty;
        }
    }
    public string ChestIcon
    {
        get
        {
            return this.ChestIconProperty.GetValue();
        }

        set
        {
            this.ChestIconProperty.SetValue(value);
        }
    }



    public UIScoreChest()
    {
    }

    private void OnEnable()
    {
        // The listener is removed in OnDisable, so updates are handled only while enabled.
        Messenger.AddListener("UserProfileUpdate", OnUserProfileUpdate);
        RefreshUIScoreChest();
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("UserProfileUpdate", OnUserProfileUpdate);
    }

    private void OnUserProfileUpdate()
    {
        RefreshUIScoreChest();
    }

    private void RefreshUIScoreChest()
    {
        var profile = ProfileMgr.ScoreChestProfile;
        int target = profile.TargetScore;
        int current = profile.CurrentScore;
        // The shown score is kept within 0..target: 130 of 100 shows "100/100" and a full bar, and
        // a negative score shows 0.
        current = Mathf.Clamp(current, 0, target);

        Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DailyTaskIntro");
        // Name and icon are both looked up from the chest's id.
        ChestName = UIDataUtils.GetScoreChestName(profile.Chest.id);
        ReceiveTip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ReceiveChest");

        ProgressTxt = string.Format("{0}/{1}", current, target);
        // Float division gives the bar fraction, e.g. 40 of 100 gives 0.4.
        Progress = (float)current / target;
        // CanReceive comes straight from the profile, not from the progress figures.
        CanReceive = profile.CanReceive;

        ChestIcon = UIDataUtils.GetScoreChestIcon(profile.Chest.id);
    }

    public void OnTapReceive()
    {
        var profile = ProfileMgr.ScoreChestProfile;
        // Claims only when the profile allows; otherwise the tap does nothing.
        if (profile.CanReceive)
        {
            profile.ReceiveScoreChest();
        }
    }

    public static bool HasScoreChestNeedReceive()
    {
        // Returns false with no side effect when nothing is receivable.
        if (ProfileMgr.ScoreChestProfile.CanReceive)
        {
            string chestName = UIDataUtils.GetScoreChestName(ProfileMgr.ScoreChestProfile.Chest.id);
            string promptMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ReceiveScoreChestFirst", chestName);
            // The prompt is the localized "ReceiveScoreChestFirst" message filled with the chest's
            // name, shown in the green text color.
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage",
                PageData.Hash("text", promptMsg, "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false));
            return true;
        }
        return false;
    }
}
