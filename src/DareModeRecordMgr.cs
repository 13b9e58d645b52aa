/*
 * Tracks the player's dare progress: the current level, the raw stored level and the weekly period
 * it belongs to. Visibility chains several checks: player level, progress past the last level, the
 * week record being current, an open window, the stored period matching it, and no local block.
 * ResetPeriodIfNeed restarts progress when a new window opens, and local profile strings keyed by
 * week day and period mark the mode as seen or blocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class DareModeRecordMgr : Singleton<DareModeRecordMgr>
{
    private const string BLOCK_PERIOD_FLAG_KEY = "DareLockPeriod";

    private int level = 1;
    /// <summary>
    /// Unclamped progress; after the last level is passed it exceeds MaxLevel, which hides the
    /// mode.
    /// </summary>
    private int oriLevel = 1;
    private int periodIdx = 0;

    public void LoadRecord(Dictionary<string, object> dic)
    {
        if(dic == null)
        {
            level = 1;
            oriLevel = 1;
            this.periodIdx = 0;
        }
        else
        {
            oriLevel = DataUtil.TryGetInt(dic, "stg", 1);
            // Needs DareModeDataMgr loaded first, since its MaxLevel bounds the clamp.
            level = Mathf.Clamp(oriLevel, 1, DataMgrSingleton<DareModeDataMgr>.Inst.MaxLevel);
            this.periodIdx = DataUtil.TryGetInt(dic, "prd", 0);
        }
    }

    public int GetCurrentLevel()
    {
        return Mathf.Clamp(level, 1, DataMgrSingleton<DareModeDataMgr>.Inst.MaxLevel);
    }

    public void PassCurrentLevel()
    {
        // Example with MaxLevel 10: passing level 10 sets oriLevel to 11 while level stays at 10,
        // so IsModeVisible then returns false.
        oriLevel = level + 1;
        level = Mathf.Clamp(level + 1, 1, DataMgrSingleton<DareModeDataMgr>.Inst.MaxLevel);
    }

    public int CalcOpenTimeOffset(out int _restTime)
    {
        return DataMgrSingleton<ActivityModeLimitDataMgr>.Inst.CalcOpenTimeOffset_Dare(out _restTime);
    }

    #region VISIBLE
    public bool IsModeVisible()
    {
        if(UserProfile.inst.Level < DataMgrSingleton<ActivityModeLimitDataMgr>.Inst.MinPlayerLev_Dare)
        {
            return false;
        }

        if (oriLevel > DataMgrSingleton<DareModeDataMgr>.Inst.MaxLevel)
        {
            return false;
        }

        if(!Singleton<ActivityModeRecordMgr>.inst.IsUpdated)
        {
            return false;
        }

        var restTime = 0;
        // -1 means no dare window contains the current time.
        var periodIdx = this.CalcOpenTimeOffset(out restTime);
        if(periodIdx < 0)
        {
            return false;
        }

        // A saved period differing from the open window means progress has not been reset for it
        // yet, so the mode stays hidden until ResetPeriodIfNeed runs.
        if(this.periodIdx != periodIdx)
        {
            return false;
        }

        if(this.IsBlockInThisPeriod())
        {
            return false;
        }

        return true;
    }

    public void ResetPeriodIfNeed()
    {
        // Only acts when the stored week is current, so progress is not reset against a stale
        // record.
        if(Singleton<ActivityModeRecordMgr>.inst.IsUpdated)
        {
            var restTime = 0;
            var periodIdx = this.CalcOpenTimeOffset(out restTime);
            if(periodIdx >= 0 && periodIdx != this.periodIdx)
            {
                level = 1;
                oriLevel = 1;
                this.periodIdx = periodIdx;
                // The local reset is reported to the server together with the new period index.
                MonoSingleton<Client>.inst.Request("ResetActivityModePeriod", 
                    GameModes.Dare,
                    this.periodIdx);
            }
        }
    }

    /// <summary>
    /// Returns true only on the first call for each week day and period pair while the mode is
    /// visible; that call stores the pair, so later calls return false.
    /// </summary>
    public bool IsFreshOnMap()
    {
        if(!this.IsModeVisible())
        {
            return false;
        }

        var existStr = MonoSingleton<LocalUserProfileManager>.inst.GetString("DareModeFlag", string.Empty);
        // Keys local flags by week and period, so a new week or a new window clears both the fresh
        // and blocked flags.
        var curStr = Singleton<ActivityModeRecordMgr>.inst.LastWeekFirstDay + "_" + this.periodIdx;
        if(existStr != curStr)
        {
            MonoSingleton<LocalUserProfileManager>.inst.SetString("DareModeFlag", curStr);
            return true;
        }
        return false;
    }

    public void BlockInThisPeriod()
    {
        var curStr = Singleton<ActivityModeRecordMgr>.inst.LastWeekFirstDay + "_" + this.periodIdx;
        MonoSingleton<LocalUserProfileManager>.inst.SetString(BLOCK_PERIOD_FLAG_KEY, curStr);
    }

    public bool IsBlockInThisPeriod()
    {
        var curStr = Singleton<ActivityModeRecordMgr>.inst.LastWeekFirstDay + "_" + this.periodIdx;
        var blockStr = MonoSingleton<LocalUserProfileManager>.inst.GetString(BLOCK_PERIOD_FLAG_KEY, string.Empty);
        if(curStr == blockStr)
        {
            return true;
        }

        return false;
    }

    #endregion
}
