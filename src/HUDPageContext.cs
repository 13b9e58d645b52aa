/*
 * Holds the state of the in-flight HUD as observable EZData properties, so that bound UI widgets
 * can read and react to each value. Every value follows the same pattern: a private readonly
 * Property instance that is created once and never replaced, a public getter that exposes that
 * instance for binding, and a plain typed accessor that forwards to GetValue and SetValue.
 * Gameplay code writes through the plain accessors, and widgets bound to the Property objects pick
 * up the new values. The only behaviour beyond storage is the tap handler at the end, which opens
 * the PVP score page when a global PVP flag is set.
 */
using EZData;
using UnityEngine;

public class HUDPageContext : Context  
{
    /// <summary>
    /// Plain public field with no Property wrapper. Nothing bound to this context is notified when
    /// it changes, and nothing in this class reads it.
    /// </summary>
    public GameModes gameMode;

    /// <summary>
    /// Chains to the base Context constructor. All Property instances are built by their field
    /// initializers, so they already exist before any code reads them.
    /// </summary>
    public HUDPageContext() : base()   
    {
    }
    /**
    * CannonParent/CannonHeatBar/CannonHeatBarInside/ Image  fillAmount = 0
	* CannonParent/CannonHeatBar/CannonHeatBarInside/ Image/CannonHeatBarImg  fillAmount = 1 或者其他设置
    */
    private readonly Property<float> _privateCannonHeatBarValProperty = new Property<float>();
    /// <summary>
    /// Exposes the same instance on every call, so a binding made once stays attached for the life
    /// of the context. If the field were reassigned, earlier bindings would keep observing the old
    /// object.
    /// </summary>
    public Property<float> CannonHeatBarValProperty { get { return _privateCannonHeatBarValProperty; } }
    /// <summary>
    /// Writes pass straight to the shared Property. The value is stored as given, with no clamping
    /// here, so callers must keep it in whatever range the bound fill widget expects.
    /// </summary>
    public float CannonHeatBarVal
    {
        get { return CannonHeatBarValProperty.GetValue(); }
        set { CannonHeatBarValProperty.SetValue(value); }
    }
    
    // 导弹1  
    // MissileIcon  <Color=Red> fix color
    // MissileIconGrey  <Color=Color(0,0,0,0.5)> // fix color
    private readonly Property<Color> _privateLeftMissileIconColorProperty = new Property<Color>();
    /// <summary>
    /// Left and right icons have separate properties, so each side can be tinted on its own, for
    /// example one ready and one greyed.
    /// </summary>
    public Property<Color> LeftMissileIconColorProperty { get { return _privateLeftMissileIconColorProperty; } }
    public Color LeftMissileIconColor
    {
        get { return LeftMissileIconColorProperty.GetValue(); }
        set { LeftMissileIconColorProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateRightMissileIconColorProperty = new Property<Color>();
    public Property<Color> RightMissileIconColorProperty { get { return _privateRightMissileIconColorProperty; } }
    public Color RightMissileIconColor
    {
        get { return RightMissileIconColorProperty.GetValue(); }
        set { RightMissileIconColorProperty.SetValue(value); }
    }

    /// <summary>
    /// Separate from the left and right colours. Setting this does not change LeftMissileIconColor
    /// or RightMissileIconColor, so the code that updates the HUD has to keep the three consistent
    /// itself.
    /// </summary>
    private readonly Property<Color> _privateMissileIconColorProperty = new Property<Color>();
    public Property<Color> MissileIconColorProperty { get { return _privateMissileIconColorProperty; } }
    public Color MissileIconColor
    {
        get { return MissileIconColorProperty.GetValue(); }
        set { MissileIconColorProperty.SetValue(value); }
    }

    // 生命数 LifeCnt
    private readonly Property<int> _privateRestLifeCntProperty = new Property<int>();
    /// <summary>
    /// Stored as given with no lower bound, so a negative count reaches the bound label unchanged.
    /// </summary>
    public Property<int> RestLifeCntProperty { get { return _privateRestLifeCntProperty; } }
    public int RestLifeCnt
    {
        get { return RestLifeCntProperty.GetValue(); }
        set { RestLifeCntProperty.SetValue(value); }
    }

    /// <summary>
    /// Visibility is kept apart from the count, so the icon can be hidden without losing the last
    /// RestLifeCnt value.
    /// </summary>
    private readonly Property<bool> _privateIsLifeIconVisibleProperty = new Property<bool>();
    public Property<bool> IsLifeIconVisibleProperty { get { return _privateIsLifeIconVisibleProperty; } }
    public bool IsLifeIconVisible
    {
        get { return IsLifeIconVisibleProperty.GetValue(); }
        set { IsLifeIconVisibleProperty.SetValue(value); }
    }

    #region Label
    // 左上角 提示  LabelTopLeft
    private readonly Property<string> _privateLabelTopLeftProperty = new Property<string>();
    public Property<string> LabelTopLeftProperty { get { return _privateLabelTopLeftProperty; } }
    public string LabelTopLeft
    {
        get { return LabelTopLeftProperty.GetValue(); }
        set { LabelTopLeftProperty.SetValue(value); }
    }

    #region 飞机信息  和飞行状态
    // 右上角 状态  LabelTopRight
    private readonly Property<string> _privateLabelTopRightProperty = new Property<string>();
    public Property<string> LabelTopRightProperty { get { return _privateLabelTopRightProperty; } }
    public string LabelTopRight
    {
        get { return LabelTopRightProperty.GetValue(); }
        set { LabelTopRightProperty.SetValue(value); }
    }

    // 中上提示  LabelTopMiddle
    private readonly StringProperty _privateLabelTopMiddleProperty = new StringProperty();
    /// <summary>
    /// Uses the typed StringProperty class rather than the generic Property&lt;string&gt;. The
    /// accessor below reaches GetValue and SetValue through a cast to Property&lt;string&gt;.
    /// </summary>
    public StringProperty LabelTopMiddleProperty { get { return _privateLabelTopMiddleProperty; } }
    public string LabelTopMiddle
    {
        get { return ((Property<string>)LabelTopMiddleProperty).GetValue(); }
        set { ((Property<string>)LabelTopMiddleProperty).SetValue(value); }
    }

    private readonly Property<bool> _privateShowLabelTopMiddleBgProperty = new Property<bool>();
    /// <summary>
    /// Turns the background behind the top-middle label on or off, independently of the text.
    /// Clearing LabelTopMiddle does not hide the background by itself.
    /// </summary>
    public Property<bool> ShowLabelTopMiddleBgProperty { get { return _privateShowLabelTopMiddleBgProperty; } }
    public bool ShowLabelTopMiddleBg
    {
        get { return ShowLabelTopMiddleBgProperty.GetValue(); }
        set { ShowLabelTopMiddleBgProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLabelBottomMiddleProperty = new Property<string>();
    public Property<string> LabelBottomMiddleProperty { get { return _privateLabelBottomMiddleProperty; } }
    public string LabelBottomMiddle
    {
        get { return LabelBottomMiddleProperty.GetValue(); }
        set { LabelBottomMiddleProperty.SetValue(value); }
    }
    // LabelTopMissleLeft
    // LabelTopMissleLeftGrey
    // testMissleLeft  显示为2个导弹的时候
    // testMissleLeftGrey
    // 导弹1 数量
    private readonly ColorProperty _privateColorLabelTopMissleProperty = new ColorProperty();
    /// <summary>
    /// Typed ColorProperty. The accessor reads and writes it through its Property&lt;Color&gt;
    /// base, in the same way as the other typed wrappers in this class.
    /// </summary>
    public ColorProperty ColorLabelTopMissleProperty { get { return _privateColorLabelTopMissleProperty; } }
    public Color ColorLabelTopMissle
    {
        get { return ((Property<Color>)ColorLabelTopMissleProperty).GetValue(); }
        set { ((Property<Color>)ColorLabelTopMissleProperty).SetValue(value); }
    }

    private readonly IntProperty _privateSpeedProperty = new IntProperty();
    /// <summary>
    /// Whole-number value. Any fractional speed is lost in the caller's conversion before SetValue.
    /// </summary>
    public IntProperty SpeedProperty { get { return _privateSpeedProperty; } }
    public int Speed
    {
        get { return ((Property<int>)SpeedProperty).GetValue(); }
        set { ((Property<int>)SpeedProperty).SetValue(value); }
    }

    private readonly IntProperty _privateHeightProperty = new IntProperty();
    /// <summary>
    /// Integer like Speed, and written in the same way through the IntProperty's
    /// Property&lt;int&gt; base.
    /// </summary>
    public IntProperty HeightProperty { get { return _privateHeightProperty; } }
    public int Height
    {
        get { return ((Property<int>)HeightProperty).GetValue(); }
        set { ((Property<int>)HeightProperty).SetValue(value); }
    }

    #endregion
	
    #endregion

    #region 竞技

    private readonly Property<string> _privateFightStatusIcon1Property = new Property<string>();
    /// <summary>
    /// The two fight-status slots are numbered 1 and 2, each with an icon string and a text string.
    /// Slot 2 has its own display flag, DisplayFightStatus2, so it can be hidden while slot 1 stays
    /// shown.
    /// </summary>
    public Property<string> FightStatusIcon1Property { get { return _privateFightStatusIcon1Property; } }
    public string FightStatusIcon1
    {
        get { return FightStatusIcon1Property.GetValue(); }
        set { FightStatusIcon1Property.SetValue(value); }
    }

    private readonly Property<string> _privateFightStatus1Property = new Property<string>();
    public Property<string> FightStatus1Property { get { return _privateFightStatus1Property; } }
    public string FightStatus1
    {
        get { return FightStatus1Property.GetValue(); }
        set { FightStatus1Property.SetValue(value); }
    }

    private readonly Property<string> _privateFightStatusIcon2Property = new Property<string>();
    public Property<string> FightStatusIcon2Property { get { return _privateFightStatusIcon2Property; } }
    public string FightStatusIcon2
    {
        get { return FightStatusIcon2Property.GetValue(); }
        set { FightStatusIcon2Property.SetValue(value); }
    }

    private readonly Property<string> _privateFightStatus2Property = new Property<string>();
    public Property<string> FightStatus2Property { get { return _privateFightStatus2Property; } }
    public string FightStatus2
    {
        get { return FightStatus2Property.GetValue(); }
        set { FightStatus2Property.SetValue(value); }
    }

    private readonly Property<bool> _privateDisplayFightStatus2Property = new Property<bool>();
    /// <summary>
    /// Applies only to slot 2. Slot 1 has no separate flag, and the whole group is governed by
    /// ShowFightStatus.
    /// </summary>
    public Property<bool> DisplayFightStatus2Property { get { return _privateDisplayFightStatus2Property; } }
    public bool DisplayFightStatus2
    {
        get { return DisplayFightStatus2Property.GetValue(); }
        set { DisplayFightStatus2Property.SetValue(value); }
    }

    private readonly Property<bool> _privateShowFightStatusProperty = new Property<bool>();
    /// <summary>
    /// Group-level visibility flag for the fight-status slots.
    /// </summary>
    public Property<bool> ShowFightStatusProperty { get { return _privateShowFightStatusProperty; } }
    public bool ShowFightStatus
    {
        get { return ShowFightStatusProperty.GetValue(); }
        set { ShowFightStatusProperty.SetValue(value); }
    }

    #endregion
    private readonly Property<bool> _privatePremiumExpProperty = new Property<bool>();
    /// <summary>
    /// Boolean flag that has no dependency on the other properties in this class.
    /// </summary>
    public Property<bool> PremiumExpProperty { get { return _privatePremiumExpProperty; } }
    public bool PremiumExp
    {
        get { return PremiumExpProperty.GetValue(); }
        set { PremiumExpProperty.SetValue(value); }
    }

    #region 显示特定武器

    // 机炮 图标
    private readonly Property<string> _privateCannonSpriteProperty = new Property<string>();
    /// <summary>
    /// The weapon icon properties hold sprite names as strings, so the bound widget looks up the
    /// sprite by name. A name the atlas doesn't contain is stored without any check here.
    /// </summary>
    public Property<string> CannonSpriteProperty { get { return _privateCannonSpriteProperty; } }
    public string CannonSprite
    {
        get { return CannonSpriteProperty.GetValue(); }
        set { CannonSpriteProperty.SetValue(value); }
    }
    // 导弹 图标
    private readonly Property<string> _privateMissileSpriteProperty = new Property<string>();
    public Property<string> MissileSpriteProperty { get { return _privateMissileSpriteProperty; } }
    public string MissileSprite
    {
        get { return MissileSpriteProperty.GetValue(); }
        set { MissileSpriteProperty.SetValue(value); }
    }
    // 导弹格斗 图标
    private readonly Property<string> _privateMissileGrSpriteProperty = new Property<string>();
    public Property<string> MissileGrSpriteProperty { get { return _privateMissileGrSpriteProperty; } }
    public string MissileGrSprite
    {
        get { return MissileGrSpriteProperty.GetValue(); }
        set { MissileGrSpriteProperty.SetValue(value); }
    }
   
    #endregion

    private readonly Property<bool> _privateTestFlyProperty = new Property<bool>();
    /// <summary>
    /// Independent flag. Setting it does not change any other property in this context.
    /// </summary>
    public Property<bool> TestFlyProperty { get { return _privateTestFlyProperty; } }
    public bool TestFly
    {
        get { return TestFlyProperty.GetValue(); }
        set { TestFlyProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateDFMColorProperty = new Property<Color>();
    /// <summary>
    /// The colour state is kept apart from the OpenDFM flag below, so the tint and the on/off state
    /// must be set separately.
    /// </summary>
    public Property<Color> DFMColorProperty { get { return _privateDFMColorProperty; } }
    public Color DFMColor
    {
        get { return DFMColorProperty.GetValue(); }
        set { DFMColorProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateSpeedUpBtnColorProperty = new Property<Color>();
    /// <summary>
    /// Speed-up and speed-down button tints are separate properties, so one can show a pressed or
    /// disabled state while the other does not.
    /// </summary>
    public Property<Color> SpeedUpBtnColorProperty { get { return _privateSpeedUpBtnColorProperty; } }
    public Color SpeedUpBtnColor
    {
        get { return SpeedUpBtnColorProperty.GetValue(); }
        set { SpeedUpBtnColorProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateSpeedDownBtnColorProperty = new Property<Color>();
    public Property<Color> SpeedDownBtnColorProperty { get { return _privateSpeedDownBtnColorProperty; } }
    public Color SpeedDownBtnColor
    {
        get { return SpeedDownBtnColorProperty.GetValue(); }
        set { SpeedDownBtnColorProperty.SetValue(value); }
    }
    #region  炮弹和导弹数量显示
    // *实心圆形状*
    // DisplayMissileBulletGroup/DisplayOneMissile 
    // DisplayMissileBulletGroup/DisplayTwoMissile/DisplayLeftTwoMissile
    // DisplayMissileBulletGroup/DisplayTwoMissile/DisplayRightTwoMissile
	
    // DisplayMissileBulletGroup/CannonBulletAmount/CannonBullet/Amount = DisplayMissileBulletGroup/CannonBulletAmount/CannonBullet/AmountGrey
	
    // Amount 对应的属性
    private readonly IntProperty _privateMissileLeftAmountProperty = new IntProperty();
    /// <summary>
    /// The remaining counts below are integers stored as given. A count of zero is passed to the
    /// bound label like any other value, with no special case here.
    /// </summary>
    public IntProperty MissileLeftAmountProperty { get { return _privateMissileLeftAmountProperty; } }
    public int MissileLeftAmount
    {
        get { return ((Property<int>)MissileLeftAmountProperty).GetValue(); }
        set { ((Property<int>)MissileLeftAmountProperty).SetValue(value); }
    }
    
    private readonly IntProperty _privateMissileGrLeftAmountProperty = new IntProperty();
    /// <summary>
    /// Count kept apart from MissileLeftAmount, so each missile type shows its own remaining
    /// amount.
    /// </summary>
    public IntProperty MissileGrLeftAmountProperty { get { return _privateMissileGrLeftAmountProperty; } }
    public int MissileGrLeftAmount
    {
        get { return ((Property<int>)MissileGrLeftAmountProperty).GetValue(); }
        set { ((Property<int>)MissileGrLeftAmountProperty).SetValue(value); }
    }
    
    private readonly IntProperty _privateCannonLeftAmountProperty = new IntProperty();
    /// <summary>
    /// Remaining cannon amount, set through the same IntProperty forwarding as the missile counts.
    /// </summary>
    public IntProperty CannonLeftAmountProperty { get { return _privateCannonLeftAmountProperty; } }
    public int CannonLeftAmount
    {
        get { return ((Property<int>)CannonLeftAmountProperty).GetValue(); }
        set { ((Property<int>)CannonLeftAmountProperty).SetValue(value); }
    }
    
    private readonly Property<bool> _privateDisplayTwoMissileProperty = new Property<bool>();
    /// <summary>
    /// Chooses between the one-missile and the two-missile display groups named in the comment
    /// above. The left and right amounts are not changed when this flips.
    /// </summary>
    public Property<bool> DisplayTwoMissileProperty { get { return _privateDisplayTwoMissileProperty; } }
    public bool DisplayTwoMissile
    {
        get { return DisplayTwoMissileProperty.GetValue(); }
        set { DisplayTwoMissileProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateOpenDFMProperty = new Property<bool>();
    /// <summary>
    /// On/off state, kept apart from DFMColor above.
    /// </summary>
    public Property<bool> OpenDFMProperty { get { return _privateOpenDFMProperty; } }
    public bool OpenDFM
    {
        get { return OpenDFMProperty.GetValue(); }
        set { OpenDFMProperty.SetValue(value); }
    }

    #endregion

    private readonly BoolProperty _privateWifiWarnningProperty = new BoolProperty();
    /// <summary>
    /// Typed BoolProperty, read and written through its Property&lt;bool&gt; base.
    /// </summary>
    public BoolProperty WifiWarnningProperty { get { return _privateWifiWarnningProperty; } }
    public bool WifiWarnning
    {
        get { return ((Property<bool>)WifiWarnningProperty).GetValue(); }
        set { ((Property<bool>)WifiWarnningProperty).SetValue(value); }
    }

    private readonly Property<string> _privatePvpOverTimeHintProperty = new Property<string>();
    /// <summary>
    /// Hint text only. Nothing in this class shows or hides it based on IsPvpMode.
    /// </summary>
    public Property<string> PvpOverTimeHintProperty { get { return _privatePvpOverTimeHintProperty; } }
    public string PvpOverTimeHint
    {
        get { return PvpOverTimeHintProperty.GetValue(); }
        set { PvpOverTimeHintProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsPvpModeProperty = new Property<bool>();
    /// <summary>
    /// Stored only for binding. OnTapFightStatus does not read this flag, so it can differ from the
    /// global flag that the tap handler checks.
    /// </summary>
    public Property<bool> IsPvpModeProperty { get { return _privateIsPvpModeProperty; } }
    public bool IsPvpMode
    {
        get { return IsPvpModeProperty.GetValue(); }
        set { IsPvpModeProperty.SetValue(value); }
    }


    /// <summary>
    /// Handler for a tap on the fight-status area. It changes no state in this context.
    /// </summary>
    public void OnTapFightStatus()
    {
        // Checks the global BeforeGameInfo.inst.PvpMode rather than IsPvpMode. If that flag is
        // false, the tap does nothing.
        if (BeforeGameInfo.inst.PvpMode)
            PageController.inst.ShowPvpScorePage(true);
    }
}
