/*
 * Shows a confirmation pop-up for strengthening one equipment item on a selected plane and starts
 * the purchase when it is confirmed. On each OnBringIn the page reads the equipment index and the
 * plane from SGData. It fills the title, tip, cost and button look from the strengthen price and
 * duration, and records whether the player can pay. The model forwards OK, Cancel and Close to the
 * page through TapOKEvt and TapCancelEvt, which Awake wires before binding the view.
 */
using EZData;
using UnityEngine;

public class StrengthenEquipPageModel : CommonModel
{
    public System.Action TapOKEvt;
    public System.Action TapCancelEvt;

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

    private readonly Property<string> _privateWarningProperty = new Property<string>();

    public Property<string> WarningProperty
    {
        get { return _privateWarningProperty; }
    }

    public string Warning
    {
        get { return WarningProperty.GetValue(); }
        set { WarningProperty.SetValue(value); }
    }

    private readonly Property<string> _privateRightBtnSpriteProperty = new Property<string>();

    public Property<string> RightBtnSpriteProperty
    {
        get { return _privateRightBtnSpriteProperty; }
    }

    public string RightBtnSprite
    {
        get { return RightBtnSpriteProperty.GetValue(); }
        set { RightBtnSpriteProperty.SetValue(value); }
    }

    /// <summary>
    /// Close behaves exactly like Cancel.
    /// </summary>
    public void ClickClose()
    {
        OnTapCancel();
    }

    public void OnTapOK()
    {
        if (TapOKEvt != null) TapOKEvt();
    }

    public void OnTapCancel()
    {
        if (TapCancelEvt != null) TapCancelEvt();
    }
}

public class StrengthenEquipPage : BasePage
{
    private StrengthenEquipPageModel rootDataModel;

    private string equipFullIdx;
    private string selectedPlane;
    private bool enoughMoney;

    void Awake()
    {
        this.rootDataModel = new StrengthenEquipPageModel();
        this.rootDataModel.TapOKEvt = OnTapOKEvt;
        this.rootDataModel.TapCancelEvt = OnTapCancelEvt;
        View.SetContext(this.rootDataModel);
    }

    public override void OnCreate(PageData data)
    {
    }

    void Refresh()
    {
        this.equipFullIdx = SGData.GetString("strengthenEquipIdx");
        this.selectedPlane = SGData.GetString("selectedPlane");
        EquipmentRecordIndexDetail detail = EquipmentRecordIndexDetail.DissectToDetail(this.equipFullIdx);
        Cost price = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetStrengthenPrice(detail.equipType, detail.level);
        int sustain = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetStrengthenSustain(detail.equipType, detail.level);
        string equipmentName = LocalizeUtils.GetEquipmentName(detail);
        // The sustain value is in seconds and is shown in hours: 5400 becomes 1.5.
        float sustainHour = sustain/3600f;

        this.rootDataModel.Title =
            MonoBehaviourSingleton<LanguageManager>.inst.GetValue("StrengthenEquipment", equipmentName);
        this.rootDataModel.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("StrengthenEquipmentMsg",
            equipmentName,
            UIDataUtils.FormatFloat(sustainHour));
        this.rootDataModel.Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Consume");
        this.rootDataModel.CostValue = price.CostValue.ToString();
        // The colour uses the single-cost overload and the enoughMoney flag uses the list
        // overload, both with false. The two results drive separate parts of the display.
        this.rootDataModel.CostValueColor = CostHelper.IsMoneyEnough(price, false)
            ? Color.white
            : UIDataUtils.RED_TXT_COLOR;
        this.enoughMoney = CostHelper.IsMoneyEnough(new System.Collections.Generic.List<Cost>() {price}, false);
        // When the player cannot pay, the warning text appears and the right button uses the grey
        // sprite.
        if (this.enoughMoney)
        {
            this.rootDataModel.Warning = string.Empty;
            this.rootDataModel.RightBtnSprite = "H_BTN_Green_S";
        }
        else
        {
            this.rootDataModel.Warning = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AXNotEnough");
            this.rootDataModel.RightBtnSprite = "H_BTN_Gray_S";
        }
    }

    void ClosePage()
    {
        Hide();
    }

    public override void OnBringIn(PageData data)
    {
        Refresh();
    }

    void OnTapOKEvt()
    {
        // enoughMoney comes from the last Refresh. A tap without enough money leaves the page open
        // and does nothing.
        if (enoughMoney)
        {
            ClosePage();

            EquipmentRecordIndexDetail detail = EquipmentRecordIndexDetail.DissectToDetail(this.equipFullIdx);
            // The price is looked up again from the stored index instead of being kept from
            // Refresh.
            Cost price = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetStrengthenPrice(detail.equipType, detail.level);
            Singleton<PurchaseWorkflow>.inst.StartPurchase(
                price, delegate
                {
                    EquipRecordMgr.Inst.StrengthenEquipment(selectedPlane, this.equipFullIdx);
                    // Only AX costs count toward the spend counter: a price of 30 AX adds 30 to
                    // SpendAXCnt before the achievement is checked.
                    if (price.CostType == CostType.AX)
                    {
                        Singleton<BattleRecordMgr>.inst.SpendAXCnt += price.CostValue;
                        Singleton<AchievementManager>.inst.UnlockAchievement(AchievementUnlockType.SpendAXCnt);
                    }
                });
        }
    }

    void OnTapCancelEvt()
    {
        ClosePage();
    }
}
