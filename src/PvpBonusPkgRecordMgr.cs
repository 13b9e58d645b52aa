/*
 * Holds the player's pvp bonus package record from the server and turns it into a display state.
 * LoadRecord fills the start time, interval, target, progress, achieved and received flags, and
 * the bonus list. GetCurrentBonusState derives WaitComplete, WaitReceive or WaitStart from the
 * flags and the elapsed server time. RecieveBonus grants one bonus locally, tells the server and
 * marks the record received.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;
using Debug = MyDebug.Debug;

//城点奖励数据
public class PvpBonusPkgRecordMgr : Singleton<PvpBonusPkgRecordMgr>
{
    //开始时间
    private double startTime;
    //积分刷新时间
    private int interval;
    //达成条件
    private int target;

    private int current;
    private bool isAchieved;
    private bool isReceived;

    private List<Cost> bonus;

    /// <summary>
    /// Target is 10 until a record is loaded, and bonus starts as an empty list rather than null.
    /// </summary>
    public PvpBonusPkgRecordMgr()
    {
        target = 10;
        bonus = new List<Cost>();
    }

    public List<Cost> Bonus
    {
        get
        {
            return bonus;
        }
    }

    public int Interval
    {
        get { return interval; }
    }

    public int Target
    {
        get { return target; }
    }

    public int Current
    {
        get { return current; }
    }

    /// <summary>
    /// Returns the seconds left in the current round. For example, start 1000, interval 3600 and
    /// now 2000 give 2600; the value goes negative once the round has ended.
    /// </summary>
    public double ResetInTime
    {
        get
        {
            var curTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
            var cost = curTime - startTime;
            return interval - cost;
        }
    }

    public PvpBonusPkgState GetCurrentBonusState
    {
        get
        {
            PvpBonusPkgState state = PvpBonusPkgState.WaitStart;
            if (isAchieved)
            {
                if (isReceived)
                {
                    var curTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
                    var cost = curTime - startTime;

                    // Reading this property has a side effect: after a received round outlasts the
                    // interval, current is zeroed and the state becomes WaitComplete. The achieved
                    // and received flags stay set.
                    if (cost > interval)
                    {
                        //开启新一轮积分累计
                        current = 0;
                        state = PvpBonusPkgState.WaitComplete;
                    }
                    else
                    {
                        state = PvpBonusPkgState.WaitStart;
                    }
                }
                else
                {
                    state = PvpBonusPkgState.WaitReceive;
                }
            }
            else
            {
                state = PvpBonusPkgState.WaitComplete;
            }
            return state;
        }
    }

    //从服务器加载记录
    public void LoadRecord(string jsonRecord)
    {
        try
        {
            var dic = Json.Deserialize(jsonRecord) as Dictionary<string, object>;
            // A record that is not an object returns here and keeps every earlier value, including
            // the old bonus list.
            if (dic == null)
            {
                return;
            }
            startTime = DataUtil.TryGetDouble(dic, "start", 0);
            interval = DataUtil.TryGetInt(dic, "itv", DataMgrSingleton<PvpBonusPkgCfgMgr>.Inst.Interval);
            target = DataUtil.TryGetInt(dic, "tgt", DataMgrSingleton<PvpBonusPkgCfgMgr>.Inst.Target);
            current = DataUtil.TryGetInt(dic, "cur", 0);
            isAchieved = DataUtil.TryGetInt(dic, "achi", 0) == 0 ? false : true;
            isReceived = DataUtil.TryGetInt(dic, "rcv", 0) == 0 ? false : true;

            // The list is cleared before parsing, so a malformed bonus string leaves it empty. A
            // successful parse replaces the list object, so a list taken earlier from Bonus does
            // not see the change.
            bonus.Clear();
            try
            {
                if (dic.ContainsKey("bonus"))
                {
                    string bonusStr = dic["bonus"].ToString();
                    if (!string.IsNullOrEmpty(bonusStr))
                    {
                        bonus = DataUtil.ParseCostList(bonusStr, ',', ':');
                    }
                }
            }
            catch (Exception bonusEx)
            {
                Debug.LogWarning(dic["bonus"].ToString());
                Debug.LogWarning(" 奖励数据格式不对" + bonusEx);
            }

        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    public void RecieveBonus(CostType bonusType)
    {
        // Only the first bonus of the requested type is granted. The count, server request,
        // received flag and broadcast still happen even if no bonus matches.
        foreach (var eachBonus in bonus)
        {
            if (eachBonus.CostType == bonusType)
            {
                CostHelper.IncreaseMoney(new List<Cost>() { eachBonus});
                break;
            }
        }

        Singleton<BattleRecordMgr>.inst.PvpBonusPkgCnt++;
        MonoSingleton<Client>.inst.Request("ReceivePvpBonusPackage", new object[] { bonusType });
        isReceived = true;

        Messenger.Broadcast("PvpBonusPackageReceived");
    }
}
