/*
 * Drives the weekly team pvp activity from two config files: the open and close windows with a
 * daily kill cap, and the kills needed for each bonus level. CheckActivityState places the current
 * server time within the week to report the state and the seconds remaining. The kill methods turn
 * a kill count into a bonus level and into progress toward the next level. LoadConfig has no try
 * block, so a malformed file throws to its caller.
 */
using System;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;

//组队pvp活动数据管理
public class TeamPvpBonusDataMgr : DataMgrSingleton<TeamPvpBonusDataMgr>
{
    public const int State_Open = 1;
    public const int State_Close = 2;

    int openFromTime;
    int openToTime;

    int closeFromTime;
    int closeToTime;

    int maxLevel;
    public int MaxLevel
    {
        get { return maxLevel; }
    }

    //每天击杀上限
    int killsLimitPerDay;
    public int KillsLimitPerDay
    {
        get { return killsLimitPerDay; }
    }

    //击杀数对应的奖励领取等级
    Dictionary<int, int> bonusStageDic = new Dictionary<int, int>();

    protected override void LoadConfig()
    {
        LoadTeamPvpBonusLimitData();

        LoadTeamPvpBonusData();
    }

    void LoadTeamPvpBonusLimitData()
    {
        string jsonStr = ConfigDataHelper.ReadFileContent("teamPvpBonusLimit");
        Dictionary<string, object> dic = Json.Deserialize(jsonStr) as Dictionary<string, object>;

        Dictionary<string, object> openJObj = dic["open"] as Dictionary<string, object>;
        openFromTime = ActivityModeLimitDataMgr.ReadTime("from", openJObj);
        openToTime = ActivityModeLimitDataMgr.ReadTime("to", openJObj);

        Dictionary<string, object> closeJObj = dic["close"] as Dictionary<string, object>;
        closeFromTime = ActivityModeLimitDataMgr.ReadTime("from", closeJObj);
        closeToTime = ActivityModeLimitDataMgr.ReadTime("to", closeJObj);

        killsLimitPerDay = DataUtil.TryGetInt(dic, "lpp", 50);
    }

    void LoadTeamPvpBonusData()
    {
        string jsonStr = ConfigDataHelper.ReadFileContent("teamPvpBonus");
        Dictionary<string, object> dic = Json.Deserialize(jsonStr) as Dictionary<string, object>;

        // Each key is a level and its "kills" value is the kill count needed; maxLevel tracks the
        // largest level seen.
        foreach(var item in dic)
        {
            int lv = int.Parse(item.Key);

            Dictionary<string, object> subDic = item.Value as Dictionary<string, object>;
            int kills = DataUtil.TryGetInt(subDic, "kills", 0);

            bonusStageDic[lv] = kills;

            if (lv > maxLevel)
            {
                maxLevel = lv;
            }
        }
    }
    #region 活动检测

    //活动是否开启
    public bool IsOpening()
    {
        int state = 0;
        int time2Finish = 0;
        CheckActivityState(out state,out time2Finish);
        return state == State_Open;
    }
    //活动是否处于关闭期
    public bool IsClosing()
    {
        int state = 0;
        int time2Finish = 0;
        CheckActivityState(out state, out time2Finish);
        return state == State_Close;
    }

    public void CheckActivityState(out int state, out int time2Finish)
    {
        double time = MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom;
        DateTime now = TimeManager.UNIX_START.AddSeconds(time);
        DateTime monday = TimeManager.GetWeekFirstDay(now);

        // Seconds since the week start returned by GetWeekFirstDay; the window bounds read by
        // ReadTime are compared against this value.
        double weekSecond = (now - monday).TotalSeconds;

        // Bounds are exclusive and the open window is tested first, so it wins any overlap. For
        // example, open 86400..172800 with weekSecond 100000 gives State_Open with 72800 seconds
        // left. Outside both windows, state and time are 0.
        if (weekSecond > openFromTime && weekSecond < openToTime)
        {
            state = State_Open;
            time2Finish = (int)(openToTime - weekSecond);
        }
        else if (weekSecond > closeFromTime && weekSecond < closeToTime)
        {
            state = State_Close;
            time2Finish = (int)(closeToTime - weekSecond);
        }
        else
        {
            state = 0;
            time2Finish = 0;
        }
    }
    #endregion

    #region 地图击杀奖励数据

    /// <summary>
    /// 获得最小击杀数
    /// </summary>
    /// <returns>The minimum kills.</returns>
    public int GetMinKills(int _level)
    {
        if (_level < 1)
        {
            return 0;
        }
        // Levels above maxLevel, and levels absent from the table, need int.MaxValue kills.
        if (_level > maxLevel)
        {
            return int.MaxValue;
        }
        _level = UnityEngine.Mathf.Clamp(_level, 1, maxLevel);
        int result = 0;
        if (!bonusStageDic.TryGetValue(_level, out result))
        {
            result = int.MaxValue;
        }
        return result;
    }

    public int GetLevelUpNeedKills(int _level)
    {
        var defLeval = 0;
        if (_level >= this.MaxLevel)
        {
            defLeval = int.MaxValue;
        }
        else
        {
            // Returns the kills needed from the start of this level to the next. Thresholds {1:0,
            // 2:10, 3:25} give 15 for level 2; at or past maxLevel the result is int.MaxValue.
            defLeval = GetMinKills(_level + 1) - GetMinKills(_level);
        }
        return defLeval;
    }

    public int GetBonusLevel(int kills)
    {
        int result = 0;
        // Keeps the last level whose threshold is met. With the rising thresholds above, 12 kills
        // give level 2, and kills below level 1's threshold give 0.
        for (int i = 1; i <= this.maxLevel; i++)
        {
            if (kills >= GetMinKills(i))
            {
                result = i;
            }
        }
        return result;
    }

    public float CalcBonusLevelProgress(int kills)
    {
        if (kills < 0)
        {
            kills = 0;
        }
        float result = 0f;
        // 当前等级
        int _level = GetBonusLevel(kills);
        // Gives progress within the current level: 12 kills with the table above give (12-10)/15 ≈
        // 0.13. At maxLevel, the int.MaxValue divisor drives the result toward 0.
        result = (float)(kills - GetMinKills(_level)) / GetLevelUpNeedKills(_level);
        return result;
    }
    #endregion



}
