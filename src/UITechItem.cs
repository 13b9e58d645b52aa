/*
 * Refresh reads the plane's nature, this position's config and the stored level. It then fills the
 * name, icon, level and effect texts, the open and max flags, and the cost list for the next
 * level, and remembers the plane and position for OnTap. OnTap reads the current level again and
 * starts a purchase of level+1; only the purchase callback applies the upgrade. The item shows the
 * new level only once Refresh runs again, which TechPage does on each TechnologyUpdate message.
 */
using EZData;
using UnityEngine;

// 科技界面的一项: 一个科技位的名称、等级、当前加成与下一级价格; 点击后付款升级
public class UITechItem : Context
{
    /// <summary>
    /// These are set by Refresh and used by OnTap, so Refresh must run before any tap.
    /// </summary>
    private string planeCode;
    private int techPos;

    private readonly Property<string> _privateTechNameProperty = new Property<string>();
    public Property<string> TechNameProperty { get { return _privateTechNameProperty; } }
    public string TechName
    {
        get { return TechNameProperty.GetValue(); }
        set { TechNameProperty.SetValue(value); }
    }
    private readonly Property<string> _privateTechIconProperty = new Property<string>();
    public Property<string> TechIconProperty { get { return _privateTechIconProperty; } }
    public string TechIcon
    {
        get { return TechIconProperty.GetValue(); }
        set { TechIconProperty.SetValue(value); }
    }
    private readonly Property<string> _privateLevelProperty = new Property<string>();
    public Property<string> LevelProperty { get { return _privateLevelProperty; } }
    public string Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }
    private readonly Property<string> _privateEffectProperty = new Property<string>();
    public Property<string> EffectProperty { get { return _privateEffectProperty; } }
    public string Effect
    {
        get { return EffectProperty.GetValue(); }
        set { EffectProperty.SetValue(value); }
    }
    private readonly Property<bool> _privateIsOpenProperty = new Property<bool>();
    public Property<bool> IsOpenProperty { get { return _privateIsOpenProperty; } }
    public bool IsOpen
    {
        get { return IsOpenProperty.GetValue(); }
        set { IsOpenProperty.SetValue(value); }
    }
    private readonly Property<bool> _privateIsMaxLevelProperty = new Property<bool>();
    public Property<bool> IsMaxLevelProperty { get { return _privateIsMaxLevelProperty; } }
    public bool IsMaxLevel
    {
        get { return IsMaxLevelProperty.GetValue(); }
        set { IsMaxLevelProperty.SetValue(value); }
    }
    private readonly Collection<UICostItemModel> _privateCosts = new Collection<UICostItemModel>(false);
    public Collection<UICostItemModel> Costs { get { return _privateCosts; } }

    public void Refresh(string planeCode, int techPos)
    {
        this.planeCode = planeCode;
        this.techPos = techPos;
        // The name, icon and effect configs depend on the plane's nature and the position, not on
        // the plane code.
        PlaneNature nature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeCode);
        TechEtc etc = DataMgrSingleton<TechPropertyMgr>.Inst.GetTechEtc(nature, techPos);
        TechProperty property = DataMgrSingleton<TechPropertyMgr>.Inst.GetTechProperty(nature, techPos);
        int level = TechRecordMgr.Inst.GetTechLevel(planeCode, techPos);
        // The max level depends only on the position, so it is the same for every plane.
        int maxLevel = DataMgrSingleton<TechMaxLevMgr>.Inst.GetTechMaxLev(techPos);
        TechName = LocalizeUtils.GetTechName(etc.techName);
        TechIcon = etc.techIcon;
        // Shows the localized current level, then "/" and the max level; level 3 of 10 ends in
        // "/10".
        Level = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Lev", level) + "/" + maxLevel;
        // The property value is a fraction turned into a percent. A value of 0.05 at this level
        // shows the type name, " +", the formatted 5 and "%".
        Effect = LocalizeUtils.GetTechPropertyType(property.tpType) + " +" + UIDataUtils.FormatFloat(property.GetPropertyValue(level) * 100f) + "%";
        IsOpen = TechRecordMgr.Inst.IsTechPosOpen(planeCode, techPos);
        // The comparison uses >=, so a stored level above the configured max still counts as
        // maxed.
        IsMaxLevel = level >= maxLevel;
        // The list is cleared before the early return, so a maxed item shows no costs.
        Costs.Clear();
        if (IsMaxLevel)
        {
            return;
        }
        // Lists the price of the next level: at level 3, the level-4 price.
        foreach (Cost cost in DataMgrSingleton<TechPriceMgr>.Inst.GetTechPrice(planeCode, techPos, level + 1).costList)
        {
            UICostItemModel item = new UICostItemModel();
            item.CostIcon = UIDataUtils.GetCostSprite(cost.CostType);
            item.CostValue = cost.CostValue;
            // Each cost is shown in red when the player can't afford it and in white otherwise.
            // The check is made only when Refresh runs.
            item.CostValueColor = CostHelper.IsMoneyEnough(cost) ? Color.white : UIDataUtils.RED_TXT_COLOR;
            Costs.Add(item);
        }
    }

    public void OnTap()
    {
        // Taps on closed or maxed positions are ignored.
        if (!IsOpen || IsMaxLevel)
        {
            return;
        }
        // The level is read again from the record instead of taken from the last Refresh, so the
        // price asked always matches the stored level.
        int level = TechRecordMgr.Inst.GetTechLevel(planeCode, techPos);
        // The upgrade is done inside the callback given to StartPurchase, not directly here.
        Singleton<PurchaseWorkflow>.inst.StartPurchase(DataMgrSingleton<TechPriceMgr>.Inst.GetTechPrice(planeCode, techPos, level + 1).costList, () =>
        {
            TechRecordMgr.Inst.UpgradeTechnology(planeCode, techPos);
        });
    }
}
