/*
 * Drives the market page. It creates a MarketModel, binds it to the view, and mirrors
 * MarketRecordMgr's record list into the model's Table rows. Rows are refreshed when the page is
 * enabled and whenever a "MarketFresh" message arrives. A one-second repeating timer counts down
 * to the next daily refresh and asks MarketRecordMgr to refresh once that time has passed.
 * FreshMarketModelItem turns each record into display fields, and MarketModelItem.MarketPurchase
 * later reads the same record back when a row is bought.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MarketPageLogic : CommonPage
{
    /// <summary>
    /// Refresh interval in seconds: 24 * 60 * 60 = 86400, one day.
    /// </summary>
    private const double freshGap = 24 * 60 * 60;
    private MarketModel marketModel;
    /// <summary>
    /// Time base for the countdown. It is copied from MarketRecordMgr.MarketCurID at each refresh
    /// and compared with server time in FreshTimesOnPage.
    /// </summary>
    private double lastFreshSeconds;

    /// <summary>
    /// Values stored in MarketModelItem.ItemState. They start at 1, so the int default 0 matches
    /// neither state.
    /// </summary>
    public enum MarketItemState
    {
        CanBuy = 1,
        SoldOut = 2
    }

    void Awake()
    {
        marketModel = new MarketModel();
        this.View.SetContext(marketModel);
        // The listener is removed only in OnDestroy, so records are refreshed on the message even
        // while the page is disabled.
        Messenger.AddListener("MarketFresh", MarketFreshListener);
    }


    void OnEnable()
    {
        // First call runs at once, then every second. OnDisable cancels it by the same method-name
        // string, so a rename must change both places.
        this.InvokeRepeating("FreshTimesOnPage", 0f, 1f);
        FreshMarketItems();
    }

    private void OnDisable()
    {
        CancelInvoke("FreshTimesOnPage");
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("MarketFresh", MarketFreshListener);
    }

    private void MarketFreshListener()
    {
        FreshMarketItems();
    }

    public override void InitPage()
    {
        marketModel.Title = LanguageManager.inst.GetValue("Market");
    }

    /// <summary>
    /// Rebuilds the rows in place: it reuses existing Table rows by index, adds rows when there are
    /// more records, and removes extra rows afterwards. This keeps row i in step with record i.
    /// </summary>
    private void FreshMarketItems()
    {
        lastFreshSeconds = MarketRecordMgr.inst.MarketCurID;
        List<MarketRecItem> itemList = MarketRecordMgr.inst.getRecItemList();
        int index = 0;
        marketModel.ItemsNum = itemList.Count;
        for (int i = 0; i < itemList.Count; i++)
        {
            MarketModelItem marketModelItem = null;
            // Rows already in the table are reused, so FreshMarketModelItem must overwrite every
            // field a previous record may have set.
            if (marketModel.Table.Count > i)
            {
                marketModelItem = marketModel.Table.GetItem(i) as MarketModelItem;
            }
            else
            {
                marketModelItem = new MarketModelItem();
                marketModel.Table.Add(marketModelItem);
            }
            FreshMarketModelItem(marketModelItem, itemList[i]);
            index++;
        }

        // Here index equals the record count, and each Remove at that index shrinks Table by one.
        // Example: 5 rows and 3 records remove the row at index 3 twice. An empty list removes
        // every row.
        while (index < marketModel.Table.Count)
        {
            marketModel.Table.Remove(index);
        }
    }

    /// <summary>
    /// Copies one record into a row. Shared fields are set first, then defaults are reset, then the
    /// switch on mainClass fills the class-specific icons and name, and the sold-out check runs
    /// last.
    /// </summary>
    private void FreshMarketModelItem(MarketModelItem marketModelItem, MarketRecItem item)
    {
        marketModelItem.marketRecItem = item;
        marketModelItem.MarketItemType = (int)item.mainClass;
        // Example: a stock of 5 with rec 2 leaves 3; a rec at or above stock gives zero or less
        // and marks the row sold out.
        int stock = item.stock - item.rec;
        marketModelItem.Stock = stock;
        marketModelItem.CostIcon = UIDataUtils.GetCostSprite(item.costType);
        // Example: a base cost of 100 with rec 0 gives 100, and with rec 2 gives 300.
        int cost = item.cost * (item.rec + 1);
        marketModelItem.Cost = cost;
        marketModelItem.CostTxtColor = CostHelper.IsMoneyEnough(new Cost(item.costType, cost)) ? Color.white : UIDataUtils.RED_TXT_COLOR;
        if (marketModelItem.Stock <= 0)
        {
            marketModelItem.ItemState = (int)MarketItemState.SoldOut;
        }
        else
        {
            marketModelItem.ItemState = (int)MarketItemState.CanBuy;
        }
        marketModelItem.Amout = item.amout;

        // Reset to defaults before the switch, so a reused row does not keep icons from a record
        // of another class.
        marketModelItem.GlowIcon = "Glow_White";
        marketModelItem.GlowIconScale = Vector3.one;
        marketModelItem.GlowIconColor = UIDataUtils.ConvertColor(153, 222, 255, 255);
        marketModelItem.CADIcon = string.Empty;
        marketModelItem.CADIconScale = Vector3.zero;

        marketModelItem.ItemSpriteName = string.Empty;
        marketModelItem.IconAngle = Vector3.zero;
        marketModelItem.IconScale = Vector3.zero;

        marketModelItem.IconTex = string.Empty;
        marketModelItem.IconTexAngle = Vector3.zero;
        marketModelItem.IconTexScale = Vector3.zero;

        marketModelItem.ShowGrade = false;
        marketModelItem.ShowNatureIcon = false;

        // Classes not listed in any case keep the reset defaults and their previous ItemName and
        // TabIcon.
        switch (item.mainClass)
        {
            case SupplyBox_Market_Class.Cannon:
            case SupplyBox_Market_Class.Missile:
                marketModelItem.ItemName = LocalizeUtils.GetWeaponName(item.objectID);
                marketModelItem.TabIcon = "Tab_Bg_1";
                marketModelItem.IconTex = "Texture/Weapons/" + UIDataUtils.GetWeaponSprite(item.objectID);
                marketModelItem.IconTexAngle = new Vector3(0, 0, 65);
                marketModelItem.IconTexScale = new Vector3(0.55f, 0.55f, 0.55f);
                break;
            case SupplyBox_Market_Class.CAD:
                marketModelItem.CADIcon = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneBlueprintTexture(item.objectID);
                marketModelItem.CADIconScale = new Vector3(0.7f, 0.7f, 0.7f);
                marketModelItem.TabIcon = "Tab_Bg_1";

                marketModelItem.ShowGrade = true;
                PlaneEtcInfo planeInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(item.objectID);
                marketModelItem.Grade = UIDataUtils.GetBlueprintCategoryIcon(planeInfo.Category);
                marketModelItem.CategoryColor = UIDataUtils.GetBlueprintCategoryIconColor(planeInfo.Category);

                marketModelItem.ItemName = LocalizeUtils.GetPlaneShortName(item.objectID);
                break;
            case SupplyBox_Market_Class.P:
                // Enum.Parse throws ArgumentException when objectID is not a CostType name, so P
                // and T records need an objectID that is one.
                CostType costType1 = (CostType)Enum.Parse(typeof(CostType), item.objectID);
                marketModelItem.ItemSpriteName = UIDataUtils.GetCostSprite(costType1);
                marketModelItem.IconScale = new Vector3(1.5f, 1.5f, 1.5f);
                marketModelItem.TabIcon = "Tab_Bg_1";
                marketModelItem.ItemName = LanguageManager.inst.GetValue("CostName_" + item.objectID);
                break;
            case SupplyBox_Market_Class.T:
                CostType costType2 = (CostType)Enum.Parse(typeof(CostType), item.objectID);
                marketModelItem.ItemSpriteName = UIDataUtils.GetCostSprite(costType2);
                marketModelItem.IconScale = new Vector3(1, 1, 1);
                marketModelItem.TabIcon = "Tab_Bg_1";
                // T records use one fixed name key whatever their objectID is, unlike P records.
                marketModelItem.ItemName = LanguageManager.inst.GetValue("RawMat_T1");
                break;
            case SupplyBox_Market_Class.E:
                {
                    // objectID must contain at least one underscore, otherwise arr[1] throws. That
                    // second field picks which suffix is appended before the ID is split into type
                    // and level.
                    string[] arr = item.objectID.Split('_');
                    string natureType = "_1_1_0";
                    if (arr[1] == "3")
                    {
                        natureType = "_1_1_1";
                    }
                    EquipmentRecordIndexDetail equipDetail = EquipmentRecordIndexDetail.DissectToDetail(item.objectID + natureType);
                    marketModelItem.IconTex = UIDataUtils.GetEquipmentIconPath(equipDetail.equipType, equipDetail.level, 0);
                    // Crane and engine icons are turned 120 degrees on Z; other types keep a zero
                    // angle.
                    switch (equipDetail.equipType)
                    {
                        case EquipmentType.armor:
                            marketModelItem.IconTexAngle = Vector3.zero;
                            break;
                        case EquipmentType.crane:
                            marketModelItem.IconTexAngle = new Vector3(0, 0, 120);
                            break;
                        case EquipmentType.engine:
                            marketModelItem.IconTexAngle = new Vector3(0, 0, 120);
                            break;
                        case EquipmentType.radar:
                            marketModelItem.IconTexAngle = Vector3.zero;
                            break;
                    }
                    // Both the row background and the glow sprite follow the equipment level.
                    marketModelItem.TabIcon = UIDataUtils.GetEquipmentBgSprite2(equipDetail.level);
                    marketModelItem.GlowIcon = UIDataUtils.GetEquipmentBgSprite3(equipDetail.level);
                    switch (equipDetail.level)
                    {
                        case 1:
                            break;
                        case 2:
                            marketModelItem.GlowIconScale = Vector3.one;
                            break;
                        case 3:
                            break;
                        default:
                            break;
                    }
                    marketModelItem.GlowIconScale = Vector3.zero;
                    marketModelItem.IconTexScale = new Vector3(0.75f, 0.75f, 0.75f);
                    marketModelItem.ItemName = LanguageManager.inst.GetValue(equipDetail.equipType.ToString() + "_" + equipDetail.level.ToString());
                }
                break;
        }
        // Runs after the switch so that sold-out rows always get Tab_Bg, overriding whatever the
        // switch chose.
        if(marketModelItem.ItemState == (int)MarketItemState.SoldOut)
        {
            marketModelItem.TabIcon = "Tab_Bg";
        }
    }

    /// <summary>
    /// Runs every second while the page is enabled. Example: lastFreshSeconds 1000 with a server
    /// time of 50000 leaves 1000 + 86400 - 50000 = 37400 seconds.
    /// </summary>
    void FreshTimesOnPage()
    {
        double timeNow = TimeManager.inst.ServerTimeZoomNow;
        double timeToFresh = lastFreshSeconds + freshGap - timeNow;
        // While the value stays negative, MarketFresh is called again on every tick; the countdown
        // text is still written below with the negative value.
        if (timeToFresh < 0)
        {
            MarketRecordMgr.inst.MarketFresh();
        }
        marketModel.NextFreshTime = LanguageManager.inst.GetValue("NextFreshTime") + TimeFormatter.FormatTime(timeToFresh);
    }
}
