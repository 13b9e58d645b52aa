/*
 * Shows the detail popup for one career level: its title, whether it can be played, a replay count
 * or reopen countdown, the start button color and the reward list. OnBringIn reads the chapter and
 * level numbers that UICareerTaskItem stored in TempData, looks up the level info and calls
 * RefreshPage. RefreshPage writes into CareerInfoPageModel, whose properties the bound view
 * displays. While a reopen countdown runs, RefreshPage repeats itself every second until the
 * countdown ends, the page is brought in again or it is dismissed. Start copies the level into
 * BeforeGameInfo and loads Level4.
 */
using EZData;
using MyDebug;
using System;
using System.Collections.Generic;
using CYBEVIO;

/// <summary>
/// Binding context for the popup: each Property backs a plain get/set wrapper, so page code writes
/// values and the view bound through View.SetContext sees them. The tap methods forward to actions
/// the page assigns in Awake.
/// </summary>
public class CareerInfoPageModel : CommonModel
{
    public Action OnTapCloseEvt;
    public Action OnTapStartEvt;

    public Property<string> LevelNameProperty = new Property<string>();
    public string LevelName
    {
        get { return LevelNameProperty.GetValue(); }
        set { LevelNameProperty.SetValue(value); }
    }


    public Property<string> LevelIntroProperty = new Property<string>();
    public string LevelIntro
    {
        get { return LevelIntroProperty.GetValue(); }
        set { LevelIntroProperty.SetValue(value); }
    }


    public Property<string> LevelHintProperty = new Property<string>();
    public string LevelHint
    {
        get { return LevelHintProperty.GetValue(); }
        set { LevelHintProperty.SetValue(value); }
    }


    public Property<bool> IsLockedProperty = new Property<bool>();
    public bool IsLocked
    {
        get { return IsLockedProperty.GetValue(); }
        set { IsLockedProperty.SetValue(value); }
    }


    public Property<string> LockedHintProperty = new Property<string>();
    public string LockedHint
    {
        get { return LockedHintProperty.GetValue(); }
        set { LockedHintProperty.SetValue(value); }
    }


    /// <summary>
    /// Reward rows are reused by index in GenerateBonus, appended when too few and trimmed when too
    /// many, so row objects survive refreshes.
    /// </summary>
    public Collection<UICostItemModel> BonusList = new Collection<UICostItemModel>();

    public Property<string> BonusHintProperty = new Property<string>();
    public string BonusHint
    {
        get { return BonusHintProperty.GetValue(); }
        set { BonusHintProperty.SetValue(value); }
    }


    public Property<string> RepeatHintProperty = new Property<string>();
    public string RepeatHint
    {
        get { return RepeatHintProperty.GetValue(); }
        set { RepeatHintProperty.SetValue(value); }
    }

    public Property<String> StartBtnBGProperty = new Property<string>();
    public string StartBtnBG
    {
        get { return StartBtnBGProperty.GetValue(); }
        set { StartBtnBGProperty.SetValue(value); }
    }

    /// <summary>
    /// A tap is ignored while no handler is assigned.
    /// </summary>
    public void OnTapClose() { if (OnTapCloseEvt != null) OnTapCloseEvt(); }
    public void OnTapStart() { if (OnTapStartEvt != null) OnTapStartEvt(); }
    /// <summary>
    /// ClickClose has the same effect as OnTapClose.
    /// </summary>
    public void ClickClose() { OnTapClose(); }
}

public class CareerInfoPage : BasePage
{
    CareerInfoPageModel rootDataModel;

    /// <summary>
    /// chapter and levelIdx come from TempData in OnBringIn and key the CareerProfileMgr lock and
    /// replay queries; levelInfo supplies gameMode and missionIdx for the star and perfect-pass
    /// queries.
    /// </summary>
    int chapter;
    int levelIdx;
    CareerChapterData chapterData;
    CareerChapterLevelInfo levelInfo;

    public CareerInfoPage()
    {

    }

    /// <summary>
    /// Creates and binds the model and routes its taps to this page, so the model exists before
    /// OnBringIn writes into it.
    /// </summary>
    void Awake()
    {
        PageEventComponent.Attach(gameObject);
        rootDataModel = new CareerInfoPageModel();
        View.SetContext(rootDataModel);

        rootDataModel.OnTapCloseEvt = OnTapClose;
        rootDataModel.OnTapStartEvt = OnTapStart;
    }

    public override void OnCreate( PageData data )
    {
    }

    /// <summary>
    /// Derives the lock state in order: a closed chapter or level locks; an open level without a
    /// perfect pass is playable; a perfectly passed non-repeatable level locks; a perfectly passed
    /// repeatable level is playable while replays remain, otherwise locked with a countdown until
    /// TimeToReopen is no longer positive. Example: 0 replays left and time still remaining gives
    /// locked, a countdown text and a one-second repeat of this method.
    /// </summary>
    void RefreshPage()
    {
        // Title is the chapter index, an underscore, the level index, then " :" and the game mode,
        // e.g. 1_4 followed by the mode.
        rootDataModel.LevelName = levelInfo.chapterIdx + "_" + levelInfo.levelIdx + " :" + levelInfo.gameMode;

        rootDataModel.LevelIntro = "驾驶敌人的飞机,消灭跟踪者.";
        rootDataModel.LevelHint = "斯塔克斯的座驾";

        //解锁状态
        //未解锁的章节或关卡
        bool isOpen = Singleton<CareerProfileMgr>.inst.IsChapterOpen( chapter ) && Singleton<CareerProfileMgr>.inst.IsChapterLevelOpen( chapter, levelIdx );
        // Both the chapter and the level must be open; the repeat hint is cleared so no replay
        // count shows on a locked level.
        if ( !isOpen )
        {
            rootDataModel.IsLocked = true;
            rootDataModel.LockedHint = "暂未开放";
            rootDataModel.RepeatHint = string.Empty;
        }
        else
        {   //可重玩状态
            // Perfect pass is queried by gameMode and missionIdx, not by chapter and level.
            bool isPerfect = Singleton<CareerProfileMgr>.inst.IsPerfectPass( levelInfo.gameMode, levelInfo.missionIdx );
            if ( isPerfect )
            {
                if ( levelInfo.isRepeat )
                {
                    // Any positive number of remaining replays unlocks the level and shows the
                    // count.
                    int times = Singleton<CareerProfileMgr>.inst.CanRepeatPlayTimes( chapter, levelIdx );
                    if ( times > 0 )
                    {
                        rootDataModel.RepeatHint = "可重玩次数:" + times;
                        rootDataModel.LockedHint = string.Empty;
                        rootDataModel.IsLocked = false;
                    }
                    else
                    {
                        double tClosed = Singleton<CareerProfileMgr>.inst.TimeToReopen( chapter, levelIdx );
                        if ( tClosed > 0 )
                        {
                            rootDataModel.RepeatHint = string.Empty;
                            rootDataModel.IsLocked = true;
                            rootDataModel.LockedHint = "开启倒计时:" + TimeFormatter.ConvertToTime( (float)tClosed );
                            // The IsInvoking guard keeps a single one-second repeat; without it
                            // every tick would schedule another repeat and the refresh rate would
                            // keep growing.
                            if ( !IsInvoking( "RefreshPage" ) )
                            {
                                InvokeRepeating( "RefreshPage", 1f, 1f );
                            }
                        }
                        else
                        {
                            // Countdown finished: the repeat stops, the level unlocks and the hint
                            // shows a count of 3.
                            CancelInvoke( "RefreshPage" );
                            rootDataModel.RepeatHint = "可重玩次数:" + 3;
                            rootDataModel.IsLocked = false;
                            rootDataModel.LockedHint = string.Empty;
                        }
                    }
                }
                else
                {   //获满星的无重复关卡
                    rootDataModel.LockedHint = "不能重玩";
                    rootDataModel.IsLocked = true;
                }
            }
            else
            {
                rootDataModel.LockedHint = string.Empty;
                rootDataModel.RepeatHint = string.Empty;
                rootDataModel.IsLocked = false;
            }
        }

        // Button sprite follows the lock state from whichever branch ran above, so it must come
        // after all of them.
        rootDataModel.StartBtnBG = rootDataModel.IsLocked ? "H_BTN_Gray_S" : "H_BTN_Green_S";

        // Rewards are rebuilt on every refresh, including each countdown tick.
        GenerateBonus();
    }

    //生成奖励信息
    void GenerateBonus()
    {
        // After a perfect pass the list collects the random rewards of tiers 1 to totalStar;
        // otherwise it collects the one-off rewards of the stars not yet earned.
        CareerBasicLevelData cld = CareerDataHelper.GetCareerLevelData( levelInfo.gameMode, levelInfo.missionIdx );

        List<Cost> costs = new List<Cost>();

        bool isPerfectPass = Singleton<CareerProfileMgr>.inst.IsPerfectPass( levelInfo.gameMode, levelInfo.missionIdx );
        if ( isPerfectPass )
        {
            int totalStar = cld.GetTotalStar();
            List<List<Cost>> randomRewards = cld.randomReward;
            if ( randomRewards != null )
            {
                // Tiers beyond randomRewards.Count are skipped: with totalStar 3 and two lists,
                // lists 0 and 1 are added.
                for ( int i = 1; i <= totalStar; i++ )
                {
                    if ( randomRewards.Count >= i )
                    {
                        costs.AddRange( randomRewards[i - 1] );
                    }
                }
            }
            rootDataModel.BonusHint = "随机奖励";
        }
        else
        {
            int starNum = Singleton<CareerProfileMgr>.inst.GetStarNum( levelInfo.gameMode, levelInfo.missionIdx );

            int totalStar = cld.GetTotalStar();
            // Only stars above starNum still pay: starNum 1 of totalStar 3 adds GetOneOffReward(2)
            // and GetOneOffReward(3); with every star earned nothing is added.
            for ( int i = starNum + 1; i <= totalStar; i++ )
            {
                List<Cost> costList = cld.GetOneOffReward( i );
                costs.AddRange( costList );
            }
            rootDataModel.BonusHint = "固定奖励";
        }

        // pos outlives the loop so the trim below starts right after the last filled row.
        int pos = 0;
        for ( ; pos < costs.Count; pos++ )
        {
            UICostItemModel item = GetBonusItem( pos );
            Cost cost = costs[pos];
            item.CostIcon = UIDataUtils.GetCostSprite( cost.CostType );
            item.CostValue = cost.CostValue;
            item.CostScale = UnityEngine.Vector3.one;
        }

        // Remove(pos) shifts later rows down, so removing at the same index repeats until Count
        // equals pos: 5 rows and 3 costs removes index 3 twice.
        while ( pos < rootDataModel.BonusList.Count )
        {
            rootDataModel.BonusList.Remove( pos );    //底下会触发刷新
        }
    }

    //获得奖励展示项
    UICostItemModel GetBonusItem( int idx )
    {
        // Returns the existing row at idx or appends a new one; GenerateBonus asks for indices
        // from 0 upward, so an appended row lands at idx.
        if ( rootDataModel.BonusList.Count > idx )
        {
            return rootDataModel.BonusList.GetItem( idx );
        }
        else
        {
            UICostItemModel item = new UICostItemModel();
            rootDataModel.BonusList.Add( item );
            return item;
        }
    }

    public override void OnBringIn( PageData param )
    {
        // Both values are cast to int, so TempData must hold ints under these keys;
        // UICareerTaskItem.OnTapStart puts them before opening this page.
        chapter = (int)MonoSingleton<TempData>.inst.Get( "chapter" );
        levelIdx = (int)MonoSingleton<TempData>.inst.Get( "level" );

        chapterData = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData( chapter );

        levelInfo = chapterData.GetChapterLevelInfo( levelIdx );

        // Stops a countdown repeat left from a previously shown level; RefreshPage starts it again
        // if this level needs one.
        CancelInvoke( "RefreshPage" );
        RefreshPage();
    }

    public override void OnFinishDismiss( PageData param )
    {
        // A repeat left running would keep refreshing the page after it is gone.
        CancelInvoke( "RefreshPage" ); //每次退出都要取消
    }

    void OnTapClose()
    {
        Hide();
    }

    void OnTapStart()
    {
        // CanPlay is checked again at tap time, apart from the lock state shown; on failure only
        // an error is logged and the page stays open.
        if ( Singleton<CareerProfileMgr>.inst.CanPlay( chapter, levelIdx ) )
        {
            // BeforeGameInfo carries the level's mode, mission and scene name, and the profile
            // snapshot is taken before the level loads.
            MonoSingleton<BeforeGameInfo>.inst.GameMode = levelInfo.gameMode;
            MonoSingleton<BeforeGameInfo>.inst.MissionIndex = levelInfo.missionIdx;
            MonoSingleton<BeforeGameInfo>.inst.TerrainName = levelInfo.scene;

            UserProfile.inst.TakeSnapshot();

            Utils.LoadLevel( "Level4" );
        }
        else
        {
            Debug.LogError( "不能进行游戏" );
        }
    }
}
