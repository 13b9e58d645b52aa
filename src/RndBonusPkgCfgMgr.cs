/*
 * Loads the rndBonusPkg config: how often a random bonus package may be generated, the daily and
 * on-field caps, and a table from bonus id to reward. RndBonusPkgRecordMgr reads these values to
 * decide generation and to turn a stored bonus id into a Cost.
 */
using System;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;
using UnityEngine;
using Debug = MyDebug.Debug;

//随机奖励包配置数据
public class RndBonusPkgCfgMgr : DataMgrSingleton<RndBonusPkgCfgMgr> 
{
    //奖励包产生时间间隔（秒）
    int interval;
    public int Interval
    {
        get { return interval; }
    }

    //每天最多生成多少个奖励包
    int maxCnt;
    public int MaxCnt
    {
        get { return maxCnt; }
    }

    //战场奖励列表数量上限
    int limitCnt;
    public int LimitCnt
    {
        get { return limitCnt; }
    }

    //每个id对应一个奖励
    Dictionary<int, Cost> bonusDic = new Dictionary<int, Cost>();

    protected override void LoadConfig()
    {
        try
        {
            bonusDic.Clear();

            string jsonStr = ConfigDataHelper.ReadFileContent("rndBonusPkg");
            Dictionary<string, object> dic = Json.Deserialize(jsonStr) as Dictionary<string, object>;

            interval = DataUtil.TryGetInt(dic, "interval", 600);
            // Both caps default to 0. With limitCnt at 0, IsNeedTryToGenerate always returns
            // false, since a dictionary count is never negative.
            maxCnt = DataUtil.TryGetInt(dic, "maxCnt", 0);
            limitCnt = DataUtil.TryGetInt(dic, "limitCnt", 0);

            // Each bonus entry is an object with "t" (cost type) and "v" (amount). A missing
            // "bonus" key throws after the interval and caps are already set.
            Dictionary<string, object> subDic = dic["bonus"] as Dictionary<string, object>;
            foreach (var item in subDic)
            {
                int id = int.Parse(item.Key);

                Dictionary<string, object> cosDic = item.Value as Dictionary<string, object>;
                CostType ct = DataUtil.TryGetCostType(cosDic, "t", CostType.none);
                int v = DataUtil.TryGetInt(cosDic, "v", 0);

                Cost cos = new Cost(ct, v);
                bonusDic[id] = cos;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    //获取一个奖励  找不到的话，返回Cost.None
    public Cost GetBonus(int bonusId)
    {
        Cost rwd = Cost.None;

        // On a miss, TryGetValue overwrites rwd with the default value, so Cost.None has to be
        // assigned again.
        if (!bonusDic.TryGetValue(bonusId, out rwd))
        {
            rwd = Cost.None;
        }

        return rwd;
    }
}
