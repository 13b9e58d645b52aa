/*
 * Loads per-rank thresholds and reward values from the rankData JSON, keyed by integer rank. It
 * maps a point total to a rank and a rank to its point range.
 */
using MyDebug;
using System.Collections.Generic;
using UnityEngine;

public class RankDataMgr : DataMgrSingleton<RankDataMgr>
{
    public const int MinRank = 1;

    public int MaxRank
    {
        get;
        private set;
    }

    protected override void LoadConfig()
    {
        dataDic.Clear();

        string content = ConfigDataHelper.ReadFileContent("rankData");
        Dictionary<string, object> json = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
        foreach (var item in json)
        {
            int rank = int.Parse(item.Key);
            var itemJson = item.Value as Dictionary<string, object>;
            var cfgItem = new RankDataCfgItem();
            cfgItem.minMedal = DataUtil.TryGetInt(itemJson, "minMedal", 0);
            cfgItem.comBp = DataUtil.TryGetInt(itemJson, "comBp", 0);
            cfgItem.pvpBp = DataUtil.TryGetInt(itemJson, "pvpBp", 0);
            dataDic[rank] = cfgItem;

            // Tracks the highest rank key read; it is only ever raised here.
            if (rank > MaxRank)
            {
                MaxRank = rank;
            }
        }
    }

    public RankDataCfgItem GetRankDataCfgItem(int rank)
    {
        RankDataCfgItem ret = null;
        dataDic.TryGetValue(rank, out ret);
        if (ret == null)
        {
            // A missing rank yields an item whose large minMedal stops any GetRank scan at that
            // rank; its other values stay 0.
            ret = new RankDataCfgItem();
            ret.minMedal = 999999;
        }

        return ret;
    }

    public int GetRank(int point)
    {
        // Returns the rank before the first one whose minMedal exceeds point, clamped to
        // MinRank..MaxRank. With minMedal 0, 100 and 300 for ranks 1 to 3, point 150 stops at rank
        // 3 and returns 2, point 500 runs past the end and returns 3, and −5 gives 0, which is
        // clamped to 1.
        for (int i = 1; i <= MaxRank; ++i)
        {
            if (point < GetRankDataCfgItem(i).minMedal)
            {
                return Mathf.Clamp(i - 1, MinRank, MaxRank);
            }
        }

        return MaxRank;
    }

    public int GetMinVSPoint(int rank)
    {
        return GetRankDataCfgItem(rank).minMedal;
    }

    public int GetMaxVSPoint(int rank)
    {
        int nextRank = rank + 1;
        if (dataDic.ContainsKey(nextRank))
        {
            return GetRankDataCfgItem(nextRank).minMedal;
        }
        else
        {
            // The top configured rank has no upper bound.
            return int.MaxValue;
        }
    }

    private Dictionary<int, RankDataCfgItem> dataDic = new Dictionary<int, RankDataCfgItem>();
}

public class RankDataCfgItem
{
    public int minMedal;
    public int comBp;
    public int pvpBp;

    public RankDataCfgItem()
    {
    }

    public override string ToString()
    {
        return string.Format("[RankDataCfgItem: minMedal={0}, comBp={1}, pvpBp={2}]", minMedal, comBp, pvpBp);
    }
}
