/*
 * Holds the shop and storage tables for parts: the buy and sell price of each part type, the
 * storage capacity per level, and the upgrade cost keyed by level. LoadConfig fills them from two
 * JSON configs. The getters return Cost.None or 0 instead of failing when a key is absent.
 * PartsRecordMgr reads MaxRepositoryLevel to clamp a saved level.
 */
using System.Collections.Generic;
using CYBEVIO;
using System;
using MiniJSON;

public class PartsDataMgr : DataMgrSingleton<PartsDataMgr>
{
    private int maxRepositoryLevel;
    private Dictionary<CostType, Cost> buyPartsPriceDic = new Dictionary<CostType, Cost>();
    private Dictionary<CostType, Cost> sellPartsPriceDic = new Dictionary<CostType, Cost>();
    private Dictionary<int, int> repositoryVolume = new Dictionary<int, int>();
    private Dictionary<int, Cost> repositoryPrice = new Dictionary<int, Cost>();

    public PartsDataMgr()
    {

    }


    public int MaxRepositoryLevel
    {
        get
        {
            return maxRepositoryLevel;
        }
    }
    protected override void LoadConfig()
    {
        LoadPartsDeal();
        LoadRepository();
    }
    private void LoadPartsDeal()
    {
        buyPartsPriceDic.Clear();
        sellPartsPriceDic.Clear();

        string content = ConfigDataHelper.ReadFileContent("partsDeal");
        Dictionary<string, object> rawJson = Json.Deserialize(content) as Dictionary<string, object>;
        Dictionary<string, int> buyConfig = Utils.ReadType(rawJson["buy"], typeof(Dictionary<string, int>)) as Dictionary<string, int>;
        foreach (var pair in buyConfig)
        {
            // Part names match CostType members ignoring case. Buy prices are always in diamonds
            // and sell prices below are always in gold, whatever the part.
            CostType partType = (CostType)Enum.Parse(typeof(CostType), pair.Key, true);
            Cost price = new Cost(CostType.diamond, pair.Value);
            buyPartsPriceDic[partType] = price;
        }
        Dictionary<string, int> sellConfig = Utils.ReadType(rawJson["sell"], typeof(Dictionary<string, int>)) as Dictionary<string, int>;
        foreach (var pair in sellConfig)
        {
            CostType partType = (CostType)Enum.Parse(typeof(CostType), pair.Key, true);
            Cost price = new Cost(CostType.gold, pair.Value);
            sellPartsPriceDic[partType] = price;
        }
    }

    private void LoadRepository()
    {
        repositoryVolume.Clear();
        repositoryPrice.Clear();

        string content = ConfigDataHelper.ReadFileContent("partsRepository");
        Dictionary<string, object> rawJson = Json.Deserialize(content) as Dictionary<string, object>;
        // repository volume
        Dictionary<string, int> config = Utils.ReadType(rawJson["volume"], typeof(Dictionary<string, int>)) as Dictionary<string, int>;
        foreach (var pair in config)
        {
            int level = int.Parse(pair.Key);
            repositoryVolume[level] = pair.Value;
            // Tracks the highest level key seen, so keys "1", "2" and "5" give 5, which
            // GetRepositoryVolume uses as its upper clamp.
            if (level > maxRepositoryLevel)
            {
                maxRepositoryLevel = level;
            }
        }
        // repository upgrade cost
        Dictionary<string, string> price = Utils.ReadType(rawJson["price"], typeof(Dictionary<string, string>)) as Dictionary<string, string>;
        foreach (var pair in price)
        {
            int level = int.Parse(pair.Key);
            // Each price is written "type:value", so "gold:500" becomes a cost of 500 gold; a
            // value without a colon throws on v[1].
            string[] v = pair.Value.Split(':');
            CostType type = (CostType)Enum.Parse(typeof(CostType), v[0], true);
            int value = int.Parse(v[1]);
            Cost cost = new Cost(type, value);
            repositoryPrice[level] = cost;
        }
    }

    public Cost GetBuyPartPrice(CostType partType)
    {
        Cost price = null;
        buyPartsPriceDic.TryGetValue(partType, out price);
        if (price == null)
        {
            price = Cost.None;
        }
        return price;
    }

    public Cost GetSellPartPrice(CostType partType)
    {
        Cost price = null;
        sellPartsPriceDic.TryGetValue(partType, out price);
        if (price == null)
        {
            price = Cost.None;
        }
        return price;
    }

    public int GetRepositoryVolume(int level)
    {
        // Out-of-range levels are pulled into 0..max, so with a max of 5 a level of 8 reads level
        // 5's volume. A level inside that range but absent from the table gives 0.
        level = UnityEngine.Mathf.Clamp(level, 0, maxRepositoryLevel);
        int volume = 0;
        repositoryVolume.TryGetValue(level, out volume);
        return volume;
    }

    /// <summary>
    /// No clamp here: a level with no configured price, such as one past the last, returns
    /// Cost.None.
    /// </summary>
    public Cost GetUpgradeRepositoryPrice(int level)
    {
        Cost price = null;
        repositoryPrice.TryGetValue(level, out price);
        if (price == null)
        {
            price = Cost.None;
        }
        return price;
    }
}
