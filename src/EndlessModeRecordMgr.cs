/*
 * Keeps the player's endless-mode record: best wave, attacks used, when attack cooling started,
 * and which period the record belongs to. Used attacks recover one per cooling interval, measured
 * from server time since coolingStartTime. RecordAttack and ResetPeriodIfNeed send their changes
 * to the server. Visibility checks level, activity data, the current period index and a per-period
 * block flag kept in the local profile. ResetPeriodIfNeed must adopt a new period before
 * IsModeVisible can report the mode as shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessModeRecordMgr: Singleton<EndlessModeRecordMgr>
{
    int maxWave = 0;
    int attackTimes = 0;
    double coolingStartTime = 0;
    int periodIdx = 0;

    private const string BLOCK_PERIOD_FLAG_KEY = "EndlessLockPeriod";

    /// <summary>
    /// A null record resets every field to zero. Otherwise the fields come from keys "wav", "tms",
    /// "cst" and "prd".
    /// </summary>
    public void LoadRecord(Dictionary<string, object> dic)
    {
        if (dic == null)
        {
            maxWave = 0;
            attackTimes = 0;
            coolingStartTime = 0;
            periodIdx = 0;
        }
        else
        {
            maxWave = DataUtil.TryGetInt(dic, "wav");
            attackTimes = DataUtil.TryGetInt(dic, "tms");
            coolingStartTime = DataUtil.TryGetDouble(dic, "cst");
            periodIdx = DataUtil.TryGetInt(dic, "prd");
        }
    }

    public int GetMaxWave()
    {
        return maxWave;
    }

    public void SetMaxWave(int value)
    {
        maxWave = value;
    }

    public void RecordAttack()
    {
        // The cooling clock restarts only when no attacks are outstanding. The count read here may
        // also have just been reset to 0 by the recovery check.
        if (GetAttackTimes() == 0)
        {
            coolingStartTime = TimeManager.inst.ServerTime;
        }
        attackTimes++;
        Client.inst.Request("RecordAttackEndless", new object[] { 
                coolingStartTime
            });
    }

    int GetAttackTimes()
    {
        int _CurAttackTimes = attackTimes;

        int _TotalAttackTimes = ActivityModeLimitDataMgr.Inst.AttackTimes_Endless;

        if (attackTimes > 0)
        {
            //检查是否需要恢复
            int _CoolingInterval = ActivityModeLimitDataMgr.Inst.CoolingInterval_Endless;
            double _CurTimestamp = TimeManager.inst.ServerTime;
            double _DiffSec = _CurTimestamp - coolingStartTime;
            // One attack recovers per full interval. With attackTimes 3, interval 600 and 1300
            // seconds elapsed, 2 recover and 1 stays used. coolingStartTime is not advanced by
            // partial recovery.
            int _Cnt = Mathf.FloorToInt((float)_DiffSec / _CoolingInterval);
            _CurAttackTimes = attackTimes - _Cnt;
            if (_CurAttackTimes <= 0)
            {
                _CurAttackTimes = 0;
                //恢复冷却时间为0
                attackTimes = 0;
            }
        }
        return Mathf.Clamp(_CurAttackTimes, 0, _TotalAttackTimes);
    }

    public int GetRestAttackTimes()
    {
        return (ActivityModeLimitDataMgr.Inst.AttackTimes_Endless - GetAttackTimes());
    }

    public int CoolingTime()
    {
        int restTime = 0;

        int _TotalAttackTimes = ActivityModeLimitDataMgr.Inst.AttackTimes_Endless;
        int _CoolingInterval = ActivityModeLimitDataMgr.Inst.CoolingInterval_Endless;
        int _CurAttackTimes = GetRestAttackTimes();
        // When every attack is available, the full interval is reported.
        if (_CurAttackTimes >= _TotalAttackTimes)
        {
            restTime = _CoolingInterval;
        }
        else
        {
            double _CurTimestamp = TimeManager.inst.ServerTime;
            double _DiffSec = _CurTimestamp - coolingStartTime;
            // This is the time left until the next recovery. With interval 600 and 1300 seconds
            // elapsed, the remainder is 100, so 500 is returned.
            _DiffSec = _DiffSec % _CoolingInterval;
            if (_DiffSec > _CoolingInterval)
            {
                restTime = _CoolingInterval;
            }
            else
            {
                restTime = (int)(_CoolingInterval - _DiffSec);
            }
        }
        return restTime;
    }

    public int CalcOpenTimeOffset(out int _restTime)
    {
        return ActivityModeLimitDataMgr.Inst.CalcOpenTimeOffset_Endless(out _restTime);
    }

    public bool IsModeVisible()
    {
        if (UserProfile.inst.Level < ActivityModeLimitDataMgr.Inst.MinPlayerLev_Endless)
        {
            return false;
        }
        if (Singleton<ActivityModeRecordMgr>.inst.IsUpdated == false)
        {
            return false;
        }
        int _restTime = 0;
        int newperiodIdx = CalcOpenTimeOffset(out _restTime);
        if (newperiodIdx < 0)
        {
            return false;
        }
        // The stored period must match the current one, so a new period stays hidden until
        // ResetPeriodIfNeed stores it.
        if (periodIdx != newperiodIdx)
        {
            return false;
        }
        if (IsBlockInThisPeriod())
        {
            return false;
        }
        return true;
    }

    public void ResetPeriodIfNeed()
    {
        if (Singleton<ActivityModeRecordMgr>.inst.IsUpdated)
        {
            int _restTime = 0;
            int newperiodIdx = CalcOpenTimeOffset(out _restTime);
            // A negative index means no open period, and the stored record is then left untouched.
            if (newperiodIdx >= 0 && newperiodIdx != periodIdx)
            {
                maxWave = 0;
                attackTimes = 0;
                coolingStartTime = 0;
                periodIdx = newperiodIdx;
                Client.inst.Request("ResetActivityModePeriod", new object[] {
                            GameModes.Endless,
                            periodIdx
                });
            }
        }
    }

    public bool IsFreshOnMap()
    {
        if (!IsModeVisible())
        {
            return false;
        }
        // Reading has a side effect, since the new value is saved. Only the first call for each
        // week-and-period pair returns true.
        string _SavedVal = MonoSingleton<LocalUserProfileManager>.inst.GetString("EndlessModeFlag", string.Empty);
        string curVal = Singleton<ActivityModeRecordMgr>.inst.LastWeekFirstDay + "_" + periodIdx;
        if (_SavedVal != curVal)
        {
            MonoSingleton<LocalUserProfileManager>.inst.SetString("EndlessModeFlag", curVal);
            return true;
        }
        return false;
    }

    //锁定当前这一期
    public void BlockInThisPeriod()
    {
        // The flag keys on week start plus period index, so the block lapses by itself when either
        // changes.
        string curVal = Singleton<ActivityModeRecordMgr>.inst.LastWeekFirstDay + "_" + periodIdx;
        MonoSingleton<LocalUserProfileManager>.inst.SetString(BLOCK_PERIOD_FLAG_KEY, curVal);
    }

    public bool IsBlockInThisPeriod()
    {
        string curVal = Singleton<ActivityModeRecordMgr>.inst.LastWeekFirstDay + "_" + periodIdx;
        string blockVal = MonoSingleton<LocalUserProfileManager>.inst.GetString(BLOCK_PERIOD_FLAG_KEY, string.Empty);
        if (curVal == blockVal)
        {
            return true;
        }
        return false;
    }
}
