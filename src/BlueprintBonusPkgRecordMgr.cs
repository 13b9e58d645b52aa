/*
 * Tracks how many com and pvp blueprint bonus packages the player got today and decides, by random
 * roll, whether another may appear. LoadRecord fills the counters from a server JSON record. IsCom
 * and IsPvp check the counters against per-rank caps from RankDataMgr and against chances from
 * UtilArgs that shrink with each package. AddComOccurTimes and AddPvpOccurTimes bump the counters
 * after a grant, and the pvp one also stamps server time for ExtraPvpBonus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyDebug;
using MiniJSON;
using DG.Tweening;
using Debug = MyDebug.Debug;

//蓝图助力包数据
public class BlueprintBonusPkgRecordMgr : Singleton<BlueprintBonusPkgRecordMgr>
{
    //今日获得军备的次数
    int comOccurTimesThisDay = 0;
    //今日获得通行证的次数
    int pvpOccurTimesThisDay = 0;
    //上次最后计数时间
    double lastTime = 0;
    /// <summary>
    /// Server time of the last granted pvp package, read from the "lp" key; ExtraPvpBonus measures
    /// the elapsed gap from it.
    /// </summary>
    double lastOccurPvpBpTimestamp = 0;

    public int GetComOccurTimesThisDay()
    {
        CheckDayChange();
        return comOccurTimesThisDay;
    }

    public int GetPvpOccurTimesThisDay()
    {
        CheckDayChange();
        return pvpOccurTimesThisDay;
    }

    //从服务器加载记录
    public void LoadRecord(string jsonRecord)
    {
        try
        {
            // The counters are zeroed before parsing, so a record that is not a JSON object, or
            // that lacks a key, yields zero rather than the previous value.
            comOccurTimesThisDay = 0;
            pvpOccurTimesThisDay = 0;
            lastTime = 0;

            Dictionary<string, object> dic = Json.Deserialize(jsonRecord) as Dictionary<string, object>;
            if (dic == null)
            {
                return;
            }

            comOccurTimesThisDay = DataUtil.TryGetInt(dic, "com", 0);
            pvpOccurTimesThisDay = DataUtil.TryGetInt(dic, "pvp", 0);
            lastTime = DataUtil.TryGetDouble(dic, "last", 0);
            lastOccurPvpBpTimestamp = DataUtil.TryGetDouble(dic, "lp", 0);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    public bool IsPvp()
    {
        CheckDayChange();

        int playerRank = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
        RankDataCfgItem dataItem = DataMgrSingleton<RankDataMgr>.Inst.GetRankDataCfgItem(playerRank);
        // Once today's count reaches the rank's pvpBp cap, the normal roll is skipped and only the
        // interval-gated extra roll can succeed.
        if (pvpOccurTimesThisDay >= dataItem.pvpBp)
        {
            return ExtraPvpBonus();
        }
        // The chance falls linearly with each package already received: base 0.5 and step 0.1
        // after 2 packages gives 0.3. At zero or below, r < prob can never pass.
        float prob = DataMgrSingleton<UtilArgs>.Inst.pvpBpPkgProb -
                     DataMgrSingleton<UtilArgs>.Inst.pvpBpPkgProbSub * pvpOccurTimesThisDay;

        float r = UnityEngine.Random.Range(0f, 1f);

        if (r < prob)
        {
            return true;
        }

        return false;
    }
    public bool IsCom()
    {
        CheckDayChange();
        int playerRank = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
        RankDataCfgItem dataItem = DataMgrSingleton<RankDataMgr>.Inst.GetRankDataCfgItem(playerRank);
        // Unlike IsPvp, reaching the rank's comBp cap ends the day's com packages outright, with
        // no extra roll.
        if (comOccurTimesThisDay >= dataItem.comBp)
        {
            return false;
        }

        float prob = DataMgrSingleton<UtilArgs>.Inst.comBpPkgProb -
                     DataMgrSingleton<UtilArgs>.Inst.comBpPkgProbSub * comOccurTimesThisDay;

        float r = UnityEngine.Random.Range(0f, 1f);

        if (r < prob)
        {
            return true;
        }

        return false;
    }

    bool ExtraPvpBonus()
    {
        bool prob = false;
        double rankGap = MonoBehaviourSingleton<TimeManager>.inst.ServerTime - lastOccurPvpBpTimestamp;

        int fixedItvFromServer = DataMgrSingleton<UtilArgs>.Inst.extraPvpBpPkgItv;
        float fixedProbFromServer = DataMgrSingleton<UtilArgs>.Inst.extraPvpBpPkgProb;

        // Both gates must pass: more than extraPvpBpPkgItv must have elapsed since the last pvp
        // package, and then a roll must land under extraPvpBpPkgProb.
        if (rankGap> fixedItvFromServer)
        {
            float r = UnityEngine.Random.Range(0f, 1f);

            if (r< fixedProbFromServer)
            {
                prob = true;
            }
        }

        return prob;
    }

    //增加商业化触发次数
    public void AddComOccurTimes()
    {
        ++comOccurTimesThisDay;
    }

    public void AddPvpOccurTimes()
    {
        ++pvpOccurTimesThisDay;
        lastOccurPvpBpTimestamp = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
    }

    //检测新的一天
    void CheckDayChange()
    {
    }
}
