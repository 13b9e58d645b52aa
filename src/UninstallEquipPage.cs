/*
 * Shows a confirmation pop-up for removing one equipment item from a selected plane, with the
 * price set by plane, equipment type and level. OnBringIn reads the item and the plane from SGData
 * and fills the texts, the cost icon, the cost and its colour. The model forwards OK, Cancel and
 * Close through TapOKEvt and TapCancelEvt, which are set in Awake. OK closes the page and starts
 * the purchase, whose callback OnPurchaseSuccess uninstalls the item.
 */
using UnityEngine;
using EZData;

public class UninstallEquipPageModel : CommonModel
{
    private readonly Property<string> _privateCostIconProperty = new Property<string>();

    public Property<string> CostIconProperty
    {
        get { return _privateCostIconProperty; }
    }

    public string CostIcon
    {
        get { return CostIconProperty.GetValue(); }
        set { CostIconProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCostValueProperty = new Property<string>();

    public Property<string> CostValueProperty
    {
        get { return _privateCostValueProperty; }
    }

    public string CostValue
    {
        get { return CostValueProperty.GetValue(); }
        set { CostValueProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateCostValueColorProperty = new Property<Color>();

    public Property<Color> CostValueColorProperty
    {
        get { return _privateCostValueColorProperty; }
    }

    public Color CostValueColor
    {
        get { return CostValueColorProperty.GetValue(); }
        set { CostValueColorProperty.SetValue(value); }
    }

    public System.Action TapOKEvt;
    public System.Action TapCancelEvt;

    public void OnTapOK()
    {
        if (TapOKEvt != null) TapOKEvt();
    }

    public void OnTapCancel()
    {
        if (TapCancelEvt != null) TapCancelEvt();
    }

    /// <summary>
    /// Close behaves exactly like Cancel.
    /// </summary>
    public void ClickClose()
    {
        OnTapCancel();
    }
}

public class UninstallEquipPage : BasePage
{
    private UninstallEquipPageModel rootDataModel;

    private string equipFullIdx;
    private string selectedPlane;

    void Awake()
    {
        PageEventComponent.Attach(gameObject);
        this.rootDataModel = new UninstallEquipPageModel();
        this.View.SetContext(this.rootDataModel);
        this.rootDataModel.TapOKEvt = OnTapOKEvt;
        this.rootDataModel.TapCancelEvt = OnTapCancelEvt;
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        Refresh();
    }

    void Refresh()
    {
        // Both the item index and the plane are kept in fields, because the OK handler and the
        // purchase callback read them later.
        this.equipFullIdx = SGData.GetString("uninstallEquipIdx");
        this.selectedPlane = SGData.GetString("selectedPlane");
        EquipmentRecordIndexDetail detail = EquipmentRecordIndexDetail.DissectToDetail(this.equipFullIdx);
        Cost uninstallPrice =
            DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetUninstalPrice(this.selectedPlane, detail.equipType,
                detail.level);
        rootDataModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ConfirmUninstall");
        rootDataModel.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UninstallEquipmentHint");
        string equipName = LocalizeUtils.GetEquipmentName(detail);
        string planeName = LocalizeUtils.GetPlaneFullName(this.selectedPlane);
        rootDataModel.Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UninstallEquipMsg", equipName,
            planeName);
        rootDataModel.CostIcon = UIDataUtils.GetCostSprite(uninstallPrice.CostType);
        rootDataModel.CostValue = uninstallPrice.CostValue.ToString();
        // No flag is kept from this check, so the cost colour is the only part of the display that
        // reflects whether the player can pay, and OK starts the purchase either way.
        this.rootDataModel.CostValueColor = CostHelper.IsMoneyEnough(uninstallPrice, false)
            ? Color.white
            : UIDataUtils.RED_TXT_COLOR;
    }

    void OnTapOKEvt()
    {
        // The page hides before the purchase starts. The price is recomputed from the stored index
        // and plane rather than reused from Refresh.
        ClosePage();
        EquipmentRecordIndexDetail detail = EquipmentRecordIndexDetail.DissectToDetail(this.equipFullIdx);
        Cost uninstallPrice =
            DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetUninstalPrice(this.selectedPlane, detail.equipType,
                detail.level);
        Singleton<PurchaseWorkflow>.inst.StartPurchase(uninstallPrice, OnPurchaseSuccess);
    }

    void OnTapCancelEvt()
    {
        ClosePage();
    }

    void ClosePage()
    {
        Hide();
    }

    /// <summary>
    /// Reads the fields at callback time, so it uninstalls whatever item and plane the latest
    /// Refresh stored.
    /// </summary>
    void OnPurchaseSuccess()
    {
        EquipRecordMgr.Inst.UninstallEquipment(this.selectedPlane, this.equipFullIdx);
    }

}
