/*
 * Holds the blueprint screen's bindable data: two collections of per-plane items, and
 * UIBlueprintItem, which turns a plane code into display values. Every displayed field pairs an
 * EZData.Property, exposed for the view to bind, with a plain accessor that reads or writes its
 * value. BindPlane pulls level, blueprint counts and category from the record and data managers
 * and sets each field, picking sprites and a text colour by ownership and by whether enough
 * blueprints are held. OnTap uses the code stored by BindPlane to open either a prompt or the
 * upgrade page.
 */
using UnityEngine;
using System.Security.Cryptography;

public class BlueprintPageModel : BasePageModel
{
    /// <summary>
    /// Both collections are created once and exposed only through getters, so the page changes
    /// their contents in place instead of replacing them.
    /// </summary>
    private readonly EZData.Collection<UIBlueprintItem> _privateBpItems_Owned = new EZData.Collection<UIBlueprintItem>(false);
    private readonly EZData.Collection<UIBlueprintItem> _privateBpItems_NotOwned = new EZData.Collection<UIBlueprintItem>(false);

    public EZData.Collection<UIBlueprintItem> BpItems_Owned
    {
        get { return _privateBpItems_Owned; }
    }

    public EZData.Collection<UIBlueprintItem> BpItems_NotOwned
    {
        get { return _privateBpItems_NotOwned; }
    }
}

public class UIBlueprintItem : EZData.Context
{
    /// <summary>
    /// Empty until BindPlane runs; BindPlaneCode exposes it for matching, and OnTap acts on it.
    /// </summary>
    private string planeCode = string.Empty;

    #region 数据访问（供编辑器访问）

    /// <summary>
    /// The Property object is what the view binds to; the bool accessor below only reads and writes
    /// its value, and every other field follows the same pattern.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsVisiableProperty = new EZData.Property<bool>();

    public EZData.Property<bool> IsVisiableProperty
    {
        get { return _privateIsVisiableProperty; }
    }

    public bool IsVisiable
    {
        get { return IsVisiableProperty.GetValue(); }
        set { IsVisiableProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privatePlaneNameProperty = new EZData.Property<string>();

    public EZData.Property<string> PlaneNameProperty
    {
        get { return _privatePlaneNameProperty; }
    }

    public string PlaneName
    {
        get { return PlaneNameProperty.GetValue(); }
        set { PlaneNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privatePlaneLevelHintProperty = new EZData.Property<string>();

    public EZData.Property<string> PlaneLevelHintProperty
    {
        get { return _privatePlaneLevelHintProperty; }
    }

    public string PlaneLevelHint
    {
        get { return PlaneLevelHintProperty.GetValue(); }
        set { PlaneLevelHintProperty.SetValue(value); }
    }

    private readonly EZData.Property<float> _privateUpgradeBlueprintProgressProperty = new EZData.Property<float>();

    public EZData.Property<float> UpgradeBlueprintProgressProperty
    {
        get { return _privateUpgradeBlueprintProgressProperty; }
    }

    public float UpgradeBlueprintProgress
    {
        get { return UpgradeBlueprintProgressProperty.GetValue(); }
        set { UpgradeBlueprintProgressProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateUpgradeBlueprintProgressHintProperty = new EZData.Property<string>();

    public EZData.Property<string> UpgradeBlueprintProgressHintProperty
    {
        get { return _privateUpgradeBlueprintProgressHintProperty; }
    }

    public string UpgradeBlueprintProgressHint
    {
        get { return UpgradeBlueprintProgressHintProperty.GetValue(); }
        set { UpgradeBlueprintProgressHintProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBpCatgoryIconProperty = new EZData.Property<string>();

    public EZData.Property<string> BpCatgoryIconProperty
    {
        get { return _privateBpCatgoryIconProperty; }
    }

    public string BpCatgoryIcon
    {
        get { return BpCatgoryIconProperty.GetValue(); }
        set { BpCatgoryIconProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsBpEnoughProperty = new EZData.Property<bool>();

    public EZData.Property<bool> IsBpEnoughProperty
    {
        get { return _privateIsBpEnoughProperty; }
    }

    public bool IsBpEnough
    {
        get { return IsBpEnoughProperty.GetValue(); }
        set { IsBpEnoughProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privatePlaneTexturePathProperty = new EZData.Property<string>();

    public EZData.Property<string> PlaneTexturePathProperty
    {
        get { return _privatePlaneTexturePathProperty; }
    }

    public string PlaneTexturePath
    {
        get { return PlaneTexturePathProperty.GetValue(); }
        set { PlaneTexturePathProperty.SetValue(value); }
    }

    private readonly EZData.Property<Color> _privateCategoryColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> CategoryColorProperty
    {
        get { return _privateCategoryColorProperty; }
    }

    public Color CategoryColor
    {
        get { return CategoryColorProperty.GetValue(); }
        set { CategoryColorProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateDisplayUpgradeArrowProperty = new EZData.Property<bool>();
    public EZData.Property<bool> DisplayUpgradeArrowProperty
    {
        get { return _privateDisplayUpgradeArrowProperty; }
    }

    public bool DisplayUpgradeArrow
    {
        get { return DisplayUpgradeArrowProperty.GetValue(); }
        set { DisplayUpgradeArrowProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsHighLightProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsHighLightProperty
    {
        get { return _privateIsHighLightProperty; }
    }

    public bool IsHighLight
    {
        get { return IsHighLightProperty.GetValue(); }
        set { IsHighLightProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLevelBgSpriteProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelBgSpriteProperty
    {
        get { return _privateLevelBgSpriteProperty; }
    }

    public string LevelBgSprite
    {
        get { return LevelBgSpriteProperty.GetValue(); }
        set { LevelBgSpriteProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateProgressBarSpriteProperty = new EZData.Property<string>();
    public EZData.Property<string> ProgressBarSpriteProperty
    {
        get { return _privateProgressBarSpriteProperty; }
    }

    public string ProgressBarSprite
    {
        get { return ProgressBarSpriteProperty.GetValue(); }
        set { ProgressBarSpriteProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateUpgradeArrowIconProperty = new EZData.Property<string>();
    public EZData.Property<string> UpgradeArrowIconProperty
    {
        get { return _privateUpgradeArrowIconProperty; }
    }

    public string UpgradeArrowIcon
    {
        get { return UpgradeArrowIconProperty.GetValue(); }
        set { UpgradeArrowIconProperty.SetValue(value); }
    }
    #endregion

    public string BindPlaneCode { get { return planeCode; } }

    /// <summary>
    /// Binds the item to planeCode and recomputes every display field from the managers, so it can
    /// be called again whenever the plane's level or blueprint count changes.
    /// </summary>
    public void BindPlane(string planeCode, bool isOwned)
    {
        this.planeCode = planeCode;

        int level = Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(planeCode);
        // Reset to visible here, which undoes the hiding applied to padding slots when the item is
        // reused.
        IsVisiable = true;
        PlaneName = LocalizeUtils.GetPlaneShortName(planeCode);
        var cate = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode);

        int own = Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint(planeCode);
        int need = 0;

        // At full level the target is the category's maximum blueprint count and the bar is
        // own/need clamped to 0..1, e.g. own 30 and need 20 gives 1.5, clamped to 1. The arrow is
        // hidden and IsBpEnough is set false, so owned max-level planes get the blue sprites.
        if (Singleton<PlaneLevelRecordMgr>.inst.IsLevelFull(planeCode))
        {
            need = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetMaxBlueprint(DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode), level);
            DisplayUpgradeArrow = false;
            UpgradeBlueprintProgress = Mathf.Clamp((float)own / (float)need, 0, 1);
            PlaneLevelHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MaxLevel");
            IsBpEnough = false;
        }
        else
        {
            // Below full level the bar value comes from the level record, and IsBpEnough holds
            // once own reaches need, e.g. own 12 and need 10 gives true.
            need = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpgradeBlueprint(planeCode, level);
            DisplayUpgradeArrow = true;
            UpgradeBlueprintProgress = Singleton<PlaneLevelRecordMgr>.inst.GetUpgradeBlueprintProgress(planeCode);
            PlaneLevelHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Lev", level);
            IsBpEnough = own >= need;
        }

        string color = "ffffff"; 
        // Owned planes switch between green and blue sprites and between two colour codes on
        // IsBpEnough; unowned planes take the gray sprites and the b0b0b0 code.
        if (isOwned)
        {
            ProgressBarSprite = IsBpEnough ? "Progress_Bar_Green" : "Progress_Bar_Blue";
            UpgradeArrowIcon = IsBpEnough ? "Arrow_Up_Green" : "Arrow_Up_Blue";
            color = IsBpEnough ? "ffffff" : "8cd2e0";
        }
        else
        {
            ProgressBarSprite = "Progress_Bar_Gray";
            UpgradeArrowIcon = "Arrow_Up_Gray";
            color = "b0b0b0";
        }

        // Wraps the count in NGUI colour tags, e.g. an owned plane with own 12 and need 20 gives
        // "[8cd2e0]12/20[-]".
        UpgradeBlueprintProgressHint = string.Format("[{0}]{1}[-]", color, (own + "/" + need));

        BpCatgoryIcon = UIDataUtils.GetBlueprintCategoryIcon(cate);

        PlaneTexturePath = UIDataUtils.GetBlueprintPlaneTexturePath(planeCode);
        CategoryColor = UIDataUtils.GetBlueprintCategoryIconColor(cate);

        // The background is chosen from the same category used for the icon and its colour.
        LevelBgSprite = GetBlueprintLevelBgSprite(cate);
        
    }

    /// <summary>
    /// An unowned plane shows a prompt with a sustain of 3 and returns; an owned one opens
    /// UpgradePlanePage with its code. Both paths rely on planeCode having been set by BindPlane.
    /// </summary>
    public void OnTap()
    {
        MyDebug.Debug.Log(planeCode);
        if (!Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode))
        {
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage",
                PageData.Hash(
                    "text", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PurchasePlaneFirst"),
                    "color", UIDataUtils.RED_TXT_COLOR,
                    "keepDepthIfExist", false
                    , "sustain", 3f));
            return;
        }

        MonoSingleton<PageController>.inst.ShowPopPage("UpgradePlanePage", PageData.Hash("planeCode", planeCode));
    }

    private string GetBlueprintLevelBgSprite(PlaneCategory planeCate)
    {
        string bgSpirte = string.Empty;
        // S and S2 share one sprite, and any unlisted category falls back to the same sprite as B.
        switch (planeCate)
        {
            case PlaneCategory.A:
                bgSpirte = "Bottom_Level_Yellow";
                break;
            case PlaneCategory.B:
                bgSpirte = "Bottom_Level_Deepblue";
                break;
            case PlaneCategory.C:
                bgSpirte = "Bottom_Level_Lightblue";
                break;
            case PlaneCategory.S:
            case PlaneCategory.S2:
                bgSpirte = "Bottom_Level_Purple";
                break;
            default:
                bgSpirte = "Bottom_Level_Deepblue";
                break;
        }
        return bgSpirte;
    }
}
