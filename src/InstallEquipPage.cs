/*
 * Implements the confirmation popup for installing a spare item on a plane. Each time the page is
 * brought in, InstallEquipPage reads the equipment index and plane name from scene-scoped SGData.
 * It then fills the model's title, cost icon, cost value, cost colour and hint, and wires the
 * model's install callback. A tap on install closes the page, works out the price again and starts
 * a purchase. The equipment is installed only in the purchase success callback. The model holds
 * the bound properties and the cancel and install handlers, and it closes through the page's Hide.
 */
using System;
using EZData;
using UnityEngine;

/// <summary>
/// 安装装备的model
/// </summary>
public class InstallEquipPageModel : CommonModel
{
    /// <summary>
    /// The page this model closes when cancel or close is tapped.
    /// </summary>
    public BasePage View;

    public InstallEquipPageModel(BasePage page) : base()
    {
        View = page;
    }

    private readonly Property<string> _privateHintProperty = new Property<string>();

    public Property<string> HintProperty
    {
        get { return _privateHintProperty; }
    }

    public string Hint
    {
        get { return this.HintProperty.GetValue(); }
        set { this.HintProperty.SetValue(value); }
    }

    private readonly Property<string> _privateWarningProperty = new Property<string>();

    public Property<string> WarningProperty
    {
        get { return _privateWarningProperty; }
    }

    public string Warning
    {
        get { return this.WarningProperty.GetValue(); }
        set { this.WarningProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCostIconProperty = new Property<string>();

    public Property<string> CostIconProperty
    {
        get { return _privateCostIconProperty; }
    }

    public string CostIcon
    {
        get { return this.CostIconProperty.GetValue(); }
        set { this.CostIconProperty.SetValue(value); }
    }

    private readonly Property<int> _privateCostValueProperty = new Property<int>();

    public Property<int> CostValueProperty
    {
        get { return _privateCostValueProperty; }
    }

    public int CostValue
    {
        get { return this.CostValueProperty.GetValue(); }
        set { this.CostValueProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateCostValueColorProperty = new Property<Color>();

    public Property<Color> CostValueColorProperty
    {
        get { return _privateCostValueColorProperty; }
    }

    public Color CostValueColor
    {
        get { return this.CostValueColorProperty.GetValue(); }
        set { this.CostValueColorProperty.SetValue(value); }
    }

    /// <summary>
    /// The page sets this on every refresh. While it is null, tapping install does nothing.
    /// </summary>
    public Action TapInstallEquipEvt;

    public void OnTaCancel()
    {
        MyDebug.Debug.Log("OnTaCancel" + Time.time);
        ClickClose();
    }

    public void OnTapInstall()
    {
        MyDebug.Debug.Log("OnTapInstall" + Time.time);
        if (TapInstallEquipEvt != null)
        {
            TapInstallEquipEvt();
        }
    }

    public void ClickClose()
    {
        ClosePage();
    }

    private void ClosePage()
    {
        View.Hide();
    }
}

public class InstallEquipPage : BasePage
{
    private InstallEquipPageModel model;
    private string equipFullIdx;
    private string selectedPlane;

    /// <summary>
    /// The model is created and set as the view context here, before any OnBringIn refresh writes
    /// to it.
    /// </summary>
    private void Awake()
    {
        model = new InstallEquipPageModel(this);
        this.View.SetContext(model);
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        // Runs on every bring-in, so a reopened page shows the values most recently written to
        // SGData.
        Refresh();
    }

    private void Refresh()
    {
        // UIInstallEquipmentGroup.OnTapInstallEvt writes these two keys before it opens this page.
        equipFullIdx = SGData.GetString("installEquipIdx", null, SGData.DataScope.Scene);
        selectedPlane = SGData.GetString("selectedPlane", null, SGData.DataScope.Scene);

        EquipmentRecordIndexDetail details =
            EquipmentRecordIndexDetail.DissectToDetail(equipFullIdx);
        // 标题
        model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("InstallEquipment");

        // 安装价格
        Cost price = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.
            GetInstallPrice(selectedPlane, details.equipType, details.level);
        model.CostIcon = UIDataUtils.GetCostSprite(price.CostType);
        model.CostValue = price.CostValue;
        // The colour only marks whether the money is enough: white when it is, red when it is not.
        // The purchase step decides whether the install goes ahead.
        model.CostValueColor = CostHelper.IsMoneyEnough(price, false) ? Color.white : UIDataUtils.RED_TXT_COLOR;

        //获取装备的效果信息
        EquipmentType equipType = EquipmentDataMgr.GetEquipmentType(details.code);
        // This uses the type derived from details.code for the effect lookup, while the price
        // above uses details.equipType.
        EquipmentEffect effect = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentEffect(equipType,
            details.effectIdx);
        //获取装备属性值
        float effectValue = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(
            details.code, details.level, details.idxInLevel, details.effectIdx);
        string equipName = LocalizeUtils.GetEquipmentName(details);
        string attr = LocalizeUtils.GetEquipmentEffect(effect) + " +" + effectValue * 100f + "%";
        string planeFullName = LocalizeUtils.GetPlaneFullName(selectedPlane);
        model.Hint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ConfirmIninstall", equipName,
            planeFullName, attr);

        // Reassigned on each refresh, and the new handler replaces the previous one.
        model.TapInstallEquipEvt = OnTapInstallEquipEvt;
    }

    private void OnTapInstallEquipEvt()
    {
        // The page is hidden first. The fields still hold the index and plane from the last
        // Refresh, and the price is computed again from them.
        ClickClose();

        EquipmentRecordIndexDetail details =
            EquipmentRecordIndexDetail.DissectToDetail(equipFullIdx);
        Cost price = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetInstallPrice(selectedPlane,
            details.equipType, details.level);

        // The install itself waits for OnPurchaseSuccess, so nothing changes if the purchase does
        // not complete.
        Singleton<PurchaseWorkflow>.inst.StartPurchase(price, OnPurchaseSuccess);
    }

    private void OnPurchaseSuccess()
    {
        EquipRecordMgr.Inst.InstallEquipment(selectedPlane, equipFullIdx);
    }

    private void ClickClose()
    {
        Hide();
    }
}
