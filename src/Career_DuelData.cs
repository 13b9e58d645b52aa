/*
 * Loads duel career levels from the "career_duel" JSON config and serves them by level number, and
 * defines the Career_DuelData record they fill. LoadConfig rebuilds the list from the JSON object,
 * one record per level key, and GetDuelData searches that list linearly.
 */
using System;
using System.Collections.Generic;

public class Career_DuelDataMgr : DataMgrSingleton<Career_DuelDataMgr> {

    List<Career_DuelData> dataList = new List<Career_DuelData>(); // config data list

    private int maxLevel;

    protected override void LoadConfig()
    {
        dataList.Clear();
        string fileContent = ConfigDataHelper.ReadFileContent("career_duel");
        Dictionary<string, object> allData = MiniJSON.Json.Deserialize(fileContent) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kvp in allData)
        {
            Career_DuelData data = new Career_DuelData();
            Dictionary<string, object> _data = kvp.Value as Dictionary<string, object>;
            data.level = int.Parse(kvp.Key);
            data.aiLev = int.Parse(_data["aiLev"].ToString());
            data.aiID = _data["aiID"].ToString();
            data.time = int.Parse(_data["time"].ToString());
            // The config key is "rvl", and its value is stored in revivalTimes.
            data.revivalTimes = int.Parse(_data["rvl"].ToString());
            // The eval name is matched case-insensitively against CareerTaskEval member names; a
            // name with no matching member throws.
            data.eval = (CareerTaskEval)Enum.Parse(typeof(CareerTaskEval), _data["eval"].ToString(), true);
            // The as-cast leaves evalParam null if ReadType does not return a List<int>.
            data.evalParam = CYBEVIO.Utils.ReadType(_data["evalParam"], typeof(List<int>)) as List<int>;
            CareerDataHelper.ParseCareerBasicLevelData(data, _data);
            dataList.Add(data);

            if (data.level > maxLevel)
            {
                maxLevel = data.level; // update maxlevel
            }
        }
    }


    /// <summary>
    /// dataList
    /// 根据level字段索引获取数据
    /// </summary>
    /// <returns>指定level的对象</returns>
    public Career_DuelData GetDuelData(int level)
    {
        // Returns the first record with the requested level, or null if no config key had it.
        foreach (var item in this.dataList)
        {
            if (item.level == level)
            {
                return item;
            }
        }


        return null;
    }

}


public class Career_DuelData : CareerBasicLevelData
{
    public int aiLev;
    public string aiID;
    public int time;
    public int revivalTimes; // 复活次数
    public override string ToString()
    {
        // The base description comes first, then this type's four fields.
        return string.Format(base.ToString() + " [Career_DuelData: aiLev={0}, aiID={1}, time={2}, revivalTimes={3}]", aiLev, aiID, time, revivalTimes);
    }

}
