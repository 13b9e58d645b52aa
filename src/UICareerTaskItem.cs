/*
 * Shows one career level as a tappable button in the chapter grid, with up to three small stars
 * and icon, ring and background colors taken from the player's progress. Awake binds a context to
 * the view, and Start calls Refresh once to read CareerProfileMgr and set those values. A start
 * tap checks that the level is open and replayable, writes the chapter and level into TempData and
 * opens CareerInfoPage, which reads them back in OnBringIn.
 */
using EZData;
using MyDebug;
using System;
using UnityEngine;

/// <summary>
/// Bindable star count and colors for one level button; OnTapStart forwards to the action
/// UICareerTaskItem assigns in Awake.
/// </summary>
public class UICareerTaskItemContext : Context
{
    public Action OnTapStartEvt;

    readonly Property<int> _privateStarNumProperty = new Property<int>();
    public Property<int> StarNumProperty
    {
        get { return _privateStarNumProperty; }
    }
    public int StarNum
    {
        get { return StarNumProperty.GetValue(); }
        set { StarNumProperty.SetValue( value ); }
    }


    readonly Property<Color> _privateColorStar1Property = new Property<Color>();
    public Property<Color> ColorStar1Property
    {
        get { return _privateColorStar1Property; }
    }
    public Color ColorStar1
    {
        get { return ColorStar1Property.GetValue(); }
        set { ColorStar1Property.SetValue( value ); }
    }


    readonly Property<Color> _privateColorStar2Property = new Property<Color>();
    public Property<Color> ColorStar2Property
    {
        get { return _privateColorStar2Property; }
    }
    public Color ColorStar2
    {
        get { return ColorStar2Property.GetValue(); }
        set { ColorStar2Property.SetValue( value ); }
    }


    readonly Property<Color> _privateColorStar3Property = new Property<Color>();
    public Property<Color> ColorStar3Property
    {
        get { return _privateColorStar3Property; }
    }
    public Color ColorStar3
    {
        get { return ColorStar3Property.GetValue(); }
        set { ColorStar3Property.SetValue( value ); }
    }

    readonly Property<Color> _privateColorIconProperty = new Property<Color>();
    public Property<Color> ColorIconProperty
    {
        get { return _privateColorIconProperty; }
    }
    public Color ColorIcon
    {
        get { return ColorIconProperty.GetValue(); }
        set { ColorIconProperty.SetValue( value ); }
    }

    //内部背景色
    readonly Property<Color> _privateColorBgProperty = new Property<Color>();
    public Property<Color> ColorBgProperty
    {
        get { return _privateColorBgProperty; }
    }
    public Color ColorBg
    {
        get { return ColorBgProperty.GetValue(); }
        set { ColorBgProperty.SetValue( value ); }
    }

    readonly Property<Color> _privateColorOut2Property = new Property<Color>();
    public Property<Color> ColorOut2Property
    {
        get { return _privateColorOut2Property; }
    }
    public Color ColorOut2
    {
        get { return ColorOut2Property.GetValue(); }
        set { ColorOut2Property.SetValue( value ); }
    }


    readonly Property<Color> _privateColorOut3Property = new Property<Color>();
    public Property<Color> ColorOut3Property
    {
        get { return _privateColorOut3Property; }
    }
    public Color ColorOut3
    {
        get { return ColorOut3Property.GetValue(); }
        set { ColorOut3Property.SetValue( value ); }
    }


    public void OnTapStart()
    {
        if ( OnTapStartEvt != null )
        {
            OnTapStartEvt();
        }
    }

}

public class UICareerTaskItem : MonoBehaviour
{
    public GameObject sprite_out1; // 小星星的外圈状态

    public NguiRootContext view;
    UICareerTaskItemContext context;

    /// <summary>
    /// chapter and level are one-based and public, so each button instance can name its own level;
    /// both default to 1.
    /// </summary>
    public int chapter = 1;
    public int level = 1;

    /// <summary>
    /// Colors are built from 0 to 255 channel values scaled by UIDataUtils.CX.
    /// </summary>
    static Color C_YELLOW = new Color(249 * UIDataUtils.CX, 181 * UIDataUtils.CX, 51 * UIDataUtils.CX, 1);
    static Color C_GRAY = new Color(77 * UIDataUtils.CX, 81 * UIDataUtils.CX, 91 * UIDataUtils.CX, 1);
    /// <summary>
    /// Every channel, alpha included, is multiplied by zero, giving a fully transparent color used
    /// to hide a ring.
    /// </summary>
    static Color C_HIDE = Color.white * 0;

    void Awake()
    {
        context = new UICareerTaskItemContext();
        view.SetContext(context);

        context.OnTapStartEvt = OnTapStart;
    }

    void Start()
    {
        Refresh();
    }

    /// <summary>
    /// Refresh runs once from Start, and nothing in this class calls it again, so the button shows
    /// the progress from when it started.
    /// </summary>
    void Refresh()
    {
        CareerChapterData mccd = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData(chapter);
        CareerChapterLevelInfo gmInfo = mccd.GetChapterLevelInfo(level);

        bool isUnlock = Singleton<CareerProfileMgr>.inst.IsChapterLevelOpen(chapter, level);
        int starNum = Singleton<CareerProfileMgr>.inst.GetStarNum(gmInfo.gameMode, gmInfo.missionIdx);
        // A level with any stars is shown as unlocked, whatever IsChapterLevelOpen returns.
        if (starNum > 0)
        {
            isUnlock = true;
        }

        bool isRepeat = gmInfo.isRepeat;
        bool isPerfect = Singleton<CareerProfileMgr>.inst.IsPerfectPass(gmInfo.gameMode, gmInfo.missionIdx);

        // 小五角星数
        context.StarNum = starNum;
        // 小星星亮颜色
        Property<Color>[] colorStars = { context.ColorStar1Property, context.ColorStar2Property, context.ColorStar3Property };
        // Star i is lit when i < starNum: starNum 2 lights stars 1 and 2 and grays star 3, and any
        // value above 3 lights all three.
        for (int i = 0; i < colorStars.Length; i++)
        {
            if (i < starNum)
            {
                colorStars[i].SetValue(C_YELLOW);
            }
            else
            {
                colorStars[i].SetValue(C_GRAY);
            }
        }

        // 星星颜色
        if (isUnlock)
        {
            // Ring 3 is visible on an unlocked level only until a star is earned; a locked level
            // gets a different tint.
            if (starNum == 0)
            {
                context.ColorOut3 = new Color(255, 185, 55, 255) * UIDataUtils.CX;
            }
            else
            {
                context.ColorOut3 = C_HIDE;
            }
        }
        else
        {
            context.ColorOut3 = new Color(135, 225, 255, 255) * UIDataUtils.CX;
        }

        // 中心图标颜色
        if (gmInfo.gameMode == GameModes.Career_Boss)
        {
            // Checks run in priority order: a boss level is white, then a perfectly passed
            // non-repeatable level, then an unlocked level with no stars, otherwise the default
            // tint.
            context.ColorIcon = Color.white;
        }
        else if (isPerfect && !isRepeat)
        {
            context.ColorIcon = new Color(20, 27, 39, 255) * UIDataUtils.CX;
        }
        else if (isUnlock && starNum == 0)
        {
            context.ColorIcon = new Color(204, 175, 102, 255) * UIDataUtils.CX;
        }
        else
        {
            context.ColorIcon = new Color(123, 201, 236, 255) * UIDataUtils.CX;
        }

        // 外圈的颜色
        if (isPerfect && isRepeat)
        {
            //蓝外圈:钢蓝
            context.ColorOut2 = new Color(74, 135, 197, 255) * UIDataUtils.CX;
        }
        else
        {
            context.ColorOut2 = C_HIDE;
        }

        //可以完美挑战没有？
        bool inPerfectChallenge = false;
        // Same condition as ColorOut2, so ring 2 and sprite_out1 appear together on perfectly
        // passed repeatable levels.
        if (isPerfect && isRepeat)
        {
            inPerfectChallenge = true;
        }
        else
        {
            inPerfectChallenge = false;
        }
        
        // sprite_out1 is optional; without it only the ring colors change.
        if (sprite_out1 != null) {
            sprite_out1.SetActive(inPerfectChallenge);
        }

        // 任务块内部背景色
        if (isPerfect && !isRepeat)
        { // Perfect passing && unrepeatable mode for level.
            //纯白
            context.ColorBg = Color.white;
        }
        else
        {
            //灰蓝内圈
            context.ColorBg = new Color(33, 36, 41, 255) * UIDataUtils.CX;
        }
    }

    public void OnTapCareerTask()
    {
    }

    void OnTapStart()
    {
        // Rejects taps in order: closed chapter, closed level, then a perfectly passed
        // non-repeatable level; each rejection only logs a warning.
        if (!Singleton<CareerProfileMgr>.inst.IsChapterOpen(chapter))
        {
            MyDebug.Debug.LogWarning("章节未解锁");
            return;
        }

        if (!Singleton<CareerProfileMgr>.inst.IsChapterLevelOpen(chapter, level))
        {
            MyDebug.Debug.LogWarning("关卡未解锁");
            return;
        }

        CareerChapterData mccd = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData(chapter);
        CareerChapterLevelInfo gmInfo = mccd.GetChapterLevelInfo(level);
        if (Singleton<CareerProfileMgr>.inst.IsPerfectPass(gmInfo.gameMode, gmInfo.missionIdx) && !gmInfo.isRepeat)
        {
            MyDebug.Debug.LogWarning("非重复关卡,在通关后不再被开启.");
            return;
        }

        // CareerInfoPage.OnBringIn reads these two keys and casts them to int, so they must be
        // stored before the popup is shown.
        MonoSingleton<TempData>.inst.Put("chapter", chapter);
        MonoSingleton<TempData>.inst.Put("level", level);
        MonoSingleton<PageController>.inst.ShowPopPage("CareerInfoPage", null);
    }

}
