/*
 * Gold exchange page and its model, a collection of GoldExchangeItemModel rows bound to the view.
 * The page rebuilds the rows from the exchange config when enabled after its first start and on
 * every "UserProfileUpdate" message. It reuses existing rows by position, appends new ones as
 * needed, and then asks the grid to reposition.
 */
using EZData;
using MyDebug;
using System.Collections.Generic;
using UnityEngine;

public class GoldExchangePageModel : Context
{
    private readonly Collection<GoldExchangeItemModel> _privateTable = new Collection<GoldExchangeItemModel>(false);
    public Collection<GoldExchangeItemModel> Table
    {
        get
        {
            return this._privateTable;
        }
    }
}

public class GoldExchangePageLogic : CommonPage
{
    private GoldExchangePageModel model;
    public UIGrid grid;

    void Awake()
    {
        model = new GoldExchangePageModel();
        View.SetContext(model);
        Messenger.AddListener("UserProfileUpdate", InitPage);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("UserProfileUpdate", InitPage);
    }

    void OnEnable()
    {
        // The first fill is left to the base page's start-up path, so only later enables rebuild
        // here.
        if (started)
        {
            InitPage();
        }
    }

    public override void InitPage()
    {
        FestivalShopAddDataMgr.FestivalShopAddCfgItem cfgItem = DataMgrSingleton<FestivalShopAddDataMgr>.Inst.GetShopAddition();
        Dictionary<string, GoldExchange> data = DataMgrSingleton<GoldExchangeDataMgr>.Inst.GetExchangeData();
        int i = 0;
        foreach (KeyValuePair<string, GoldExchange> kv in data)
        {
            GoldExchangeItemModel item;
            // Rows are reused by index so the bound view items stay in place. Extra rows left from
            // a longer earlier list are not removed.
            if (model.Table.Count > i)
            {
                item = model.Table.GetItem(i);
            }
            else
            {
                item = new GoldExchangeItemModel();
                model.Table.Add(item);
            }
            item.TargetAmount = kv.Value.gold;
            // The bonus is looked up by the exchange's index, so an index beyond the end of
            // goldAdd throws.
            item.AddCount = cfgItem.goldAdd[kv.Value.index];
            item.Diamond = kv.Value.diamond;
            // The color reflects the diamonds owned at rebuild time, which is why a profile update
            // triggers a rebuild.
            item.DiamondTxtColor = (CostHelper.GetOwnVal(CostType.diamond) >= kv.Value.diamond) ? Color.white : UIDataUtils.RED_TXT_COLOR;
            item.id = kv.Key;
            item.ItemSpriteName = UIDataUtils.GetGoldSprite(kv.Key);
            item.ItemName = LocalizeUtils.GetExchangeGoldName(kv.Key);
            item.BKGSprite = "Tab_Bg_1";
            i++;
        }
        // Each rebuild marks the grid for a new layout, because rows may have been added.
        grid.repositionNow = true;
    }
}
