/*
 * Loads base tech upgrade prices from "techPrice", grouped by PlaneNature and then keyed
 * "position_level", and serves per-plane prices scaled by that plane's TechPriceScale. Each price
 * string is a comma-separated list of "CostType:amount" pairs, and each pair becomes one Cost
 * item. GetTechPrice reads the plane's nature and scale through PlaneEtcInfoMgr, rounds every
 * scaled amount up, and caches the result under "planeCode_position_level". LoadConfig does not
 * clear that cache, so prices already built stay as they were after a reload.
 */
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;
using MyDebug;
using Debug = MyDebug.Debug;

/// <summary>
/// A price is a list of costs; ToString serializes that list with MiniJSON.
/// </summary>
public class TechPrice
{
    public List<Cost> costList = new List<Cost>();

    public override string ToString()
    {
        return string.Format("[TechPrice: costList={0}]", MiniJSON.Json.Serialize(costList));
    }
}

public class TechPriceMgr : DataMgrSingleton<TechPriceMgr>
{
    /// <summary>
    /// Maps nature to "position_level" to base price, exactly as read from the config.
    /// </summary>
    private Dictionary<PlaneNature, Dictionary<string, TechPrice>> dataDic =
        new Dictionary<PlaneNature, Dictionary<string, TechPrice>>();

    /// <summary>
    /// Cache of scaled prices, keyed by plane code, position and level.
    /// </summary>
    private Dictionary<string, TechPrice> planeTechPriceDic = new Dictionary<string, TechPrice>();

    protected override void LoadConfig()
    {
        dataDic.Clear();
        string dataStr = ConfigDataHelper.ReadFileContent("techPrice");
        Dictionary<string, object> planeNatureType = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;
        foreach (var pair in planeNatureType) 
        {
            PlaneNature nature = (PlaneNature)System.Enum.Parse(typeof(PlaneNature), pair.Key);
            Dictionary<string, object> TechLevelType = pair.Value as Dictionary<string, object>;
            Dictionary<string, TechPrice> priceDic = GetOrNewPriceDic(nature);
            foreach (var pair2 in TechLevelType) 
            {
                string level = pair2.Key;
                string priceStr = pair2.Value.ToString();
                // A value such as "X:100,Y:20" becomes two Cost items, provided X and Y are
                // CostType names. A pair without ':' makes tempStrArray[1] throw.
                string[] priceStrArray = priceStr.Split(new char[] { ',' });
                TechPrice price = new TechPrice();
                for (int i = 0; i < priceStrArray.Length; i++)
                {
                    var tempStrArray = priceStrArray[i].Split(new char[] { ':' });
                    var tempType = (CostType)System.Enum.Parse(typeof(CostType), tempStrArray[0]);
                    var tempValue = int.Parse(tempStrArray[1]);
                    Cost item = new Cost(tempType, tempValue);
                    price.costList.Add(item);
                }
                // The entry is assigned by key, so a repeated key overwrites the earlier price.
                priceDic[level] = price;
            }
        }
    }

    // for internal usage
    private Dictionary<string, TechPrice> GetOrNewPriceDic(PlaneNature planeNature) 
    {
        Dictionary<string, TechPrice> dic = null;
        // An unknown nature gets an empty table that is also stored, so callers never receive
        // null.
        if (dataDic.ContainsKey(planeNature))
        {
            dic = dataDic[planeNature];
        }
        else 
        {
            dic = new Dictionary<string, TechPrice>();
            dataDic[planeNature] = dic;
        }
        return dic;
    }

    private TechPrice GetOriginalTechPrice(PlaneNature nature, int techPos, int techLevel)
    {
        Dictionary<string, TechPrice> priceDic = GetOrNewPriceDic(nature);
        string key = techPos + "_" + techLevel;
        TechPrice ret = null;
        // A missing entry logs an error and returns null.
        if (!priceDic.TryGetValue(key, out ret))
        {
            Debug.LogError("Data error");
        }
        return ret;
    }

    public TechPrice GetTechPrice(string planeCode, int techPos, int techLevel) 
    {
        string key = planeCode + "_" + techPos + "_" + techLevel;
        TechPrice price = null;
        if (!planeTechPriceDic.TryGetValue(key, out price))
        {
            PlaneEtcInfo planeEtc = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);

            // If no base entry exists, op is null and reading op.costList throws.
            TechPrice op = GetOriginalTechPrice(planeEtc.Nature, techPos, techLevel);
            price = new TechPrice();
            for (int i = 0; i < op.costList.Count; i ++ )
            {
                Cost cost = op.costList[i];
                // Worked example: a base of 150 with a scale of 1.25 gives 187.5, which is rounded
                // up to 188. A scale of 1 leaves the amounts unchanged.
                int finalPrice = Mathf.CeilToInt(cost.CostValue * planeEtc.TechPriceScale);
                Cost newCost = new Cost(cost.CostType, finalPrice);
                price.costList.Add(newCost);
            }
            // Later calls return this same object, so a caller that edits its costList also edits
            // the cached price.
            planeTechPriceDic[key] = price;
            
        }
        return price;
    }

}
