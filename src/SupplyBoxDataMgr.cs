/*
 * Loads the "supplyBox" JSON config into three SupplyBoxParams, one each for the large, top and
 * super boxes, and answers cost, display-text and minimum-gold queries by SupplyBoxType.
 * ParseBoxParams reads "<name>BoxParam" for capacity, text, cost and cost type. It then scans
 * "<name>BoxStatic" for the first object whose key is "Pay-Gold" and keeps the first number of its
 * "amout" as leastGold. Unknown types log an error and fall back to an empty Cost, {"0","0"} or 0.
 */
using System;
using System.Collections.Generic;
using MyDebug;

public class SupplyBoxDataMgr : DataMgrSingleton<SupplyBoxDataMgr>
{
    private SupplyBoxParams largeBoxParams = new SupplyBoxParams();
    private SupplyBoxParams topBoxParams = new SupplyBoxParams();
    private SupplyBoxParams superBoxParams = new SupplyBoxParams();

    protected override void LoadConfig()
    {
        LoadSupplyBox();
    }

    public Cost GetSupplyCost(SupplyBoxType type)
    {
        // For an unmatched type the freshly made Cost is returned without any value set.
        Cost cost = new Cost();
        switch (type)
        {
            case SupplyBoxType.large:
                cost.SetValue(largeBoxParams.costType, largeBoxParams.cost);
                break;

            case SupplyBoxType.top:
                cost.SetValue(topBoxParams.costType, topBoxParams.cost);
                break;

            case SupplyBoxType.super:
                cost.SetValue(superBoxParams.costType, superBoxParams.cost);
                break;

            default:
                Debug.LogError("this type of supplyBox isnt exist!! =>" + type.ToString());
                break;
        }
        return cost;
    }

    public string[] GetSupplyInfo(SupplyBoxType type)
    {
        // This default survives only for an unmatched type; an empty showText splits into a
        // one-element array holding "".
        string[] strArr = new string[] { "0", "0" };
        switch (type)
        {
            case SupplyBoxType.large:
                strArr = largeBoxParams.showText.Split(',');
                break;

            case SupplyBoxType.top:
                strArr = topBoxParams.showText.Split(',');
                break;

            case SupplyBoxType.super:
                strArr = superBoxParams.showText.Split(',');
                break;

            default:
                Debug.LogError("this type of supplyBox isnt exist!! =>" + type.ToString());
                break;
        }
        return strArr;
    }

    private void LoadSupplyBox()
    {
        var str = ConfigDataHelper.ReadFileContent("supplyBox");
        var dict = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;

        ParseBoxParams(dict, "large", largeBoxParams);
        ParseBoxParams(dict, "top", topBoxParams);
        ParseBoxParams(dict, "super", superBoxParams);
    }

    void ParseBoxParams(Dictionary<string, object> dict, string paramKey, SupplyBoxParams supplyBoxParams)
    {
        // The same local is used for all three box names; a missing "<name>BoxParam" section
        // throws and stops loading the remaining boxes.
        Dictionary<string, object> largeBox = (Dictionary<string, object>)dict[paramKey + "BoxParam"];

        // The TryGet helpers fall back to 0, empty text or CostType.none when a field is absent.
        supplyBoxParams.capacity = DataUtil.TryGetInt(largeBox, "capacity", 0);
        supplyBoxParams.showText = DataUtil.TryGetString(largeBox, "showText", string.Empty);
        supplyBoxParams.cost = DataUtil.TryGetInt(largeBox, "cost", 0);
        supplyBoxParams.costType = DataUtil.TryGetCostType(largeBox, "costType", CostType.none);

        // Stays 0 when no "Pay-Gold" entry exists in the static section.
        int leastGold = 0; //单次补给至少要花多少金币
        //提取单日最小开采物的 至少补给量
        Dictionary<string, object> box = (Dictionary<string, object>)dict[paramKey + "BoxStatic"];
        foreach (KeyValuePair<string, object> item in box)
        {
            // Entries that are not objects are skipped.
            if (item.Value is Dictionary<string, object>)
            {
                Dictionary<string, object> val = (Dictionary<string, object>)item.Value;
                string key = val["key"].ToString();
                if (key == "Pay-Gold")
                {
                    // The field is read as "amout"; the first element of the list
                    // DataUtil.ParseIntList returns becomes leastGold, and an empty list throws on
                    // [0].
                    string amoutStr = val["amout"].ToString();
                    List<int> amountList = DataUtil.ParseIntList(amoutStr);
                    leastGold = amountList[0];
                    break;
                }
            }
        }
        supplyBoxParams.leastGold = leastGold;
    }

    //获取单次补给至少费用
    public int GetLeastGold(SupplyBoxType type)
    {
        int leastGold = 0;
        switch (type)
        {
            case SupplyBoxType.large:
                leastGold = largeBoxParams.leastGold;
                break;

            case SupplyBoxType.top:
                leastGold = topBoxParams.leastGold;
                break;

            case SupplyBoxType.super:
                leastGold = superBoxParams.leastGold;
                break;

            default:
                leastGold = 0;
                Debug.LogError("this type of supplyBox isnt exist!! =>" + type.ToString());
                break;
        }
        return leastGold;
    }
}

/// <summary>
/// Filled in place by ParseBoxParams; the three instances live for the manager's lifetime and are
/// overwritten on reload.
/// </summary>
public class SupplyBoxParams
{
    public int capacity;
    public int cost;
    public CostType costType;
    public string showText;
    public int leastGold;

    public override string ToString()
    {
        return string.Format("[SupplyBoxParams:capacity={0}, cost={1}, costType={2}, leastGold={3}]", capacity, cost, costType, leastGold);
    }
}

public class SupplyBoxObject
{
    /// <summary>
    /// Starts as empty text rather than null, so ToString can call objectID.ToString() on a default
    /// instance.
    /// </summary>
    public string objectID = string.Empty;
    public SupplyBox_Market_Class mainClass;
    public int amout;

    public override string ToString()
    {
        return string.Format("[SupplyBoxObject:mainClass:{0},objectID{1},amout:{2}]", mainClass.ToString(), objectID.ToString(), amout.ToString());
    }
}
