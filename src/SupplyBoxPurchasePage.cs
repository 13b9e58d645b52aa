/*
 * Confirmation page for buying a supply box at a single cost. SetBoxInfo must be called before the
 * purchase button is tapped: it stores the box type and cost and fills the bound title, icons,
 * price, price colour, least-gold line, contents summary and value label. OnTapPurchase passes the
 * cost to PurchaseWorkflow, whose callback asks SupplyBoxRecMgr to buy the box. Success later
 * arrives as the "SupplyBoxPurchaseSuc" message, which closes this page and opens the bonus popup.
 * The listener lives from Awake to OnDestroy, not just while the page is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupplyBoxPurchasePage : BasePage
{
    /// <summary>
    /// Every bindable value below is a plain wrapper over the readonly EZData.Property that the
    /// view binds to.
    /// </summary>
    public string Title
    {
        get { return TitleProperty.GetValue(); }

        set { TitleProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string BoxInfo
    {
        get { return BoxInfoProperty.GetValue(); }

        set { BoxInfoProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateBoxInfoProperty = new EZData.Property<string>();
    public EZData.Property<string> BoxInfoProperty
    {
        get { return _privateBoxInfoProperty; }
    }

    public string BoxIcon
    {
        get { return BoxIconProperty.GetValue(); }

        set { BoxIconProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateBoxIconProperty = new EZData.Property<string>();
    public EZData.Property<string> BoxIconProperty
    {
        get { return _privateBoxIconProperty; }
    }

    public int CostVal
    {
        get { return CostValProperty.GetValue(); }

        set { CostValProperty.SetValue(value); }
    }

    readonly EZData.Property<int> _privateCostValProperty = new EZData.Property<int>();
    public EZData.Property<int> CostValProperty
    {
        get { return _privateCostValProperty; }
    }

    public Color CostValColor
    {
        get { return CostValColorProperty.GetValue(); }

        set { CostValColorProperty.SetValue(value); }
    }

    readonly EZData.Property<Color> _privateCostValColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> CostValColorProperty
    {
        get { return _privateCostValColorProperty; }
    }

    public string CostIcon
    {
        get { return CostIconProperty.GetValue(); }

        set { CostIconProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateCostIconProperty = new EZData.Property<string>();
    public EZData.Property<string> CostIconProperty
    {
        get { return _privateCostIconProperty; }
    }

    public string BoxInfo_Gold
    {
        get { return BoxInfo_GoldProperty.GetValue(); }

        set { BoxInfo_GoldProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateBoxInfo_GoldProperty = new EZData.Property<string>();
    public EZData.Property<string> BoxInfo_GoldProperty
    {
        get { return _privateBoxInfo_GoldProperty; }
    }

    public string ValueScale
    {
        get { return ValueScaleProperty.GetValue(); }

        set { ValueScaleProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateValueScaleProperty = new EZData.Property<string>();
    public EZData.Property<string> ValueScaleProperty
    {
        get { return _privateValueScaleProperty; }
    }

    /// <summary>
    /// Set by SetBoxInfo and read by the purchase and success handlers.
    /// </summary>
    private SupplyBoxType boxType;
    private Cost cost;
    /// <summary>
    /// This list is reused: it is cleared and refilled with the single cost on every tap.
    /// </summary>
    private List<Cost> priceList = new List<Cost>();

    private void Awake()
    {
        Messenger.AddListener("SupplyBoxPurchaseSuc", SupplyBoxPurchaseSuc);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("SupplyBoxPurchaseSuc", SupplyBoxPurchaseSuc);
    }

    public override void OnCreate(PageData data)
    {
    }
    private void SupplyBoxPurchaseSuc()
    {
        // The page closes before the popup opens. The popup title key is "SupplyBox_" plus the
        // enum name, so a type X gives "SupplyBox_X", while SetBoxInfo's title key is
        // "SupplyBox_X1".
        ClickClose();
        //dialog show bonus
        PageData data = PageData.Hash(
                        "block", true,
                        "title", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SupplyBox_" + boxType),
                        "bonusList", SupplyBoxRecMgr.Inst.GetSupplyBoxBonus());
        MonoSingleton<PageController>.inst.ShowPopPage("SupplyBonusPage", data);
    }
    public void ClickClose()
    {
        Hide();
    }

    public void OnTapPurchase()
    {
        priceList.Clear();
        priceList.Add(cost);
        Singleton<PurchaseWorkflow>.inst.StartPurchase(priceList, () =>
        {
            // Purchase runs only when PurchaseWorkflow invokes this callback.
            Purchase();
        });
    }
    private void Purchase()
    {
        SupplyBoxRecMgr.Inst.PurchaseSupplyBox(boxType);
    }
    public void SetBoxInfo(SupplyBoxType _boxType, Cost _cost)
    {
        boxType = _boxType;
        cost = _cost;
        BoxIcon = UIDataUtils.GetSupplyBoxSprite(boxType);
        CostIcon = UIDataUtils.GetCostSprite(_cost.CostType);
        CostVal = _cost.CostValue;
        // White when CostHelper reports enough currency for the cost, red otherwise.
        CostValColor = CostHelper.IsMoneyEnough(_cost, false) ? Color.white : UIDataUtils.RED_TXT_COLOR;
        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(string.Format("SupplyBox_{0}1", _boxType.ToString()));
        // The gold amount from SupplyBoxDataMgr, then a space, then the localized gold name.
        BoxInfo_Gold = DataMgrSingleton<SupplyBoxDataMgr>.Inst.GetLeastGold(boxType) + " " + LocalizeUtils.GetCostTypeName(CostType.gold);
        BoxInfo = GetSupplyBoxInfo(_boxType);
        ValueScale = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SupplyBoxValueScale", UIDataUtils.GetSupplyBoxValueScale(boxType));
    }

    private string GetSupplyBoxInfo(SupplyBoxType boxtype)
    {
        string[] supplyBpLevel = DataMgrSingleton<SupplyBoxDataMgr>.Inst.GetSupplyInfo(boxtype);
        // Index i of the supply info is the count for category S, A, B and C in that order; later
        // entries have no category.
        PlaneCategory[] levelDesignStr = new PlaneCategory[] { PlaneCategory.S, PlaneCategory.A, PlaneCategory.B, PlaneCategory.C };


        string ret = string.Empty;
        for (int i = 0; i < supplyBpLevel.Length; ++i)
        {
            int num = 0;
            // Entries that are not integers, are zero or negative, or lie past index 3 are
            // skipped. Example: ["2","0","x","5"] gives two lines, 2 with S and 5 with C.
            if (int.TryParse(supplyBpLevel[i], out num))
            {
                if (num > 0 && i < levelDesignStr.Length)
                {
                    ret += MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SupplyBoxBpInfo", num, levelDesignStr[i]) + "\n";
                }
            }
        }

        // Drops the final newline; an empty or fully skipped array gives an empty string.
        return ret.TrimEnd('\n');
    }
}
