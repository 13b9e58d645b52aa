/*
 * Loads two JSON configs, the daily-task table and the free-chest opening times, through
 * ConfigDataHelper and MiniJSON, and caches each parsed object in a static field. Both getters
 * load lazily: when called with loadIfNone while their own cache is empty, they call ReloadAll,
 * which rebuilds both caches together. Task entries are looked up by numeric id. The chest data
 * turns a position in the week into the seconds until the next opening.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 任务合集的配置: 日常任务 (commonTaskCfg), 每日免费宝箱的开放时刻 (freeChestCfg, 距周一零点)
/// </summary>
public static class CfgDataCollection
{
    public class CommonTaskCfgDetail
    {
        public string name;
        public string desc;
        public int tgtNum;
        public int score;
    }

    public class CommonTaskCfgData
    {
        readonly Dictionary<int, CommonTaskCfgDetail> details = new Dictionary<int, CommonTaskCfgDetail>();

        public CommonTaskCfgData(Dictionary<string, object> dic)
        {
            foreach (var kv in dic)
            {
                var item = kv.Value as Dictionary<string, object>;
                // Keys must be integer strings or int.Parse throws; name and desc are read with
                // the indexer, so an entry missing either one throws KeyNotFoundException.
                details[int.Parse(kv.Key)] = new CommonTaskCfgDetail
                {
                    name = item["name"].ToString(),
                    desc = item["desc"].ToString(),
                    tgtNum = DataUtil.TryGetInt(item, "tgtNum"),
                    score = DataUtil.TryGetInt(item, "score"),
                };
            }
        }

        /// <summary>
        /// 无任务 (id 0, 等待下一个) 时为空配置
        /// </summary>
        public CommonTaskCfgDetail GetCommonTaskCfgDetail(int id)
        {
            CommonTaskCfgDetail detail;
            // A miss returns a fresh detail that is not stored, with null texts and score 0, so
            // callers never receive null.
            return details.TryGetValue(id, out detail) ? detail : new CommonTaskCfgDetail();
        }
    }

    public class FreeChestCfgData
    {
        const int WeekSeconds = 7 * 24 * 3600;
        readonly List<int> openSeconds = new List<int>();

        public FreeChestCfgData(Dictionary<string, object> dic)
        {
            foreach (var key in dic.Keys)
            {
                // ReadTime turns each key, with its entry in dic, into seconds; key order does not
                // matter because only the minimum is used later.
                openSeconds.Add(ActivityModeLimitDataMgr.ReadTime(key, dic));
            }
        }

        public double TimeToNextNearestPeriod(double secondsInWeek)
        {
            // Starting from a full week means an empty openSeconds list yields 604800.
            double result = WeekSeconds;
            foreach (int open in openSeconds)
            {
                // Adding WeekSeconds keeps the remainder non-negative while secondsInWeek stays
                // within one week. Example: at 7200, openings 3600 and 10800 give 601200 and 3600,
                // so the result is 3600; an opening at exactly the current second gives 0.
                result = Math.Min(result, (open - secondsInWeek + WeekSeconds) % WeekSeconds);
            }
            return result;
        }
    }

    static CommonTaskCfgData commonTaskCfgData;
    static FreeChestCfgData freeChestCfgData;

    static Dictionary<string, object> Read(string fileName)
    {
        return Json.Deserialize(ConfigDataHelper.ReadFileContent(fileName)) as Dictionary<string, object>;
    }

    public static CommonTaskCfgData GetCommonTaskCfgData(bool loadIfNone)
    {
        if (commonTaskCfgData == null && loadIfNone)
        {
            ReloadAll();
        }
        // Stays null when nothing has been loaded and loadIfNone is false.
        return commonTaskCfgData;
    }

    public static FreeChestCfgData GetFreeChestCfgData(bool loadIfNone)
    {
        if (freeChestCfgData == null && loadIfNone)
        {
            ReloadAll();
        }
        return freeChestCfgData;
    }

    public static void ReloadAll()
    {
        // commonTaskCfgData is replaced first, so if the second read throws, the two caches come
        // from different loads. A file that does not parse to an object gives a null dictionary,
        // and the constructor's foreach then throws.
        commonTaskCfgData = new CommonTaskCfgData(Read("commonTaskCfg"));
        freeChestCfgData = new FreeChestCfgData(Read("freeChestCfg"));
    }
}
