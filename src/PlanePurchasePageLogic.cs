/*
 * Drives a plane purchase popup. PlanePurchasePageLogic reads a plane code from the page data,
 * looks up its cost, names and stats, and pushes them into a PlanePurchaseModel whose EZData
 * properties the bound view displays. Info rows and stat rows are UIPlaneAttrItem contexts kept in
 * two collections. These are refilled in place, reusing rows by index and trimming leftovers. The
 * model's button handlers close the page first; ClickBuy then runs the purchase workflow and, on
 * success, sends the server request and updates local plane state. Two subclasses retitle the page
 * after a purchase or hand the buy tap to an outside callback.
 */
using EZData;
using UnityEngine;
using System.Collections.Generic;

public class PlanePurchaseModel : CommonModel
{
	/// <summary>
	/// Page that owns this model; ClickClose hides it, and every buy handler goes through
	/// ClickClose first.
	/// </summary>
	private BasePage View;
	public PlanePurchaseModel(BasePage page)
	{
		this.View = page;
	}

	/// <summary>
	/// Cost amount of the plane, filled from Cost.CostValue by InitPage; PriceTxtColor and CostIcon
	/// are set from the same Cost at the same time.
	/// </summary>
	private readonly Property<int> _priceProperty = new Property<int>();
	public Property<int> PriceProperty
	{
		get { return _priceProperty; }
	}
	public int Price
	{
		get { return PriceProperty.GetValue(); }
		set { PriceProperty.SetValue(value); }
	}
	private readonly Property<Color> _priceTxtColorProperty = new Property<Color>();
	public Property<Color> PriceTxtColorProperty
	{
		get { return _priceTxtColorProperty; }
	}
	public Color PriceTxtColor
	{
		get { return PriceTxtColorProperty.GetValue(); }
		set { PriceTxtColorProperty.SetValue(value); }
	}
	private readonly Property<string> _costIconProperty = new Property<string>();
	public Property<string> CostIconProperty
	{
		get { return _costIconProperty; }
	}
	public string CostIcon
	{
		get { return CostIconProperty.GetValue(); }
		set { CostIconProperty.SetValue(value); }
	}
	private readonly Property<string> _infoLabelProperty = new Property<string>();
	public Property<string> InfoLabelProperty
	{
		get { return _infoLabelProperty; }
	}
	public string InfoLabel
	{
		get { return InfoLabelProperty.GetValue(); }
		set { InfoLabelProperty.SetValue(value); }
	}
	private readonly Property<string> _infoValueProperty = new Property<string>();
	public Property<string> InfoValueProperty
	{
		get { return _infoValueProperty; }
	}
	public string InfoValue
	{
		get { return InfoValueProperty.GetValue(); }
		set { InfoValueProperty.SetValue(value); }
	}
	private readonly Property<string> _planeNameProperty = new Property<string>();
	public Property<string> PlaneNameProperty
	{
		get { return _planeNameProperty; }
	}
	public string PlaneName
	{
		get { return PlaneNameProperty.GetValue(); }
		set { PlaneNameProperty.SetValue(value); }
	}
	private readonly Property<string> _planeName1Property = new Property<string>();
	public Property<string> PlaneName1Property
	{
		get { return _planeName1Property; }
	}
	public string PlaneName1
	{
		get { return PlaneName1Property.GetValue(); }
		set { PlaneName1Property.SetValue(value); }
	}
	private readonly Property<string> _planeName2Property = new Property<string>();
	public Property<string> PlaneName2Property
	{
		get { return _planeName2Property; }
	}
	public string PlaneName2
	{
		get { return PlaneName2Property.GetValue(); }
		set { PlaneName2Property.SetValue(value); }
	}
	private readonly Property<string> _planeIconProperty = new Property<string>();
	public Property<string> PlaneIconProperty
	{
		get { return _planeIconProperty; }
	}
	public string PlaneIcon
	{
		get { return PlaneIconProperty.GetValue(); }
		set { PlaneIconProperty.SetValue(value); }
	}
	private readonly Property<string> _buyNowProperty = new Property<string>();
	public Property<string> BuyNowProperty
	{
		get { return _buyNowProperty; }
	}
	public string BuyNow
	{
		get { return BuyNowProperty.GetValue(); }
		set { BuyNowProperty.SetValue(value); }
	}
	private readonly Property<string> _noThanksProperty = new Property<string>();
	public Property<string> NoThanksProperty
	{
		get { return _noThanksProperty; }
	}
	public string NoThanks
	{
		get { return NoThanksProperty.GetValue(); }
		set { NoThanksProperty.SetValue(value); }
	}
	private readonly Property<string> _discountProperty = new Property<string>();
	public Property<string> DiscountProperty
	{
		get { return _discountProperty; }
	}
	public string Discount
	{
		get { return DiscountProperty.GetValue(); }
		set { DiscountProperty.SetValue(value); }
	}
	private readonly Property<string> _expireTimeProperty = new Property<string>();
	public Property<string> ExpireTimeProperty
	{
		get { return _expireTimeProperty; }
	}
	public string ExpireTime
	{
		get { return ExpireTimeProperty.GetValue(); }
		set { ExpireTimeProperty.SetValue(value); }
	}
	/// <summary>
	/// Rows listing the plane's stat bonuses; RefreshPlaneAttr fills them from index 0 and removes
	/// any left over from an earlier plane.
	/// </summary>
	private readonly Collection<UIPlaneAttrItem> _planeAttrs = new Collection<UIPlaneAttrItem>(false);
	public Collection<UIPlaneAttrItem> PlaneAttrs
	{
		get { return _planeAttrs; }
	}
	/// <summary>
	/// Two rows, class at index 0 and type at index 1, written by RefreshPlaneInfo.
	/// </summary>
	private readonly Collection<UIPlaneAttrItem> _planeInfos = new Collection<UIPlaneAttrItem>(false);
	public Collection<UIPlaneAttrItem> PlaneInfos
	{
		get { return _planeInfos; }
	}
    /// <summary>
    /// Plain value, not bound to the view; InitPage copies the page's plane code here so ClickBuy
    /// and PlanePurchaseSuccessPage can read it.
    /// </summary>
    public string PlaneCode { get; set; }

    /// <summary>
    /// The page is hidden before anything else, so it closes even when the plane is already owned.
    /// Purchase data is looked up again here rather than taken from the displayed Price. Only a
    /// positive day count starts the workflow; otherwise the tap does nothing more.
    /// </summary>
    public void ClickBuy()
    {
        ClickClose();
        if(!Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(PlaneCode))
        {
            Cost cost = new Cost();
            int durationDayCount = 0;
            DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPurchaseInfo(PlaneCode, ref durationDayCount, ref cost);

            if (durationDayCount > 0)
            {
                // The lambda runs as the workflow's success callback: it asks the server to buy
                // the plane for durationDayCount days on the current channel, adds the plane to
                // the local record, focuses it, and broadcasts ChangePlane with the code.
                Singleton<PurchaseWorkflow>.inst.StartPurchase(cost, () =>
                {
                    MonoSingleton<Client>.inst.Request("PurchasePlane", PlaneCode, durationDayCount, MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId());
                    Singleton<PlaneRecordMgr>.inst.AddPlaneAfterPurchaseSuccess(PlaneCode);
                    //飞机进驻
                    Han.inst.FocusPlane(PlaneCode);
                    Messenger<string>.Broadcast("ChangePlane", PlaneCode);
                });
            }
        }
    }
    /// <summary>
    /// Shared by every button; it only hides the view and changes no model state.
    /// </summary>
    public void ClickClose()
    {
		View.Hide();
    }
}

/// <summary>
/// One label, value and icon row, used by both PlaneInfos and PlaneAttrs.
/// </summary>
public class UIPlaneAttrItem : Context
{
	private readonly Property<string> _attrNameProperty = new Property<string>();
	public Property<string> AttrNameProperty
	{
		get { return _attrNameProperty; }
	}
	public string AttrName
	{
		get { return AttrNameProperty.GetValue(); }
		set { AttrNameProperty.SetValue(value); }
	}
	private readonly Property<string> _attrValueProperty = new Property<string>();
	public Property<string> AttrValueProperty
	{
		get { return _attrValueProperty; }
	}
	public string AttrValue
	{
		get { return AttrValueProperty.GetValue(); }
		set { AttrValueProperty.SetValue(value); }
	}
	private readonly Property<string> _attrIconProperty = new Property<string>();
	public Property<string> AttrIconProperty
	{
		get { return _attrIconProperty; }
	}
	public string AttrIcon
	{
		get { return AttrIconProperty.GetValue(); }
		set { AttrIconProperty.SetValue(value); }
	}
}

/// <summary>
/// Page for the purchase popup: Awake builds and binds the model once, and each OnBringIn refills
/// it from the page data.
/// </summary>
public class PlanePurchasePageLogic : BasePage
{
    /// <summary>
    /// Protected so PlanePurchaseSuccessPage can retitle it after base.OnBringIn has filled it.
    /// </summary>
    protected PlanePurchaseModel planePurchaseModel;
    /// <summary>
    /// Set by InitPage and read by both refresh methods, so InitPage must assign it before calling
    /// them.
    /// </summary>
    protected string planeCode;
    protected virtual void Awake()
    {
        planePurchaseModel = new PlanePurchaseModel(this);
        this.View.SetContext(planePurchaseModel);
    }
    public override void OnCreate(PageData data) { }
    public override void OnBringIn(PageData data)
    {
        InitPage(data);
    }

    private void InitPage(PageData data)
    {
        // The data must carry the plane code as a string under planeCode; the cast throws if the
        // value is of another type.
        planeCode = (string)data["planeCode"];
        var etc = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);

        Cost cost = new Cost();
        int durationDayCount = 0;
        // Fills cost and durationDayCount by ref; the same call is repeated in ClickBuy when the
        // player actually buys.
        DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPurchaseInfo(planeCode, ref durationDayCount, ref cost);

        planePurchaseModel.Title = LanguageManager.inst.GetValue("BuyPlane");
        planePurchaseModel.PlaneName = LocalizeUtils.GetPlaneFullName(planeCode);
        planePurchaseModel.PlaneName1 = LocalizeUtils.GetPlaneShortName(planeCode);
        planePurchaseModel.PlaneName2 = LocalizeUtils.GetPlaneName(planeCode);
        planePurchaseModel.PlaneCode = planeCode;
        planePurchaseModel.PlaneIcon = UIDataUtils.GetPlaneTexturePath(planeCode);
        planePurchaseModel.Price = cost.CostValue;
        // Price text turns to the red UI colour when CostHelper reports the cost cannot be
        // afforded, and stays white otherwise.
        planePurchaseModel.PriceTxtColor = CostHelper.IsMoneyEnough(cost) ? Color.white : UIDataUtils.RED_TXT_COLOR;
        planePurchaseModel.CostIcon = UIDataUtils.GetCostSprite(cost.CostType);
        // The discount label is the localized text whose key is the plane's Scale value written
        // with invariant culture, so the key does not change with the device locale.
        planePurchaseModel.Discount = LanguageManager.inst.GetValue(etc.Scale.ToString(System.Globalization.CultureInfo.InvariantCulture));

        RefreshPlaneInfo();
        RefreshPlaneAttr();
    }

    /// <summary>
    /// Writes the two info rows through GetOrCreateItem, so a later call updates the same row
    /// objects instead of appending new ones; no rows are removed here.
    /// </summary>
    private void RefreshPlaneInfo()
    {
        var planeInfos = planePurchaseModel.PlaneInfos;
        var etc = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);
        int idx = 0;
        //战机等级
        var item = GetOrCreateItem(planeInfos, idx);
        item.AttrName = LanguageManager.inst.GetValue("Class") + ":";
        item.AttrValue = etc.Category.ToString();
        item.AttrIcon = "Icon_Class";

        //战机类型
        idx++;
        item = GetOrCreateItem(planeInfos, idx);
        item.AttrName = LanguageManager.inst.GetValue("Type") + ":";
        item.AttrValue = LocalizeUtils.GetPlaneNature(etc.Nature);
        item.AttrIcon = UIDataUtils.GetPlaneNatureIcon(etc.Nature);
    }

    /// <summary>
    /// Builds the stat bonus list by comparing each stat computed by PlaneAttrCalc with that stat's
    /// basic value and showing the difference as a percentage.
    /// </summary>
    private void RefreshPlaneAttr()
    {
        //计算本星际战机属性
        var attrCalc = new PlaneAttrCalc(planeCode);
        // The calculator gets null tech, null equipment and level 1 before GetAttr is called
        // below, so the displayed bonuses are computed under that set-up.
        attrCalc.SetTech(null);
        attrCalc.SetEquipment(planeCode, null);
        attrCalc.SetPlaneLevel(1);

        //所有属性列表
        var spec = DataMgrSingleton<PlaneAttrMgr>.Inst.GetSpecAttr(planeCode);
        // Stats in this list are considered even when their spec value is not positive, but are
        // dropped if their final value equals the basic one.
        List<PlaneAttrType> percentAttrs = new List<PlaneAttrType>
        {
            PlaneAttrType.Armor,
            PlaneAttrType.Agility
        };
        // Stats here are shown as the absolute difference times 100 instead of relative to the
        // basic value, e.g. basic 0.05 and final 0.08 gives 0.03*100 = +3%.
        List<PlaneAttrType> percentCancelAttrs = new List<PlaneAttrType>
        {
            PlaneAttrType.CritProb,
            PlaneAttrType.eMTraceAbilityRdc,
            PlaneAttrType.CDmgRdc,
            PlaneAttrType.MDmgRdc,
            PlaneAttrType.eMLockRngRdc,
            PlaneAttrType.eMLockSpdRdc
        };
        var planeAttrs = planePurchaseModel.PlaneAttrs;
        int attrIdx = 0;
        foreach ( var attr in spec.SpecAttr)
        {
            var attrType = attr.Key;
            var isPercent = percentAttrs.Contains(attrType);
            // A stat outside percentAttrs is listed only when its spec value is above zero.
            if (attr.Value > 0 || isPercent)
            {
                var basicAttrValue = DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(attrType);
                var finalAttr = attrCalc.GetAttr(attrType);
                // The 0.0001 tolerance treats float rounding as no change; skipped stats do not
                // advance attrIdx, so the next shown stat takes this row.
                if (isPercent && Mathf.Abs(basicAttrValue - finalAttr) < 0.0001f) //此属性没有被加成
                {
                    continue; //不显示
                }

                var planeAttr = GetOrCreateItem(planeAttrs, attrIdx);
                planeAttr.AttrIcon = UIDataUtils.GetPlaneAttrIcon(attrType);
                planeAttr.AttrName = LocalizeUtils.GetPlaneAttrName(attrType) + ":";
                // Relative bonus, also used by the final else branch: basic 200 and final 230
                // gives 30/200*100 = +15%.
                if (isPercent)
                {
                    planeAttr.AttrValue = "+" + UIDataUtils.FormatFloat((finalAttr - basicAttrValue) / basicAttrValue * 100/*飞机基础属性要减去*/) + "%";
                }
                else if (percentCancelAttrs.Contains(attrType))
                {
                    planeAttr.AttrValue = "+" + UIDataUtils.FormatFloat(((finalAttr - basicAttrValue)) * 100 /*飞机基础属性要减去*/) + "%";
                }
                else
                {
                    planeAttr.AttrValue = "+" + UIDataUtils.FormatFloat((finalAttr - basicAttrValue) / basicAttrValue * 100 /*飞机基础属性要减去*/) + "%";
                }

                // attrIdx counts only rows written, so after the loop it equals the number of
                // stats shown.
                attrIdx++;
            }
        }

        // Calls Remove at the same index until Count falls to attrIdx, so rows from a previously
        // shown plane do not linger.
        for (; attrIdx < planeAttrs.Count;)
        {
            planeAttrs.Remove(attrIdx);
        }
    }
    /// <summary>
    /// Returns the row at _idx if the collection already has one, else appends a new row. Appending
    /// always adds at the end, so callers must ask for indexes in order from 0 with no gaps, as
    /// both refresh methods do.
    /// </summary>
    private UIPlaneAttrItem GetOrCreateItem(Collection<UIPlaneAttrItem> _collect, int _idx)
    {
        UIPlaneAttrItem item = null;
        if (_collect.Count > _idx)
        {
            item = _collect.GetItem(_idx);
        }
        else
        {
            item = new UIPlaneAttrItem();
            _collect.Add(item);
        }
        return item;
    }
}


/// <summary>
/// Same page content as the purchase popup, with only the title replaced after base.OnBringIn has
/// filled the model and set the PlaneCode read here.
/// </summary>
public class PlanePurchaseSuccessPage : PlanePurchasePageLogic
{
    public override void OnBringIn(PageData data)
    {
        base.OnBringIn(data);
        var etc = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planePurchaseModel.PlaneCode);
        // A non-zero Duration selects the hire wording; zero selects the purchase wording.
        if(etc.Duration != 0)
        {
            planePurchaseModel.Title = LanguageManager.inst.GetValue("HireSuccess");
        }
        else
        {
            planePurchaseModel.Title = LanguageManager.inst.GetValue("PurchaseSuccess");
        }
    }
}

/// <summary>
/// Variant for a pushed plane offer whose buy button does not start the purchase itself but passes
/// the tap to OnTapBuyHandle.
/// </summary>
public class PushPlanePurchaseModel : PlanePurchaseModel
{
    public PushPlanePurchaseModel(BasePage page) : base(page)
    {
    }

    public System.Action OnTapBuyHandle;  //监听点击或者购买成功事件

    /// <summary>
    /// Closes the page first, then calls the handler if one is set; with no handler the tap only
    /// closes the page.
    /// </summary>
    public void ClickBuyPushPlane()
    {
        ClickClose();
        if (OnTapBuyHandle != null)
        {
            OnTapBuyHandle();
        }
    }
}
