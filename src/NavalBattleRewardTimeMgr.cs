/*
 * Tracks, for each naval battle mission, the absolute server time at which its reward resets.
 * Values are cached in memory and stored as strings through LocalUserProfileManager.
 * LoadRewardResetTime rebuilds the cache from stored values, GetTimeDelayToResetReward turns a
 * stored time into seconds remaining, and SetRewardTime starts a fresh interval. A mission with no
 * stored time gets server time plus six hours, and that default is written back.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 海战奖励刷新时间管理
/// </summary>
public class NavalBattleRewardTimeMgr
{
    const int RESET_INTERVAL = 6;

    static NavalBattleRewardTimeMgr _inst;

    /// <summary>
    /// Keys come from GetRecordKey and match the profile keys, which keeps memory and storage in
    /// step.
    /// </summary>
    Dictionary<string, double> timeDic = new Dictionary<string, double> ();

    private NavalBattleRewardTimeMgr ()
    {
    }

    public static NavalBattleRewardTimeMgr Inst {
        get {
            if (_inst == null) _inst = new NavalBattleRewardTimeMgr ();

            return _inst;
        }
    }

    /// <summary>
    /// 获取海战奖励刷新时间
    /// </summary>
	public void LoadRewardResetTime () 
    {
        timeDic.Clear();
        int max = DataMgrSingleton<NavalBattleDataMgr>.Inst.MissionCnt;
        double defaultReset = GetDefaultResetTime();
        // Mission IDs run from 1 through MissionCnt, and only missions passed in the current sense
        // are loaded.
        for (int i = 1; i <= max; i++) 
        {
            bool isClear = NavalBattleRecordMgr.Inst.IsMissionPassedCurrent(i);
            if (!isClear) continue;
            //有客户端记录
            var recordKey = GetRecordKey(i);
			string timeStr = MonoSingleton<LocalUserProfileManager>.inst.GetString(recordKey, string.Empty);
            // The default is set first so that an unparsable stored string still leaves a valid
            // entry; only an empty stored value gets overwritten in storage.
            timeDic[recordKey] = defaultReset;
            if (!string.IsNullOrEmpty(timeStr)) {
                double resetTime = 0;
                if (double.TryParse(timeStr, out resetTime)) {
                    timeDic[recordKey] = resetTime;
                } 
            }else{
                MonoSingleton<LocalUserProfileManager>.inst.SetString(recordKey, defaultReset.ToString());
            }
        }
    }
	/// <summary>
    /// 获取信赏必罚刷新时间
    /// </summary>
	public double GetTimeDelayToResetReward(int missionID)
    {
        //打通了才有信赏必罚
        bool isClear = NavalBattleRecordMgr.Inst.IsMissionPassedIncludeOnce(missionID);
        double serverTime = 0.0;
        string missionKey = GetRecordKey(missionID);
        if (isClear)
        {
            double resetTime;
            // A cleared mission missing from the cache, for example one passed after the last
            // load, gets a fresh interval that is also persisted.
            if (!timeDic.TryGetValue(missionKey,out resetTime))
            {
               //没有客户端记录
                resetTime = GetDefaultResetTime();
                timeDic[missionKey] = resetTime;
                MonoSingleton<LocalUserProfileManager>.inst.SetString(missionKey, resetTime.ToString());
            }
            // Positive while waiting and negative once the reset time has passed; reset at 1000
            // with server time 400 gives 600.
            serverTime = resetTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
        }else{
            serverTime = 0;
        }
        return serverTime;
    }

    /// <summary>
    /// 请求服务器刷新信赏必罚
    /// </summary>
	public void RequestServerResetReward (int missionID)
    {
        MonoSingleton<Client>.inst.RequestWithoutMask ("ResetNBReward", missionID);
    }

	/// <summary>
    /// 设置海战奖励时间
    /// </summary>
	public void SetRewardTime (int missionID)
    {
        string key = GetRecordKey(missionID); 
        double reset = GetDefaultResetTime();
        timeDic[key] = reset;
        // Overwrites any earlier time, restarting the six-hour wait from now.
        MonoSingleton<LocalUserProfileManager>.inst.SetString(key, reset.ToString());
    }

    string GetRecordKey(int missionID)
    {
        // Example: mission 3 gives NB_rwd_rst_3.
        return "NB_rwd_rst_" + missionID;
    }

    /// <summary>
    /// 获取默认重置时间
    /// </summary>
    /// <returns>The default reset time.</returns>
    double GetDefaultResetTime()
    {
        // Adds 6 * 60 * 60 = 21600 to the current server time.
        return MonoBehaviourSingleton<TimeManager>.inst.ServerTime + RESET_INTERVAL * 60 * 60;//6小时
    }
}
