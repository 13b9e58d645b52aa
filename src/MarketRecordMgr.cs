/*
 * Tracks whether the market's current ID differs from the last one saved in the local user
 * profile, and sends purchase and refresh requests through the client. It also holds market items
 * parsed from JSON under keys of the form type-id, which the two-argument lookup rebuilds.
 * MarketFreshed stays true from setting a new MarketCurID until UpdateMarketLastID saves it.
 */
using MyDebug;
using System;
using System.Collections.Generic;
using System.Reflection;
using XLua;

[Hotfix]
public class MarketRecordMgr : Singleton<MarketRecordMgr> {
    const string SMarketLastID = "MarketLastID";

    double _MarketCurID;
    public double MarketCurID {
        get {
            return _MarketCurID;
        }
        set {
            _MarketCurID = value;
            
            // Both sides are compared as strings. The saved value defaults to empty, which no
            // double's ToString equals, so the first ID ever set counts as fresh.
            if(MonoSingleton<LocalUserProfileManager>.inst.GetString(SMarketLastID,string.Empty) != _MarketCurID.ToString()) {
                marketFreshed = true;
            } else {
                marketFreshed = false;
            }
        }
    }

    bool marketFreshed;
    public bool MarketFreshed {
        get {
            return marketFreshed;
        }
    }

    Dictionary<string,MarketRecItem> recItemList;
    public MarketRecordMgr() {
        recItemList = new Dictionary<string,MarketRecItem>();
    }


    public void UpdateMarketLastID() {
        MonoSingleton<LocalUserProfileManager>.inst.SetString(SMarketLastID,MarketCurID.ToString());
        marketFreshed = false;
    }

    /// <summary>
    /// 市场购买
    /// </summary>
    public void MarketPurchase(string itemID) {

        MonoSingleton<Client>.inst.Request("MarketPurchase",itemID);
    }

    public void MarketFresh() {
        MonoSingleton<Client>.inst.RequestWithoutMask("MarketFresh");
    }

    public MarketRecItem GetMarketRecItem(string itemID) {
        if(recItemList.ContainsKey(itemID))
            return recItemList[itemID];
        return null;
    }

    public MarketRecItem GetMarketRecItem(SupplyBox_Market_Class type,string id) {
        string key = type.ToString() + "-" +  id;
        if(recItemList.ContainsKey(key))
            return recItemList[key];
        return null;
    }

    public List<MarketRecItem> getRecItemList() {
        // Built anew on each call, so changing the returned list leaves the stored map untouched.
        var retlist = new List<MarketRecItem>(recItemList.Values);
        return retlist;
    }

    public void ParseRecMarketItem(string json) {
        // Cleared first, so null, empty or non-object JSON leaves the map empty.
        recItemList.Clear();
        if(!string.IsNullOrEmpty(json)) {
            var dic = MiniJSON.Json.Deserialize(json) as Dictionary<string,object>;
            if(dic != null) {
                foreach(var pair in dic) {
                    var key = pair.Key;
                    var type_objectID = key.Split(new char[] { '-' });

                    var itemDic = (Dictionary<string,object>)pair.Value;
                    var item = new MarketRecItem();
                    // The key's first hyphen-separated part must name a SupplyBox_Market_Class
                    // member and the second becomes objectID; any further parts are ignored.
                    item.mainClass = (SupplyBox_Market_Class)Enum.Parse(typeof(SupplyBox_Market_Class),type_objectID[0]);
                    item.objectID = type_objectID[1];

                    // Reflection copies each public field whose name appears in the entry,
                    // converted to that field's type, so JSON names must match field names such as
                    // stock, amout and rec exactly.
                    var itemfields = item.GetType().GetFields();
                    foreach(var field in itemfields) {
                        if(itemDic.ContainsKey(field.Name)) {
                            field.SetValue(item,CYBEVIO.Utils.ReadType(itemDic[field.Name],field.FieldType));
                        }
                    }

                    recItemList[key] = item;
                }
            }
        }
    }

}


public class MarketRecItem {
    public SupplyBox_Market_Class mainClass;
    public string objectID;

    public int stock;
    public int amout;
    public CostType costType;
    public int cost;
    public int rec;

    public override string ToString() {
        return string.Format(@"[MarketRecItem: mainClass={0}, objectID={1},stock={2}, amout={3},costType={4}, cost={5},rec={6}"
            ,mainClass.ToString(),objectID,stock.ToString(),amout.ToString(),costType.ToString(),cost.ToString(),rec.ToString());
    }

    public bool OverSale() {
        // True once rec reaches stock; for example stock 5 with rec 5 gives true, and stock 5 with
        // rec 4 gives false.
        if(rec >= stock)
            return true;
        return false;
    }
}
