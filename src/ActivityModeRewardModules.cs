/*
 * Maps wave thresholds to reward amounts and, given the highest wave reached, rolls one amount
 * from the best matching threshold.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityModeRewardModules
{
    private Dictionary<int, string> rewardDic = new Dictionary<int, string>();

    public void LoadFromDic(Dictionary<string, object> dic)
    {
        // Keys must be integer strings or int.Parse throws; values are kept as raw text and parsed
        // when a reward is rolled.
        this.rewardDic.Clear();
        foreach (var kv in dic)
        {
            var num = int.Parse(kv.Key);
            this.rewardDic[num] = kv.Value.ToString();
        }
    }

    public int GetRewardAmount(int maxWave)
    {
        int result = 0;

        var findWave = 0;
        var findInfo = string.Empty;

        foreach (var kv in rewardDic)
        {
            var w = kv.Key;
            // Picks the largest threshold not above maxWave; with thresholds 5, 10 and 20 and
            // maxWave 12 it picks 10. Because findWave starts at 0, thresholds of 0 or below are
            // never chosen.
            if (maxWave >= w && findWave < w)
            {
                findWave = w;
                findInfo = kv.Value;
            }
        }

        if (!string.IsNullOrEmpty(findInfo))
        {
            var valueList = DataUtil.ParseIntList(findInfo,'|');
            if (valueList.Count > 0)
            {
                // The integer Random.Range excludes its upper bound, so every listed amount is
                // equally likely.
                var rndIdx = Random.Range(0, valueList.Count);
                result = valueList[rndIdx];
            }
        }

        return result;
    }

}
