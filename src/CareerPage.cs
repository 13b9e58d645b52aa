/*
 * Drives the chapter selection page: a scrolling grid of chapters, a row of page dots, the chapter
 * title and intro, and the total star count. Arrows, dots and dragging all end in
 * RefreshCurrentChapter, which recolors the dots, centers the grid on the chapter, updates the
 * texts and schedules delayed checks for first-unlock story dialogs. curPageIdx is zero-based,
 * while grid child names, text keys and profile queries use chapter numbers starting at 1.
 */
using EZData;
using MyDebug;
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;

/// <summary>
/// Binding context for the page; page is set in Awake so the arrow handlers can call back into
/// CareerPage.MovePageIdx.
/// </summary>
public class CareerPageModel : CommonModel
{
    public CareerPage page;

    readonly Collection<UIPageIdxDotModel> _privatePageIdxDots = new Collection<UIPageIdxDotModel>();
    public Collection<UIPageIdxDotModel> PageIdxDots
    {
        get { return _privatePageIdxDots; }
    }

    readonly Property<string> _privateChapterTitleProperty = new Property<string>();
    public Property<string> ChapterTitleProperty
    {
        get { return _privateChapterTitleProperty; }
    }
    public string ChapterTitle
    {
        get { return ChapterTitleProperty.GetValue(); }
        set { ChapterTitleProperty.SetValue( value ); }
    }


    readonly Property<string> _privateChapterIntroProperty = new Property<string>();
    public Property<string> ChapterIntroProperty
    {
        get { return _privateChapterIntroProperty; }
    }
    public string ChapterIntro
    {
        get { return ChapterIntroProperty.GetValue(); }
        set { ChapterIntroProperty.SetValue( value ); }
    }

    readonly Property<string> _privateStarStatusProperty = new Property<string>();
    public Property<string> StarStatusProperty
    {
        get { return _privateStarStatusProperty; }
    }
    public string StarStatus
    {
        get { return StarStatusProperty.GetValue(); }
        set { StarStatusProperty.SetValue( value ); }
    }


    readonly Property<string> _privateModeNameProperty = new Property<string>();
    public Property<string> ModeNameProperty
    {
        get { return _privateModeNameProperty; }
    }
    public string ModeName
    {
        get { return ModeNameProperty.GetValue(); }
        set { ModeNameProperty.SetValue( value ); }
    }

    public void ClickBack()
    {
        OnTapBack();
    }

    public void OnTapBack()
    {
        MonoSingleton<PageController>.inst.ShowBasePage( "MainPage", null );
        MonoSingleton<PageController>.inst.ShowBasePage( "GameModePage", null );
    }

    public void MoveToLeftPage()
    {
        page.MovePageIdx( -1 );
    }

    public void MoveToRightPage()
    {
        page.MovePageIdx( 1 );
    }

}

public class CareerPage : BasePage
{
    CareerPageModel rootDataModel;

    int curPageIdx;
    /// <summary>
    /// chapterCnt is fixed at 5 and bounds the dot count and the wrap-around in MovePageIdx.
    /// </summary>
    int chapterCnt = 5;

    public CareerChapterGridAdapter gridAdpter;
    public UICenterOnChild centerOnChild;
    /// <summary>
    /// Lets the grid adapter refresh only on the first OnBringIn.
    /// </summary>
    bool gridCellRefreshed = false;

    public CareerPage()
    {   
    }


    void Awake()
    {
        PageEventComponent.Attach( gameObject );

        rootDataModel = new CareerPageModel();
        View.SetContext( rootDataModel );

        rootDataModel.page = this;
        rootDataModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "CAREER" );

        // Star status reads owned over maximum, e.g. 12/45, and is set once here in Awake, not on
        // each OnBringIn.
        int maxStar = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetMaxStar();
        int ownStar = Singleton<CareerProfileMgr>.inst.GetTotalStar();
        rootDataModel.StarStatus = ownStar + "/" + maxStar;

    }

    void OnEnable()
    {
        // The onCenter subscription follows enable and disable, so a disabled page does not react
        // to centering.
        centerOnChild.onCenter += OnConterChapter;
    }

    void OnDisable()
    {
        centerOnChild.onCenter -= OnConterChapter;
    }

    public override void OnCreate( PageData data )
    {
    }

    /// <summary>
    /// Grid children are named by chapter number; a name that does not parse as an int is ignored.
    /// The comparison skips the refresh when the centered child is already the current chapter, so
    /// re-centering on it does not start another pass.
    /// </summary>
    void OnConterChapter( GameObject obj )
    {
        if ( obj != null )
        {
            int iidx = -1;
            if ( int.TryParse( obj.name, out iidx ) )
            {
                if ( iidx != curPageIdx + 1 )
                {
                    curPageIdx = iidx - 1;
                    RefreshCurrentChapter();
                }
            }
        }
    }

    public override void OnBringIn( PageData param )
    {
        RefreshCurrentChapter();

        if ( !gridCellRefreshed )
        {
            gridAdpter.Refresh();//  通知ScrollView有数据更新
            gridCellRefreshed = true;
        }
    }

    /// <summary>
    /// Normalizes step into 0 to chapterCnt-1 before adding, so moves wrap both ways: with 5
    /// chapters, step -1 from index 0 becomes 4 and lands on 4, and step 1 from 4 gives 5 % 5 = 0.
    /// </summary>
    public void MovePageIdx( int step )
    {
        step %= chapterCnt;
        if ( step < 0 )
        {
            step += chapterCnt;
        }

        curPageIdx += step;
        curPageIdx = curPageIdx % chapterCnt;

        RefreshCurrentChapter();
    }


    private void RefreshCurrentChapter()
    {
        RefreshDots();
        FocusChapter();

        int curPage = curPageIdx + 1;

        rootDataModel.ChapterTitle = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "ChapterTitle_" + curPage );
        rootDataModel.ChapterIntro = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "ChapterIntro_" + curPage );

        // Cancelling before each Invoke leaves one pending check per dialog, so rapid page changes
        // run each check once, a second after the last change, for whichever chapter is current
        // then.
        CancelInvoke( "CheckNewBossOpenDialog" );
        Invoke( "CheckNewBossOpenDialog", 1f );

        CancelInvoke( "CheckNewChapterOpenDialog" );
        Invoke( "CheckNewChapterOpenDialog", 1f );
    }


    void RefreshDots()
    {
        // All chapterCnt dots are rewritten each time, yellow for the current index and gray for
        // the rest.
        for ( int i = 0; i < chapterCnt; i++ )
        {
            UIPageIdxDotModel doItem = GetDoItem( i );

            doItem.Color = i == curPageIdx ? UIPageIdxDotModel.YELLOW : UIPageIdxDotModel.GRAY;
            doItem.Size = Vector3.one;
            doItem.Idx = i;
        }
    }

    /// <summary>
    /// Returns the existing dot at idx or appends a new one wired to OnTapPageIdx; RefreshDots asks
    /// for indices from 0 upward, so an appended dot sits at idx and each dot gets its handler
    /// once.
    /// </summary>
    UIPageIdxDotModel GetDoItem( int idx )
    {
        UIPageIdxDotModel doItem = null;
        for ( int i = 0; i < rootDataModel.PageIdxDots.Count; i++ )
        {
            if ( i == idx )
            {
                doItem = rootDataModel.PageIdxDots.GetItem( i );
                break;
            }
        }
        if ( doItem == null )
        {
            doItem = new UIPageIdxDotModel();
            doItem.TapPageIdxEvt = OnTapPageIdx;
            rootDataModel.PageIdxDots.Add( doItem );
        }
        return doItem;
    }


    void OnTapPageIdx( int pageIdx )
    {
        curPageIdx = pageIdx;

        RefreshCurrentChapter();
    }

    void FocusChapter()
    {
        // Looks up the grid child named by the one-based chapter number.
        Transform tf = gridAdpter.transform.FindChild( ( curPageIdx + 1 ).ToString() );
        centerOnChild.CenterOn( tf );
    }


    //首次解锁boss
    void CheckNewBossOpenDialog()
    {
        // Walks levels 1 to LevelCount of the current chapter. Each level flagged as newly
        // unlocked has its flag cleared, and the boss dialog is shown at most once even when
        // several new levels are boss levels. A missing chapter record ends the check.
        int chapterIdx = curPageIdx + 1;

        CareerChapterData chapterData = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData( chapterIdx );
        if ( chapterData == null )
        {
            return;
        }

        bool openBoss = false;
        for ( int i = 1; i <= chapterData.LevelCount; i++ )
        {
            if ( Singleton<LocalCareerProfileMgr>.inst.IsNewUnlockLevel( chapterIdx, i ) )
            {
                CareerChapterLevelInfo levelInfo = chapterData.GetChapterLevelInfo( i );
                if ( !openBoss && levelInfo.gameMode == GameModes.Career_Boss )
                {
                    ShowNewBossOpenDialog( chapterIdx );
                    openBoss = true;
                }

                // The flag is cleared for every new level, boss or not, so a level counts as new
                // only once.
                Singleton<LocalCareerProfileMgr>.inst.SetNewUnlockLevel( chapterIdx, i, false );
            }
        }
    }

    void ShowNewBossOpenDialog( int chapterIdx )
    {
        List<DialogText> text = new List<DialogText>()
        {
            new DialogText("你来了吗？让我们尽早解决这些事吧，我比较忙。", 1),
            new DialogText("你终于来了，等待真是最无聊的事情了。", 1),
            new DialogText("我说话不太直接。你思考好了吗？", 1),
            new DialogText("你以为你能击败我？好吧，本章节预告…恐怖！", 1),
            new DialogText("你的精神值得称赞。嗯...仅此而已。", 1),
        };

        PageData pd = PageData.Hash(
            "dialogText", text,
            "block", true,
            "alpha", 0.8f
            );

        StoryDialog.ShowDialog( pd, null );
    }


    //首次解锁章节
    void CheckNewChapterOpenDialog()
    {
        int chapterIdx = curPageIdx + 1;
        // The chapter dialog appears once, because the new-unlock flag is cleared right after it
        // is shown.
        if ( Singleton<LocalCareerProfileMgr>.inst.IsNewUnlockChapter( chapterIdx ) )
        {
            ShowNewChapterOpenDialog();
            Singleton<LocalCareerProfileMgr>.inst.SetNewUnlockChapter( chapterIdx, false );
        }
    }

    void ShowNewChapterOpenDialog()
    {
        List<DialogText> text = new List<DialogText>()
        {
            new DialogText("知道我为你准备了什么吗？", 1),
        };

        PageData pd = PageData.Hash(
            "dialogText", text,
            "block", true,
            "alpha", 0.8f
            );

        StoryDialog.ShowDialog( pd, null );
    }
}
