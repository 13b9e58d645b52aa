/*
 * Reads the pvpBonusPkg config: the score total that unlocks the settlement reward (default 2),
 * the reset interval in seconds (default 60), and Score (default 20).
 * PvpBonusPkgRecordMgr.LoadRecord falls back to Target and Interval when the player record lacks
 * its own values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyDebug;
using MiniJSON;
using Debug = MyDebug.Debug;

public class PvpBonusPkgCfgMgr : DataMgrSingleton<PvpBonusPkgCfgMgr>
{
    public int Score { get; private set; }

    //达成条件 积分累计到多少就可以出结算奖励
    int target;
    public int Target
    {
        get { return target; }
    }
    //积分重置时间，小时*3600+分钟*60+秒（从第1次积分开始，过多长时间没有达到目标，重新累计积分）
    int interval;
    public int Interval
    {
        get { return interval; }
    }

    protected override void LoadConfig()
    {
        try
        {
            string jsonStr = ConfigDataHelper.ReadFileContent("pvpBonusPkg");
            Dictionary<string, object> dic = Json.Deserialize(jsonStr) as Dictionary<string, object>;

            target = DataUtil.TryGetInt(dic, "target", 2);
            interval = DataUtil.TryGetInt(dic, "interval", 60);
            Score = DataUtil.TryGetInt(dic, "score", 20);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
}
