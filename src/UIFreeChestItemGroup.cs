/*
 * Drives the daily free-chest group, a list of UIFreeChestItem entries. It switches to a countdown
 * (IsCountDown) once the day's last chest is received, or outside a chest day. While enabled, it
 * rebuilds on each "UserProfileUpdate" and runs RefreshPerSec every second. That tick advances
 * item countdowns, updates the group countdown and asks the profile to refresh when it is stale. A
 * change in countdown mode is broadcast as "TaskCollectionUIRefresh".
 */
using EZData;
using UnityEngine;

public class UIFreeChestItemGroup : MonoBehaviourContext 
{
    private readonly Collection<UIFreeChestItem> _privateChestItems = new Collection<UIFreeChestItem>(false);
    public Collection<UIFreeChestItem> ChestItems
    {
        get {
            return this._privateChestItems;
        }
    }

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get {
            return this._privateTitleProperty;
        }
    }
    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }

        set
        {
            this.TitleProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsCountDownProperty = new Property<bool>();
    public Property<bool> IsCountDownProperty
    {
        get {
            return this._privateIsCountDownProperty;
        }
    }
    public bool IsCountDown
    {
        get
        {
            return this.IsCountDownProperty.GetValue();
        }

        set
        {
            this.IsCountDownProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateTimingStrProperty = new Property<string>();
    public Property<string> TimingStrProperty
    {
        get {
            return this._privateTimingStrProperty;
        }
    }
    public string TimingStr
    {
        get
        {
            return this.TimingStrProperty.GetValue();
        }

        set
        {
            this.TimingStrProperty.SetValue(value);
        }
    }



    public UIFreeChestItemGroup()
    {
    }

    /// <summary>
    /// Refresh runs first so the items exist before the first tick, which is delayed by one second.
    /// </summary>
    private void OnEnable()
    {
        RefreshUIFreeChestItemGroup();
        Messenger.AddListener("UserProfileUpdate", OnUserProfileUpdate);

        InvokeRepeating("RefreshPerSec", 1.0f, 1.0f);
        CheckIfStale();
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("UserProfileUpdate", OnUserProfileUpdate);
        // Pairs with OnEnable so that a disabled group neither listens nor ticks.
        CancelInvoke("RefreshPerSec");
    }

    private void RefreshUIFreeChestItemGroup()
    {
        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DailyGift");

        var freeChestProfile = ProfileMgr.FreeChestProfile;

        bool isLastReceived = false;
        bool isInDay = freeChestProfile.IsInFreeChestDay();
        if (isInDay)
        {
            var lastState = freeChestProfile.GetFreeChestStateBrief(freeChestProfile.MaxChestId);
            if (lastState == FreeChestState.Received)
            {
                isLastReceived = true;
            }
        }

        // With the last chest received, the list is emptied and RefreshPerSec runs at once to show
        // the countdown to tomorrow.
        if (isLastReceived)
        {
            ChestItems.Clear();
            RefreshPerSec();
        }
        else
        {
            // Chest ids start at 1 while list slots start at 0: with MaxChestId 3, ids 1, 2 and 3
            // fill slots 0, 1 and 2, reusing existing items.
            for (int i = 1; i <= freeChestProfile.MaxChestId; ++i)
            {
                var item = GetOrCreateItem(ChestItems, i - 1);
                item.Refresh(i);
            }
        }
    }

    private void CheckIfStale()
    {
        var profile = ProfileMgr.FreeChestProfile;
        if (profile.IsStale)
        {
            profile.RequestRefreshFreeChest();
        }
    }

    private void RefreshPerSec()
    {
        // Previous mode, compared at the end to detect a switch.
        var isCountDownLast = IsCountDown;
        var freeChestProfile = ProfileMgr.FreeChestProfile;
        bool isInDay = freeChestProfile.IsInFreeChestDay();
        if (isInDay)
        {
            var lastState = freeChestProfile.GetFreeChestStateBrief(freeChestProfile.MaxChestId);
            if (lastState == FreeChestState.Received)
            {
                IsCountDown = true;
                // A stale profile shows "0" and requests a refresh on every tick until it is no
                // longer stale.
                if (freeChestProfile.IsStale)
                {
                    TimingStr = "0";
                    freeChestProfile.RequestRefreshFreeChest();
                }
                else
                {
                    TimingStr = TimeFormatter.FormatTime(MonoBehaviourSingleton<TimeManager>.inst.SecondsToTomorrow,
                        TimeFormatter.TimeUnitType.t1);
                }
            }
            else
            {
                // Chests are still pending, so each item updates its own countdown and the group
                // countdown is hidden.
                for (int i = 0; i < ChestItems.Count; i++)
                {
                    ChestItems.GetItem(i).RefreshPerSecondIfNeed();
                }

                IsCountDown = false;
                TimingStr = string.Empty;
            }
        }
        else
        {
            IsCountDown = true;
            // Outside a chest day, the wait is measured from the time elapsed since the week's
            // first day to the next configured period.
            var diffSpan = MonoBehaviourSingleton<TimeManager>.inst.ClientTrustyNowTime - MonoBehaviourSingleton<TimeManager>.inst.ClientWeekFirstDay;
            double diffTotalsec = diffSpan.TotalSeconds;
            double timeToNextDay = CfgDataCollection.GetFreeChestCfgData(true).TimeToNextNearestPeriod(diffSpan.TotalSeconds);
            TimingStr = TimeFormatter.FormatTime(timeToNextDay, TimeFormatter.TimeUnitType.t1);
        }

        if (isCountDownLast != IsCountDown)
        {
            Messenger.Broadcast("TaskCollectionUIRefresh");
        }
    }

    /// <summary>
    /// Returns the item at _idx or appends a new one. An appended item lands at _idx only because
    /// callers fill slots in order from 0.
    /// </summary>
    private UIFreeChestItem GetOrCreateItem(Collection<UIFreeChestItem> _collect, int _idx)
    {
        UIFreeChestItem item = null;
        if (_collect.Count > _idx)
        {
            item = _collect.GetItem(_idx);
        }
        else
        {
            item = new UIFreeChestItem();
            _collect.Add(item);
        }
        return item;
    }

    private void OnUserProfileUpdate()
    {
        RefreshUIFreeChestItemGroup();
    }
}
