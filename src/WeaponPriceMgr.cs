/*
 * Loads the weaponPrice config into a map from weapon code to price, and rebuilds the map on each
 * LoadConfig.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 武器价格: {武器代码: {cost: "货币|数量", amt: 每次购买的数量}}, 无 cost 为免费武器
/// </summary>
public class WeaponPriceMgr : DataMgrSingleton<WeaponPriceMgr>
{
    Dictionary<string, WeaponPrice> prices = new Dictionary<string, WeaponPrice>();

    protected override void LoadConfig()
    {
        prices.Clear();
        var root = Json.Deserialize(ConfigDataHelper.ReadFileContent("weaponPrice")) as Dictionary<string, object>;
        foreach (var kv in root)
        {
            var item = (Dictionary<string, object>)kv.Value;
            WeaponPrice price = new WeaponPrice();
            price.IsFree = !item.ContainsKey("cost");
            // A free weapon gets an empty Cost rather than null.
            price.Cost = price.IsFree ? new Cost() : DataUtil.ParseCost(item["cost"].ToString());
            price.Amount = DataUtil.TryGetInt(item, "amt");
            prices[kv.Key] = price;
        }
    }

    public WeaponPrice GetWeaponPrice(string code)
    {
        // Uses the indexer, so an unknown code throws KeyNotFoundException.
        return prices[code];
    }
}
