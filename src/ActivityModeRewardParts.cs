/*
 * Turns the highest wave reached into a list of randomly chosen reward items. The best threshold's
 * text is split into groups, each group rolls an amount, and each group draws its item type from
 * the matching row of a fixed table.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityModeRewardParts
{
    /// <summary>
    /// Row i supplies the candidate types for group i; only three rows exist, so groups past the
    /// third never produce a reward.
    /// </summary>
    private static List<CostType[]> cfgList = new List<CostType[]>() {
        new CostType[]{ CostType.A1, CostType.B1, CostType.C1, CostType.D1 },
        new CostType[]{ CostType.A2, CostType.B2, CostType.C2, CostType.D2 },
        new CostType[]{ CostType.A3, CostType.B3, CostType.C3, CostType.D3 }
    };

    private Dictionary<int, string> rewardDic = new Dictionary<int, string>();

    public void LoadFromDic(Dictionary<string, object> dic)
    {
        this.rewardDic.Clear();
        foreach (var kv in dic)
        {
            var num = int.Parse(kv.Key);
            this.rewardDic[num] = kv.Value.ToString();
        }
    }

    public List<Cost> GetRewardList(int maxWave)
    {
        var result = new List<Cost>();

        var findWave = 0;
        var findInfo = string.Empty;

        foreach (var kv in rewardDic)
        {
            var w = kv.Key;
            // Same threshold rule as the modules reward: the largest key not above maxWave, and
            // keys of 0 or below are never picked.
            if (maxWave >= w && findWave < w)
            {
                findWave = w;
                findInfo = kv.Value;
            }
        }

        if (!string.IsNullOrEmpty(findInfo))
        {
            // Example: "100|200&0&5" gives three groups; the first rolls 100 or 200 with a type
            // from row 0, the second rolls 0 and adds nothing, and the third gives 5 with a type
            // from row 2.
            var infoArr = findInfo.Split('&');
            for (int i = 0; i < infoArr.Length; i++)
            {
                var valueList = DataUtil.ParseIntList(infoArr[i], '|');
                var value = 0;

                if (valueList.Count > 0)
                {
                    var rndIdx = Random.Range(0, valueList.Count);
                    value = valueList[rndIdx];
                }

                // Zero or negative rolls are dropped, so a group can be switched off in config by
                // listing 0.
                if (value > 0)
                {
                    CostType[] costTypeCfgArr = null;
                    if (i < cfgList.Count)
                    {
                        costTypeCfgArr = cfgList[i];
                    }
                    if (costTypeCfgArr != null)
                    {
                        var rndIdx = Random.Range(0, costTypeCfgArr.Length);
                        var costType = costTypeCfgArr[rndIdx];
                        result.Add(new Cost(costType, value));
                    }
                }
            }
        }

        return result;
    }
}
