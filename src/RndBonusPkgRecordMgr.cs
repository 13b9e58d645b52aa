/*
 * Keeps the player's random bonus package record from the server. It holds the last refresh time,
 * how many refreshes happened today, and the packages still waiting, stored as position id to
 * bonus id. IsNeedTryToGenerate checks these against the RndBonusPkgCfgMgr limits. RecieveBonus
 * resolves a position's bonus id through RndBonusPkgCfgMgr, grants the reward and notifies the
 * server.
 */
using System;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;

//随机赠送的彩蛋（礼物包）的持久化数据
public class RndBonusPkgRecordMgr : Singleton<RndBonusPkgRecordMgr>
{
    public RndBonusPkgRecordMgr()
    {
    }

    //上一次刷新彩蛋的时间
    double lastRefreshTime = 0;
    //本天刷新彩蛋的次数
    double refreshTimesThisDay = 0;

    //每个key对应一个奖励
    Dictionary<string, int> bonusDic = new Dictionary<string, int>();
    public Dictionary<string, int> BonusDic
    {
        get { return bonusDic; }
    }

    //从服务器加载记录
    public void LoadRecord(string jsonRecord)
    {
        try
        {
            // The pending table is cleared before parsing. A record that is not an object still
            // returns with the old refresh time and count unchanged.
            bonusDic.Clear();

            Dictionary<string, object> dic = Json.Deserialize(jsonRecord) as Dictionary<string, object>;
            if (dic == null)
            {
                return;
            }

            lastRefreshTime = DataUtil.TryGetDouble(dic, "last", 0);
            refreshTimesThisDay = DataUtil.TryGetInt(dic, "times", 0);

            try
            {
                if (dic.ContainsKey("bonus"))
                {
                    Dictionary<string, object> bonusDic1 = dic["bonus"] as Dictionary<string, object>;
                    if (bonusDic1 != null)
                    {
                        foreach (KeyValuePair<string, object> kv in bonusDic1)
                        {
                            // Values must parse as integers; one bad value jumps to the warning
                            // and keeps the entries read before it.
                            bonusDic[kv.Key] = int.Parse(kv.Value.ToString());
                        }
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

    //是否需要尝试生成彩蛋。
    public bool IsNeedTryToGenerate()
    {
        double curTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
        // All three gates must pass. With Interval 600, last refresh at 1000 and now 1500, only
        // 500 seconds have passed, so generation is refused.
        double itv = curTime - lastRefreshTime;
        //时间间隔符合了
        if (itv < DataMgrSingleton<RndBonusPkgCfgMgr>.Inst.Interval)
        {
            return false;
        }
        //每天的最大刷新次数
        if (refreshTimesThisDay >= DataMgrSingleton<RndBonusPkgCfgMgr>.Inst.MaxCnt)
        {
            return false;
        }

        int curCnt = bonusDic.Count;
        if (curCnt >= DataMgrSingleton<RndBonusPkgCfgMgr>.Inst.LimitCnt)
        {
            return false;
        }

        return true;
    }

    //领取奖励
    public void RecieveBonus(string posId)
    {
        // Unknown position ids are ignored. A known one is granted and removed locally before the
        // server request, and a bonus id missing from the config grants Cost.None.
        if (bonusDic.ContainsKey(posId))
        {
            //删除服务器记录
            int bonusId = bonusDic[posId];

            Cost cos = DataMgrSingleton<RndBonusPkgCfgMgr>.Inst.GetBonus(bonusId);
            CostHelper.IncreaseMoney(new List<Cost>(){cos});
            Singleton<BattleRecordMgr>.inst.FreeBonusPkgCnt++;
            bonusDic.Remove(posId);

            MonoSingleton<Client>.inst.RequestWithoutMask("ReceiveRndBonusPackage", new object[] { posId });

            Messenger.Broadcast("RndBonusPackageReceived");
        }
    }
}
