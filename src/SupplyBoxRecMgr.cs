/*
 * Keeps the player's supply-box bonus records, parsed from a JSON object, and sends box purchase
 * requests to the server. ParseSupplyBoxRecData replaces the whole set on each call: a key of the
 * form "Class-ID" becomes a SupplyBoxObject holding its integer amount, stored under the original
 * key. GetSupplyBoxBonus then hands out a new list of those objects. PurchaseSupplyBox turns the
 * enum value into a lowercase name and passes it to the client's "PurchaseSupplyBox" request.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using MyDebug;
using Debug = MyDebug.Debug;

public class SupplyBoxRecMgr {
    private static SupplyBoxRecMgr _inst = null;
    public static SupplyBoxRecMgr Inst {
        get {
            // The instance is created on first access, with no locking.
            if (_inst == null) {
                _inst = new SupplyBoxRecMgr();
            }

            return _inst;

        }
    }

    private Dictionary<string, SupplyBoxObject> supplyBoxRecObj;

    public SupplyBoxRecMgr() {
        supplyBoxRecObj = new Dictionary<string, SupplyBoxObject>();
    }

    /// <summary>
    /// 获取玩家的补给箱效果的列表
    /// </summary>
    /// <returns>The supply box bonus.</returns>
    public List<SupplyBoxObject> GetSupplyBoxBonus() {
        // The dictionary is set in the constructor and is only cleared after that, so this branch
        // runs and returns a new list; adding or removing items in that list does not change the
        // stored records.
        if (null != supplyBoxRecObj) {
            List<SupplyBoxObject> sbOList = new List<SupplyBoxObject>(supplyBoxRecObj.Values);
            return sbOList;
        } else {
            Debug.LogError("SupplyBox Bonus List Is Null!!!");
            return null;
        }
    }
    /// <summary>
    /// 解析补给箱的效果列表
    /// </summary>
    /// <param name="data">Data.</param>
    public void ParseSupplyBoxRecData(string data) {
        // The records are cleared before parsing, so text that does not deserialize to an object
        // leaves them empty rather than stale.
        supplyBoxRecObj.Clear();
        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
        if (null != dic) {
            foreach (var pair in dic) {
                SupplyBoxObject sbO = new SupplyBoxObject();
                // A key such as "X-12" gives the class name "X" and objectID "12". The first part
                // must name a SupplyBox_Market_Class member or Enum.Parse throws, and a key
                // without '-' makes cate[1] throw.
                string[] cate = pair.Key.Split(new char[] { '-' });
                sbO.mainClass = (SupplyBox_Market_Class)System.Enum.Parse(typeof(SupplyBox_Market_Class), cate[0]);
                sbO.objectID = cate[1];
                // The value is read through ToString, so a JSON number or a numeric string both
                // parse.
                sbO.amout = int.Parse(pair.Value.ToString());
                // 获取补给箱BonusID , & Amount
                supplyBoxRecObj[pair.Key] = sbO;
            }
        }
    }

    /// <summary>
    /// 购买指定补给箱
    /// </summary>
    /// <param name="type">Type.</param>
    public void PurchaseSupplyBox(SupplyBoxType type) {
        // Each known type sends its own lowercase name as the only request argument; any other
        // value only logs an error.
        switch (type) {
            case SupplyBoxType.large:
                MonoSingleton<Client>.inst.Request("PurchaseSupplyBox", new object[] { "large" });
                break;
            case SupplyBoxType.top:
                MonoSingleton<Client>.inst.Request("PurchaseSupplyBox", new object[] { "top" });
                break;
            case SupplyBoxType.super:
                MonoSingleton<Client>.inst.Request("PurchaseSupplyBox", new object[] { "super" });
                break;
            default:
                Debug.LogError("this type of supplyBox isnt eixst!! => " + type.ToString());
                break;
        }
    }
}
