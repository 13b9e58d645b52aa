/*
 * Loads the defence career levels from the "career_defence" JSON config into a list and looks them
 * up by level. LoadConfig empties the list and turns each top-level entry into a
 * Career_DefenceData whose level comes from the entry's key. GetDefenceData then scans that list.
 */
using System.Collections.Generic;

public class Career_DefenceDataMgr : DataMgrSingleton<Career_DefenceDataMgr> {

    List<Career_DefenceData> dataList = new List<Career_DefenceData>(); // config data list

    private int maxLevel;

    protected override void LoadConfig()
    {
        dataList.Clear();
        string fileContent = ConfigDataHelper.ReadFileContent("career_defence");
        // The config must be a JSON object keyed by level number, e.g. "3": {...}; int.Parse
        // throws on a non-numeric key.
        Dictionary<string, object> allData = MiniJSON.Json.Deserialize(fileContent) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kvp in allData)
        {
            Career_DefenceData data = new Career_DefenceData();
            Dictionary<string, object> _data = kvp.Value as Dictionary<string, object>;
            data.level = int.Parse(kvp.Key);
            data.aiLev = int.Parse(_data["aiLev"].ToString());
            data.maxAiAmt = int.Parse(_data["maxAiAmt"].ToString());
            data.tgtAiAmt = int.Parse(_data["tgtAiAmt"].ToString());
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
    public Career_DefenceData GetDefenceData(int level)
    {
        // Linear scan that returns the first entry whose level matches, or null when none does.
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
