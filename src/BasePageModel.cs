/*
 * Holds the bindable state of a page's top bar: title, message and tip text, hint flags for the
 * store, leaderboard, avatar and chat room, and the task collection button's visibility and badge
 * count. The constructor refreshes the shared UserDataModel singleton and then exposes it as
 * Profile. UpdateTopBarHint pulls each flag from MainUIHintMgr and then calls
 * UpdateTaskCollectionBtn, which adds up pending rewards from several profile managers. The
 * virtual navigation methods send top-bar taps to PageController, and some use the same hint
 * checks to pick which sub page opens.
 */
using EZData;

public class BasePageModel : Context
{
	public BasePageModel()
	{
        // UpdateData is called on the shared instance before it is stored in Profile, so Profile
        // is read only after that refresh.
        Singleton<UserDataModel>.inst.UpdateData();
        Profile = Singleton<UserDataModel>.inst;
	}
	/// <summary>
	/// Each value comes as a pair: the Property object that bindings attach to, and a plain wrapper
	/// whose getter and setter go through GetValue and SetValue on that same Property.
	/// </summary>
	readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }
	readonly Property<string> _privateMsgProperty = new Property<string>();

    public Property<string> MsgProperty
    {
        get { return _privateMsgProperty; }
    }

    public string Msg
    {
        get { return MsgProperty.GetValue(); }
        set { MsgProperty.SetValue(value); }
    }
	readonly Property<string> _privateTipProperty = new Property<string>();

    public Property<string> TipProperty
    {
        get { return _privateTipProperty; }
    }

    public string Tip
    {
        get { return TipProperty.GetValue(); }
        set { TipProperty.SetValue(value); }
    }
	readonly Property<bool> _privateAvatarHintProperty = new Property<bool>();

    public Property<bool> AvatarHintProperty
    {
        get { return _privateAvatarHintProperty; }
    }

    public bool AvatarHint
    {
        get { return AvatarHintProperty.GetValue(); }
        set { AvatarHintProperty.SetValue(value); }
    }
	readonly Property<bool> _privateStoreHintProperty = new Property<bool>();

    public Property<bool> StoreHintProperty
    {
        get { return _privateStoreHintProperty; }
    }

    public bool StoreHint
    {
        get { return StoreHintProperty.GetValue(); }
        set { StoreHintProperty.SetValue(value); }
    }
	readonly Property<bool> _privateLeaderboardHintProperty = new Property<bool>();

    public Property<bool> LeaderboardHintProperty
    {
        get { return _privateLeaderboardHintProperty; }
    }

    public bool LeaderboardHint
    {
        get { return LeaderboardHintProperty.GetValue(); }
        set { LeaderboardHintProperty.SetValue(value); }
    }
	readonly Property<bool> _privateChatRoomHintProperty = new Property<bool>();

    public Property<bool> ChatRoomHintProperty
    {
        get { return _privateChatRoomHintProperty; }
    }

    public bool ChatRoomHint
    {
        get { return ChatRoomHintProperty.GetValue(); }
        set { ChatRoomHintProperty.SetValue(value); }
    }
	readonly Property<string> _privateChatRoomHintValueProperty = new Property<string>();

    public Property<string> ChatRoomHintValueProperty
    {
        get { return _privateChatRoomHintValueProperty; }
    }

    public string ChatRoomHintValue
    {
        get { return ChatRoomHintValueProperty.GetValue(); }
        set { ChatRoomHintValueProperty.SetValue(value); }
    }
	readonly Property<bool> _privateTaskCollectionVisibleProperty = new Property<bool>();

    public Property<bool> TaskCollectionVisibleProperty
    {
        get { return _privateTaskCollectionVisibleProperty; }
    }

    public bool TaskCollectionVisible
    {
        get { return TaskCollectionVisibleProperty.GetValue(); }
        set { TaskCollectionVisibleProperty.SetValue(value); }
    }
	readonly Property<int> _privateTaskCollectionHintValueProperty = new Property<int>();

    public Property<int> TaskCollectionHintValueProperty
    {
        get { return _privateTaskCollectionHintValueProperty; }
    }

    public int TaskCollectionHintValue
    {
        get { return TaskCollectionHintValueProperty.GetValue(); }
        set { TaskCollectionHintValueProperty.SetValue(value); }
    }
    
    public UserDataModel Profile { get; private set; }

    /// <summary>
    /// Nothing in this class calls this, so the hint properties change only when outside code
    /// invokes it.
    /// </summary>
    public void UpdateTopBarHint()
    {
        StoreHint = Singleton<MainUIHintMgr>.inst.StoreHintShow;
        LeaderboardHint = Singleton<MainUIHintMgr>.inst.LeaderboardHint();
        AvatarHint = Singleton<MainUIHintMgr>.inst.AvatarHint();
        
        // CheckChatRoomHint assigns this through out, and the text is stored in ChatRoomHintValue
        // even when ChatRoomHint comes back false.
        string chatRoomHintValue = string.Empty;
        ChatRoomHint = Singleton<MainUIHintMgr>.inst.CheckChatRoomHint(out chatRoomHintValue);
        ChatRoomHintValue = chatRoomHintValue;

        UpdateTaskCollectionBtn();
    }

    /// <summary>
    /// The badge counts one per receivable common task, plus one each for a receivable score chest,
    /// a receivable free chest on a free-chest day, and a pvp bonus package in WaitReceive while
    /// pvp is open. Example: 2 common tasks, score chest ready, no free chest, pvp package waiting
    /// gives 2 + 1 + 0 + 1 = 4.
    /// </summary>
    void UpdateTaskCollectionBtn()
    {
        TaskCollectionVisible = GameFuncMgr.IsDailyTaskOpend();
        // When daily tasks are closed the count is set to 0, so a badge value from an earlier call
        // does not remain.
        if (TaskCollectionVisible)
        {
            int taskCount = 0;
            // common task count to recv
            taskCount += ProfileMgr.CommonTaskProfile.GetCanReceiveTaskCount();
            // score chest to open
            if (ProfileMgr.ScoreChestProfile.CanReceive)
            {
                ++taskCount;
            }
            // free chest to open
            if (ProfileMgr.FreeChestProfile.IsInFreeChestDay() && ProfileMgr.FreeChestProfile.AnyChestCanReceive())
            {
                ++taskCount;
            }
            // pvp bonus pkg to open
            if (GameFuncMgr.IsPvp1Opened())
            {
                // Only the WaitReceive state adds to the count; any other state adds nothing.
                PvpBonusPkgState pkgState = Singleton<PvpBonusPkgRecordMgr>.inst.GetCurrentBonusState;
                if (pkgState == PvpBonusPkgState.WaitReceive)
                {
                    ++taskCount;
                }
            }

            TaskCollectionHintValue = taskCount;
        }
        else
        {
            TaskCollectionHintValue = 0;
        }
    }


	public virtual void ClickBack()
	{
        MonoSingleton<PageController>.inst.ShowBasePage("MainPage");
	}

    /// <summary>
    /// When the shop is not open, a lock warning is shown instead of StorePage.
    /// </summary>
    public virtual void ShowMarketPage()
    {
        if (GameFuncMgr.IsShopOpened())
        {
            MonoSingleton<PageController>.inst.ShowPopPage("StorePage");   
        }
        else
        {
            GameFuncLockPage.WarnStoreLocked();
        }
    }

    public virtual void ShowLeaderboardPage()
    {
        // The same check that sets LeaderboardHint picks the tab. True opens the Season sub page
        // on its MySeason inner page; false opens TopPlayers.
        if (Singleton<MainUIHintMgr>.inst.LeaderboardHint())
        {
            // If Self Have Season Order, Show Season Rank
            MonoSingleton<PageController>.inst.ShowPopPage("LeaderboardPage", PageData.Hash("SubPage", "Season", PageData.SubInnerPageKey("Season"), "MySeason"));  
        }
        else 
        {
            // if don't have season order, show top players
            MonoSingleton<PageController>.inst.ShowPopPage("LeaderboardPage", PageData.Hash("SubPage", "TopPlayers"));
        }
    }
    
    public virtual void ShowProfilePage()
    {
        // With the avatar hint on, the Profile sub page opens on its GeneralMedal inner page;
        // otherwise only the Profile sub page is chosen.
        if (Singleton<MainUIHintMgr>.inst.AvatarHint())
        {
            MonoSingleton<PageController>.inst.ShowPopPage("ProfilePage", PageData.Hash("SubPage", "Profile", PageData.SubInnerPageKey("Profile"), "GeneralMedal"));
        }
        else
        {
            MonoSingleton<PageController>.inst.ShowPopPage("ProfilePage", PageData.Hash("SubPage", "Profile"));
        }
    }
    
    public virtual void ShowChatAndPVPRoomPage()
    {
        // Auto-join is switched off on the Photon data manager before the room page opens on its
        // TeamChat tab.
        PhotonDataMgr.inst.setAutoJoinRoom(false);
        
        MonoSingleton<PageController>.inst.ShowPopPage("ChatAndPVPRoomPage", PageData.Hash("SubPage", "TeamChat"));
    }

    /// <summary>
    /// Unlike the other navigation methods this one is not virtual, so subclasses cannot change
    /// where the button leads.
    /// </summary>
    public void ShowTaskCollectionPage()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("TaskCollectionPage");
    }
}
