/*
 * Shows the screen that follows a defeated boss. DefeatBossPageData is the bound context holding
 * the title, boss name, reward and unlock texts, and DefeatBossPage fills it and animates three
 * reveal tweens. The page builds the context in Awake and rewinds the tweens in Start. It fills
 * the texts in OnBringIn from the chapter reward list and the current mission's chapter data, then
 * plays the tweens one after another once OnFinishBringIn has run. The context keeps a reference
 * to its page so that the continue tap can hide it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// BOSS被击败页数据
/// </summary>
public class DefeatBossPageData : EZData.Context
{
    /// <summary>
    /// The page this context hides when continue is tapped; the constructor sets it once.
    /// </summary>
    private BasePage View;

    public DefeatBossPageData(BasePage page)
    {
        View = page;
    }

    /// <summary>
    /// 标题
    /// </summary>
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    /// <summary>
    /// BOSS图标
    /// </summary>
    private readonly EZData.Property<string> _privateBossIconProperty = new EZData.Property<string>();
    public EZData.Property<string> BossIconProperty { get { return _privateBossIconProperty; } }
    public string BossIcon
    {
        get { return BossIconProperty.GetValue(); }
        set { BossIconProperty.SetValue(value); }
    }

    /// <summary>
    /// BOSS名
    /// </summary>
    private readonly EZData.Property<string> _privateBossNameProperty = new EZData.Property<string>();
    public EZData.Property<string> BossNameProperty { get { return _privateBossNameProperty; } }
    public string BossName
    {
        get { return BossNameProperty.GetValue(); }
        set { BossNameProperty.SetValue(value); }
    }

    /// <summary>
    /// 奖励数量
    /// </summary>
    private readonly EZData.Property<string> _privateBonusValueProperty = new EZData.Property<string>();
    public EZData.Property<string> BonusValueProperty { get { return _privateBonusValueProperty; } }
    public string BonusValue
    {
        get { return BonusValueProperty.GetValue(); }
        set { BonusValueProperty.SetValue(value); }
    }

    /// <summary>
    /// 奖励图标
    /// </summary>
    private readonly EZData.Property<string> _privateBonusIconProperty = new EZData.Property<string>();
    public EZData.Property<string> BonusIconProperty { get { return _privateBonusIconProperty; } }
    public string BonusIcon
    {
        get { return BonusIconProperty.GetValue(); }
        set { BonusIconProperty.SetValue(value); }
    }

    /// <summary>
    /// 解锁章节
    /// </summary>
    private readonly EZData.Property<string> _privateUnlockChapterProperty = new EZData.Property<string>();
    public EZData.Property<string> UnlockChapterProperty { get { return _privateUnlockChapterProperty; } }
    public string UnlockChapter
    {
        get { return UnlockChapterProperty.GetValue(); }
        set { UnlockChapterProperty.SetValue(value); }
    }

    /// <summary>
    /// 解锁飞机
    /// </summary>
    private readonly EZData.Property<string> _privateUnlockPlaneProperty = new EZData.Property<string>();
    public EZData.Property<string> UnlockPlaneProperty { get { return _privateUnlockPlaneProperty; } }
    public string UnlockPlane
    {
        get { return UnlockPlaneProperty.GetValue(); }
        set { UnlockPlaneProperty.SetValue(value); }
    }

    /// <summary>
    /// Bound tap handler; hiding goes through the page rather than through any state kept here.
    /// </summary>
    public void OnTapContinue()
    {
        View.Hide();
    }
}


/// <summary>
/// BOSS被击败页.
/// </summary>
public class DefeatBossPage : BasePage
{    
    private DefeatBossPageData model;

    /// <summary>
    /// 奖励获得动态
    /// </summary>
    public UISimplePlayTween tweenReward;

    /// <summary>
    /// 解锁章节动态
    /// </summary>
    public UISimplePlayTween tweenUnlockChapter;

    /// <summary>
    /// 解锁飞机动态
    /// </summary>
    public UISimplePlayTween tweenUnlockPlane;

    private void Awake()
    {
        model = new DefeatBossPageData(this);
        View.SetContext(model);
    }

    // Use this for initialization
    private void Start()
    {
        ResetTween();
    }

    public override void OnCreate(PageData data)
    {
    }

    /// <summary>
    /// Refreshes on every bring-in rather than once at creation, so the texts follow the current
    /// mission each time the page is shown.
    /// </summary>
    public override void OnBringIn(PageData data)
    {
        RefreshPage();
    }

    public override void OnFinishBringIn(PageData data)
    {
        base.OnFinishBringIn(data);

        StartCoroutine(PlayTween());
    }

    /// <summary>
    /// 刷新页面
    /// </summary>
    private void RefreshPage()
    {
        model.Title = "BOSS 被击败!";
        model.BossName = "斯塔克斯";
        // Only the first chapter reward entry is read, so the list must hold at least one entry;
        // its cost value and cost type feed the amount text and the icon.
        var list = Singleton<CareerTaskStatusMgr>.inst.GetChapterReward();
        model.BonusValue = "+ " + list[0].CostValue;
        model.BonusIcon = UIDataUtils.GetCostSprite(list[0].CostType);
        model.UnlockPlane = "飞机解锁: A10 匕首";

        CareerChapterData data = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData(GameModes.Career_Boss, MonoSingleton<BeforeGameInfo>.inst.MissionIndex);
        // A next chapter equal to the current one marks the last chapter. For example, chapterIdx
        // 3 with next 4 shows the unlock text with 4, while 3 with next 3 shows the last-chapter
        // text.
        int next = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetNextChapter(data.chapterIdx);
        if (data.chapterIdx != next)
            model.UnlockChapter = "章节解锁: " + (next);
        else        
            model.UnlockChapter = "最后一个章节";
    }

    /// <summary>
    /// 重设动态
    /// </summary>
    private void ResetTween()
    {
        var tweens = new UISimplePlayTween[]
        {
            tweenReward,
            tweenUnlockChapter,
            tweenUnlockPlane,
        };
        for (int i = 0; i < tweens.Length; i++)
            tweens[i].ResetToBeginning();
    }

    /// <summary>
    /// Plays the tweens in array order and waits half a second of real time after each one, so
    /// reward, chapter and plane start at 0, 0.5 and 1.0 seconds after the bring-in finishes.
    /// </summary>
    private IEnumerator PlayTween()
    {
        var tweens = new UISimplePlayTween[]
        {
            tweenReward,
            tweenUnlockChapter,
            tweenUnlockPlane,
        };
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].Play();
            yield return StartCoroutine(YieldTime(0.5f));
        }
    }

    /// <summary>
    /// Waits on Time.realtimeSinceStartup, which ignores Time.timeScale, so the staggering still
    /// advances while game time is paused or slowed; the wait ends on the first frame at or past
    /// needTime.
    /// </summary>
    private IEnumerator YieldTime(float needTime)
    {
        float beginTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - beginTime < needTime)
            yield return null;
    }
}
