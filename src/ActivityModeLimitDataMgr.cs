/*
 * Holds the weekly opening windows and entry limits for the endless and dare modes, read from the
 * "activityModeLimit" config. LoadConfig fills both window lists and the limit fields; the calc
 * methods then test the current time against each window, measured as seconds from
 * TimeManager.inst.WeekFirstDay. A window's position in its list is the period index returned to
 * callers, who compare it with the period stored in their records.
 */
using System.Collections.Generic;

public class ActivityModeLimitDataMgr : DataMgrSingleton<ActivityModeLimitDataMgr>
{
    /// <summary>
    /// Stays 0 if the config has no "dare" section; the endless fields below keep their initial
    /// values in the same case.
    /// </summary>
    private int minPlayerLev_Endless;
    private int minPlayerLev_Dare;
    private int attackTimes_Endless = 3;
    private int coolingInterval_Endless = 3600;

    private List<ModeOpenLimitInfo> endlessOpenLimitInfoList = new List<ModeOpenLimitInfo>();
    private List<ModeOpenLimitInfo> dareOpenLimitInfoList = new List<ModeOpenLimitInfo>();


    public int AttackTimes_Endless { get { return attackTimes_Endless; } }
    public int CoolingInterval_Endless { get { return coolingInterval_Endless; } }
    public int MinPlayerLev_Endless { get { return minPlayerLev_Endless; } }
    public int MinPlayerLev_Dare { get { return minPlayerLev_Dare; } }


    #region LOAD_CFG

    protected override void LoadConfig()
    {
        // A JSON root that is not an object skips loading both sections and leaves every field at
        // its current value.
        var json = ConfigDataHelper.ReadFileContent("activityModeLimit");
        var dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        if (dic != null)
        {
            // Indexing assumes both keys exist; a section whose value is not an object becomes
            // null and is skipped by the loader.
            LoadDareModeData(dic["dare"] as Dictionary<string, object>);
            LoadEndlessModeData(dic["endless"] as Dictionary<string, object>);
        }
    }

    private void LoadDareModeData(Dictionary<string, object> dic)
    {
        if (dic == null)
        {
            return;
        }

        LoadOpenLimitInfo(dic, dareOpenLimitInfoList);

        minPlayerLev_Dare = DataUtil.TryGetInt(dic, "minLev", 3);
    }

    private void LoadEndlessModeData(Dictionary<string, object> dic)
    {
        if (dic == null)
        {
            return;
        }

        LoadOpenLimitInfo(dic, endlessOpenLimitInfoList);

        // The third argument is the value used when the key is absent, matching the field
        // initialisers so a partial section behaves like a missing one.
        attackTimes_Endless = DataUtil.TryGetInt(dic, "times", 3);
        coolingInterval_Endless = DataUtil.TryGetInt(dic, "interval", 3600);
        minPlayerLev_Endless = DataUtil.TryGetInt(dic, "minLev", 3);
    }

    /// <summary>
    /// Clears the target list first so a reload does not append duplicates. Each entry under
    /// "limit" becomes one window, keyed by a numeric string, added in the dictionary's enumeration
    /// order; that order, not info.id, sets the list index.
    /// </summary>
    private void LoadOpenLimitInfo(Dictionary<string, object> rootDic, List<ModeOpenLimitInfo> infoList)
    {
        infoList.Clear();
        var dic = rootDic["limit"] as Dictionary<string, object>;
        foreach (var kv in dic)
        {
            var infoDic = kv.Value as Dictionary<string, object>;
            var info = new ModeOpenLimitInfo();
            info.id = int.Parse(kv.Key);
            info.openOffset = ReadTime("open", infoDic);
            info.closeOffset = ReadTime("close", infoDic);
            infoList.Add(info);
        }
    }


    /// <summary>
    /// 从Json中读取时间
    /// </summary>
    /// <returns>秒数</returns>
    public static int ReadTime(string key, Dictionary<string, object> rootDic)
    {
        var value = 0;
        if (rootDic.ContainsKey(key))
        {
            var dic = (Dictionary<string, object>)rootDic[key];
            value = TimeManager.CalcTotalSeconds(int.Parse(dic["days"].ToString()), int.Parse(dic["hours"].ToString()), int.Parse(dic["minutes"].ToString()));
        }
        return value;
    }
    #endregion

    #region FUNCS

    public int CalcOpenTimeOffset_Endless(out int _restTime)
    {
        return CalcOpenTimeOffsetByCfgDataList(endlessOpenLimitInfoList, out _restTime);
    }

    public int CalcOpenTimeOffset_Dare(out int _restTime)
    {
        return CalcOpenTimeOffsetByCfgDataList(dareOpenLimitInfoList, out _restTime);
    }

    /// <summary>
    /// Returns the index of the first window that contains now and sets _restTime to the seconds
    /// until it closes. If none is open it returns -1 and _restTime is the smallest wait until any
    /// window next opens; an empty list gives -1 with int.MaxValue.
    /// </summary>
    private int CalcOpenTimeOffsetByCfgDataList(List<ModeOpenLimitInfo> cfgDataList, out int _restTime)
    {
        var finalResult = -1;
        var restTime = int.MaxValue;

        for (int i = 0; i < cfgDataList.Count; i++)
        {
            var data = cfgDataList[i];
            var time = 0;
            var isOpen = CalcOpenTimeOffset(data.openOffset, data.closeOffset, out time);
            if (isOpen)
            {
                finalResult = i;
                restTime = time;
                break;
            }
            else if (time < restTime)
            {
                restTime = time;
            }
        }

        _restTime = restTime;
        return finalResult;
    }



    /// <summary>
    /// Both edges are absolute times built from the week start, and both edges count as open.
    /// Before the window, the wait is the time until it opens; after it, the wait is one week
    /// (604800 s) minus the time since it opened. Example: opening 1 day after week start, now 3
    /// days after, gives 604800 - 172800 = 432000 s.
    /// </summary>
    public static bool CalcOpenTimeOffset(int openOffsetSeconds, int closeOffsetSeconds, out int _restTime)
    {
        bool isInTime = false;

        var current = TimeManager.inst.WeekFirstDay.AddSeconds(openOffsetSeconds);
        var end = TimeManager.inst.WeekFirstDay.AddSeconds(closeOffsetSeconds);
        var now = TimeManager.inst.ZoomNow;

        if (now >= current && now <= end)
        {
            _restTime = (int)(end - now).TotalSeconds;
            isInTime = true;
        }
        else {
            isInTime = false;
            if (now < current)
            {
                _restTime = (int)(current - now).TotalSeconds;
            }
            else
            {
                _restTime = (int)(7 * 24 * 60 * 60 - (now - current).TotalSeconds);
            }
        }

        return isInTime;
    }
    #endregion
}
