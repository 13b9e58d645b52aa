/*
 * Turns per-category medal counts into a weighted point total, using threshold tables read from
 * the medalCfgNew JSON. LoadConfig fills thresholdDic and resetThreshold, then derives
 * ShortlistedMedal by running CalcMedal over each category's Reset count. CalculateTotolePoint and
 * GetContributeRatio read the same tables. They return 0 for a category the config lacks, or for
 * any category before LoadConfig has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class MedalCfgMgr : DataMgrSingleton<MedalCfgMgr>
{
    /// <summary>
    /// Maps a category key to a table from medal-count threshold to the multiplier that applies
    /// from that threshold upward.
    /// </summary>
    private Dictionary<string, Dictionary<int, float>> thresholdDic = new Dictionary<string, Dictionary<int, float>>();
    /// <summary>
    /// Maps a category key to the medal count given by its Reset entry, or 0 when the entry is
    /// absent.
    /// </summary>
    private Dictionary<string, int> resetThreshold = new Dictionary<string, int>();
    private int shortlistedMedal = 0;

    public int ShortlistedMedal
    {
        get
        {
            return shortlistedMedal;
        }
    }

    protected override void LoadConfig()
    {
        thresholdDic.Clear();
        resetThreshold.Clear();
        shortlistedMedal = 5000;

        string content = ConfigDataHelper.ReadFileContent("medalCfgNew");
        var json = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
        if (json != null)
        {
            foreach (var item in json)
            {
                var catItemJson = item.Value as Dictionary<string, object>;
                if (catItemJson == null)
                {
                    continue;
                }

                // Each category object must contain a Con key, because the dictionary indexer
                // throws when it is missing; a Con that is not an object leaves an empty table.
                var conJson = catItemJson["Con"] as Dictionary<string, object>;
                var cfg = new Dictionary<int, float>();
                if (conJson != null)
                {
                    foreach (var conItem in conJson)
                    {
                        // Threshold keys must be integer strings; otherwise int.Parse throws and
                        // aborts the whole load.
                        int medalCnt = int.Parse(conItem.Key);
                        float score = float.Parse(conItem.Value.ToString());
                        cfg[medalCnt] = score;
                    }
                }

                thresholdDic[item.Key] = cfg;
                resetThreshold[item.Key] = DataUtil.TryGetInt(catItemJson, "Reset", 0);
            }
        }

        // Runs after both dictionaries are filled, so the computed value replaces the 5000 set
        // above; with no categories it becomes 0.
        CalcShortlistedMedal();
    }

    private void CalcShortlistedMedal()
    {
        float retMedal = 0f;
        foreach (var item in resetThreshold)
        {
            retMedal += CalcMedal(item.Key, item.Value);
        }

        shortlistedMedal = Mathf.RoundToInt(retMedal);
    }

    public int CalculateTotolePoint(SeasonRecord record)
    {
        float point = 0f;

        // Only configured categories count; medals the record holds for other categories are
        // ignored.
        foreach (var key in thresholdDic.Keys)
        {
            int medalCnt = 0;
            if (record.categoryMedals.TryGetValue(key, out medalCnt))
            {
                point += CalcMedal(key, medalCnt);
            }
        }

        return Mathf.RoundToInt(point);
    }

    /// <summary>
    /// Sums piecewise, so each multiplier applies to the medals between its threshold and the next,
    /// assuming the table enumerates thresholds in ascending order. With {0:1.0, 100:0.5} and 150
    /// medals, the first entry adds 0, the second adds 100×1.0, and the tail after the loop adds
    /// 50×0.5, giving 125. With 50 medals the loop breaks at 100 and the tail adds 50×1.0.
    /// </summary>
    public float CalcMedal(string medalCat, int medalCnt)
    {
        float retMedal = 0f;
        Dictionary<int, float> tempDic = null;
        thresholdDic.TryGetValue(medalCat, out tempDic);
        if (tempDic == null)
        {
            return retMedal;
        }

        float multi = 0f;
        int lastPoint = 0;
        float lastMulti = 0f;

        int totleMedal = medalCnt;
        foreach (var item in tempDic)
        {
            int point = item.Key;
            float curMulti = item.Value;

            if(totleMedal >= point)
            {
                multi = point - lastPoint;
            }
            else
            {
                multi = totleMedal - lastPoint;
                break;
            }

            retMedal += multi * lastMulti;
            lastPoint = point;
            lastMulti = curMulti;
            if (totleMedal < point)
            {
                break;
            }
        }

        // Covers the medals past the last threshold reached, at that threshold's multiplier; it
        // also handles a count that broke out of the loop.
        if (totleMedal > lastPoint)
        {
            multi = totleMedal - lastPoint;
            retMedal += multi * lastMulti;
        }

        return retMedal;
    }

    /// <summary>
    /// Returns the multiplier of the highest non-negative threshold not above curMedalCnt. With
    /// {0:1.0, 100:0.5}, a count of 150 gives 0.5 and 50 gives 1.0; when no threshold qualifies the
    /// result is 0.
    /// </summary>
    public float GetContributeRatio(string medalCat, int curMedalCnt)
    {
        float ratio = 0;

        Dictionary<int, float> tempDic = null;
        thresholdDic.TryGetValue(medalCat, out tempDic);
        if (tempDic == null)
        {
            return ratio;
        }

        int tempPoint = 0;
        foreach (var item in tempDic)
        {
            int point = item.Key;
            float curMulti = item.Value;
            if (point >= tempPoint && curMedalCnt >= point)
            {
                ratio = curMulti;
                tempPoint = point;
            }
        }

        return ratio;
    }
}
