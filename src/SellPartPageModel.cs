/*
 * Backs the sell-part popup with bindable text properties and a sell count. Refresh(CostType)
 * selects the part and resets the count to 1. The add and subtract taps step the count and re-run
 * Refresh(). The sell tap asks PartsRecordMgr to sell that many, broadcasts "SellPartSuccess" on
 * success and hides the page. Every Refresh() re-reads the owned count and the price, so the shown
 * figures follow the records.
 */
using EZData;
using MyDebug;
using UnityEngine;
using Debug = MyDebug.Debug;

public class SellPartPageModel : CommonModel 
{
    /// <summary>
    /// Page that ClickClose hides; it is supplied once by the constructor.
    /// </summary>
    private BasePage View;
    public CostType partType;

    public SellPartPageModel(BasePage page)
    {
        this.View = page;
    }

    private readonly Property<string> _privatePartIconProperty = new Property<string>();
    public Property<string> PartIconProperty
    {
        get {
            return this._privatePartIconProperty;
        }
    }
    public string PartIcon
    {
        get
        {
            return this.PartIconProperty.GetValue();
        }

        set
        {
            this.PartIconProperty.SetValue(value);
        }
    }



    private readonly Property<string> _privateCostIconProperty = new Property<string>();
    public Property<string> CostIconProperty
    {
        get {
            return this._privateCostIconProperty;
        }
    }
    public string CostIcon
    {
        get
        {
            return this.CostIconProperty.GetValue();
        }

        set
        {
            this.CostIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateCostValueProperty = new Property<string>();
    public Property<string> CostValueProperty
    {
        get {
            return this._privateCostValueProperty;
        }
    }
    public string CostValue
    {
        get
        {
            return this.CostValueProperty.GetValue();
        }

        set
        {
            this.CostValueProperty.SetValue(value);
        }
    }



    private readonly Property<string> _privatePartHintProperty = new Property<string>();
    public Property<string> PartHintProperty
    {
        get {
            return this._privatePartHintProperty;
        }
    }
    public string PartHint
    {
        get
        {
            return this.PartHintProperty.GetValue();
        }

        set
        {
            this.PartHintProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSellStatusProperty = new Property<string>();
    public Property<string> SellStatusProperty
    {
        get {
            return this._privateSellStatusProperty;
        }
    }
    public string SellStatus
    {
        get
        {
            return this.SellStatusProperty.GetValue();
        }

        set
        {
            this.SellStatusProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSellHintProperty = new Property<string>();
    public Property<string> SellHintProperty
    {
        get {
            return this._privateSellHintProperty;
        }
    }
    public string SellHint
    {
        get
        {
            return this.SellHintProperty.GetValue();
        }

        set
        {
            this.SellHintProperty.SetValue(value);
        }
    }


    /// <summary>
    /// Owned count of the current part, re-read from PartsRecordMgr on every Refresh().
    /// </summary>
    public int ownAmount = 1;
    /// <summary>
    /// Count to sell. The taps keep it within 1..ownAmount, but Refresh() clamps it to
    /// 0..ownAmount, so with none owned it settles at 0.
    /// </summary>
    public int sellAmount = 1;

    public void OnTapAdd()
    {
        Debug.Log("OnTapSub");
        // A step past the owned count is undone at once: owning 3 with 3 selected, a tap stays at
        // 3.
        sellAmount++;
        if (sellAmount > ownAmount)
            sellAmount = ownAmount;
        Refresh();
    }

    public void OnTapSub()
    {
        Debug.Log("OnTapSub");
        // The floor here is 1, but Refresh() then clamps to ownAmount, so owning 0 turns it back
        // to 0.
        sellAmount--;
        if (sellAmount < 1)
            sellAmount = 1;
        Refresh();
    }

    public void OnTapSell()
    {
        Debug.Log("OnTapSell");
        var result = PartsRecordMgr.Inst.SellPart(partType, sellAmount);
        if (result)
        {
            Messenger.Broadcast("SellPartSuccess");
        }
        // The page closes whether or not the sale succeeded.
        ClickClose();
    }

    public void ClickClose()
    {
        Debug.Log("OnTapClose");
        View.Hide();
    }

    public void Refresh(CostType partType)
    {
		this.partType = partType;
        // Each newly opened part starts at a count of 1, before the clamp in Refresh().
        sellAmount = 1;
        Refresh();
    }

    public void Refresh()
    {
        ownAmount = PartsRecordMgr.Inst.GetPartNum(partType);
        // The owned count may have dropped since the last refresh: owning 2 with 5 selected shows
        // 2.
        sellAmount = Mathf.Clamp(sellAmount, 0, ownAmount);

        Title = "* " + partType;

        var partCfg = DataMgrSingleton<PartsDataMgr>.Inst.GetSellPartPrice(partType);
        CostIcon = UIDataUtils.GetCostSprite(partCfg.CostType);
        // Total price is unit price times count: a unit price of 20 with 3 selected shows "60".
        CostValue = "" + partCfg.CostValue * sellAmount;

        PartIcon = UIDataUtils.GetCostSprite(partType);

        SellHint = "* 出售获得:";
        PartHint = "* 发动机上的固定材料";
        // Shown as selected over owned, e.g. "2/5".
        SellStatus = sellAmount + "/" + ownAmount;
    }
}
