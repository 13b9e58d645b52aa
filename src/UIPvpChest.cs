/*
 * Shows the PvP supply package task: name, score, description, and either a progress bar or a
 * reset countdown depending on the package state. Refresh runs on enable, on "UserProfileUpdate"
 * and on "PvpBonusPackageReceived". When PvP is open, it fills the static texts and restarts a
 * one-second RefreshPvpBonus timer that reads PvpBonusPkgRecordMgr. Tapping receive opens the
 * package page unless a score chest must be received first. A change of state index is broadcast
 * as "TaskCollectionUIRefresh".
 */
using EZData;
using UnityEngine;

public class UIPvpChest : MonoBehaviourContext
{
    private readonly Property<string> _privateTaskNameProperty = new Property<string>();
    public Property<string> TaskNameProperty
    {
        get {
            return this._privateTaskNameProperty;
        }
    }
    public string TaskName
    {
        get
        {
            return this.TaskNameProperty.GetValue();
        }

        set
        {
            this.TaskNameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateScoreProperty = new Property<string>();
    public Property<string> ScoreProperty
    {
        get {
            return this._privateScoreProperty;
        }
    }
    public string Score
    {
        get
        {
            return this.ScoreProperty.GetValue();
        }

        set
        {
            this.ScoreProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateDescProperty = new Property<string>();
    public Property<string> DescProperty
    {
        get {
            return this._privateDescProperty;
        }
    }
    public string Desc
    {
        get
        {
            return this.DescProperty.GetValue();
        }

        set
        {
            this.DescProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds the integer value of the current PvpBonusPkgState for the view.
    /// </summary>
    private readonly Property<int> _privatePvpBonusPkgStateIdxProperty = new Property<int>();
    public Property<int> PvpBonusPkgStateIdxProperty
    {
        get {
            return this._privatePvpBonusPkgStateIdxProperty;
        }
    }
    public int PvpBonusPkgStateIdx
    {
        get
        {
            return this.PvpBonusPkgStateIdxProperty.GetValue();
        }

        set
        {
            this.PvpBonusPkgStateIdxProperty.SetValue(value);
        }
    }

    private readonly Property<float> _privatePvpBonusProgressProperty = new Property<float>();
    public Property<float> PvpBonusProgressProperty
    {
        get {
            return this._privatePvpBonusProgressProperty;
        }
    }
    public float PvpBonusProgress
    {
        get
        {
            return this.PvpBonusProgressProperty.GetValue();
        }

        set
        {
            this.PvpBonusProgressProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privatePvpBonusProgressTxtProperty = new Property<string>();
    public Property<string> PvpBonusProgressTxtProperty
    {
        get {
            return this._privatePvpBonusProgressTxtProperty;
        }
    }
    public string PvpBonusProgressTxt
    {
        get
        {
            return this.PvpBonusProgressTxtProperty.GetValue();
        }

        set
        {
            this.PvpBonusProgressTxtProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privatePvpBonusTimeProperty = new Property<string>();
    public Property<string> PvpBonusTimeProperty
    {
        get {
            return this._privatePvpBonusTimeProperty;
        }
    }
    public string PvpBonusTime
    {
        get
        {
            return this.PvpBonusTimeProperty.GetValue();
        }

        set
        {
            this.PvpBonusTimeProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsPvpOpenProperty = new Property<bool>();
    public Property<bool> IsPvpOpenProperty
    {
        get {
            return this._privateIsPvpOpenProperty;
        }
    }
    public bool IsPvpOpen
    {
        get
        {
            return this.IsPvpOpenProperty.GetValue();
        }

        set
        {
            this.IsPvpOpenProperty.SetValue(value);
        }
    }

    public UIPvpChest() { }

    private void OnEnable()
    {
        Refresh();
        // Refresh runs before the listeners are added; both listeners are removed again in
        // OnDisable.
        Messenger.AddListener("UserProfileUpdate", OnUserProfileUpdate);
        Messenger.AddListener("PvpBonusPackageReceived", OnPvpBonusPackageReceived);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("UserProfileUpdate", OnUserProfileUpdate);
        Messenger.RemoveListener("PvpBonusPackageReceived", OnPvpBonusPackageReceived);
    }

    private void Refresh()
    {
        IsPvpOpen = GameFuncMgr.IsPvp1Opened();
        // With PvP closed, only IsPvpOpen is updated; the texts and the timer are not set up.
        if (!IsPvpOpen)
        {
            return;
        }

        TaskName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpSupplyPkg");
        Score = DataMgrSingleton<PvpBonusPkgCfgMgr>.Inst.Score.ToString();
        // The description is filled with the target count from the record manager.
        Desc = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpSupplyPkgIntro", Singleton<PvpBonusPkgRecordMgr>.inst.Target);

        // Refresh can run many times while enabled, so the timer is cancelled before restarting to
        // keep a single one. A delay of 0 runs the first tick immediately.
        CancelInvoke("RefreshPvpBonus");
        InvokeRepeating("RefreshPvpBonus", 0, 1.0f);
    }

    private void RefreshPvpBonus()
    {
        // Kept to detect a state change after this tick.
        int lastStateIdx = PvpBonusPkgStateIdx;

        var state = Singleton<PvpBonusPkgRecordMgr>.inst.GetCurrentBonusState;
        PvpBonusPkgStateIdx = (int)state;
        switch (state)
        {
            case PvpBonusPkgState.WaitComplete:
                // Progress is count over target: 3 of 5 shows "3/5" and fills 0.6 of the bar.
                PvpBonusProgressTxt = Singleton<PvpBonusPkgRecordMgr>.inst.Current + "/" + Singleton<PvpBonusPkgRecordMgr>.inst.Target;
                PvpBonusProgress = Singleton<PvpBonusPkgRecordMgr>.inst.Current / (float)Singleton<PvpBonusPkgRecordMgr>.inst.Target;
                break;
            case PvpBonusPkgState.WaitReceive:
                // A package ready to receive is shown as full, "5/5" and 1, regardless of Current.
                PvpBonusProgressTxt = Singleton<PvpBonusPkgRecordMgr>.inst.Target + "/" + Singleton<PvpBonusPkgRecordMgr>.inst.Target;
                PvpBonusProgress = 1;
                break;
            case PvpBonusPkgState.WaitStart:
                // Waiting to start updates only the reset countdown; the progress fields keep
                // their last values.
                PvpBonusTime = TimeFormatter.FormatTime(Singleton<PvpBonusPkgRecordMgr>.inst.ResetInTime, TimeFormatter.TimeUnitType.t1);
                break;
        }

        // Only a changed state is broadcast, not every tick.
        if (PvpBonusPkgStateIdx != lastStateIdx)
        {
            Messenger.Broadcast("TaskCollectionUIRefresh");
        }
    }

    public void OnTapReceive()
    {
        // A receivable score chest takes priority: the check shows its own prompt and this tap
        // does nothing.
        if (UIScoreChest.HasScoreChestNeedReceive())
        {
            return;
        }
        // Opened with no page data.
        MonoSingleton<PageController>.inst.ShowPopPage("PvpBonusPackgePage", null);
    }

    private void OnUserProfileUpdate()
    {
        Refresh();
    }

    private void OnPvpBonusPackageReceived()
    {
        Refresh();
    }
}
