/*
 * Loads the player's saved activity record: the week block sets the stored week start day and
 * random seed, then the "endless" and "dare" sub-objects go to their own record managers.
 * IsUpdated tells those managers whether the stored week is the current one, and TryToResetPeriod
 * asks each of them to start a new period when needed.
 */
using System.Collections.Generic;

public class ActivityModeRecordMgr : Singleton<ActivityModeRecordMgr>
{
    private string lastWeekFirstDay = string.Empty;
    private int randomSeed = -1;

    public int RandomSeed { get { return this.randomSeed; } }
    public string LastWeekFirstDay { get { return this.lastWeekFirstDay; } }

    public void LoadRecord(string json)
    {
        var rootDic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        // Must run before the mode records load, since their reset checks read IsUpdated, which
        // depends on lastWeekFirstDay.
        this.LoadWeekInfoData(rootDic);

        Singleton<EndlessModeRecordMgr>.inst.LoadRecord(DataUtil.TryGetDictionary(rootDic, "endless"));

        Singleton<DareModeRecordMgr>.inst.LoadRecord(DataUtil.TryGetDictionary(rootDic, "dare"));
    }

    private void LoadWeekInfoData(Dictionary<string, object> dic)
    {
        Dictionary<string, object> weekInfoDic = null;
        if (dic != null && dic.ContainsKey("week"))
        {
            weekInfoDic = dic["week"] as Dictionary<string, object>;
        }

        // Missing or malformed week data leaves an empty day string, so IsUpdated is false until a
        // record with the current week is loaded.
        if (weekInfoDic == null)
        {
            this.lastWeekFirstDay = string.Empty;
            this.randomSeed = -1;
        }
        else
        {
            this.lastWeekFirstDay = DataUtil.TryGetString(weekInfoDic, "day", string.Empty);
            this.randomSeed = DataUtil.TryGetInt(weekInfoDic, "seed", -1);
        }
    }

    /// <summary>
    /// True only when the stored day string equals the current week's first day formatted as
    /// yyyy-MM-dd, for example "2020-03-02" stored and the same date now.
    /// </summary>
    public bool IsUpdated
    {
        get
        {
            var firstDayOfWeek = TimeManager.inst.WeekFirstDay;
            var s = firstDayOfWeek.ToString("yyyy-MM-dd");
            if (s != lastWeekFirstDay)
            {
                return false;
            }

            return true;
        }
    }

    public void TryToResetPeriod()
    {
        Singleton<DareModeRecordMgr>.inst.ResetPeriodIfNeed();
        Singleton<EndlessModeRecordMgr>.inst.ResetPeriodIfNeed();
    }
}
