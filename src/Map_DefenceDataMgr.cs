/*
 * Parses the map_defence JSON config into Map_DefenceData records, one per top-level key, and uses
 * each key as the level; GetDefenceData finds a record by level. The list is cleared before the
 * try block. Any parse error is caught and logged, which leaves only the records added before the
 * failing entry.
 */
using System.Collections.Generic;
using MyDebug;

public class Map_DefenceDataMgr : DataMgrSingleton<Map_DefenceDataMgr> {
    /// <summary>
    /// Highest level key parsed so far; starts at zero.
    /// </summary>
    private int maxLevel;

    List<Map_DefenceData> dataList = new List<Map_DefenceData>();

    protected override void LoadConfig() {
        dataList.Clear();
        try
        {
            string text = ConfigDataHelper.ReadFileContent("map_defence");
            Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kv in rootDic)
            {
                Map_DefenceData itemData = new Map_DefenceData();
                var itemDic = kv.Value as Dictionary<string, object>;
                itemData.level = int.Parse(kv.Key);
                Map_BasicLevelData.ReadReward(itemDic, itemData);
                itemData.aiLev = int.Parse(itemDic["aiLev"].ToString());
                itemData.maxAiAmt = int.Parse(itemDic["maxAiAmt"].ToString());
                itemData.tgtAiAmt = int.Parse(itemDic["tgtAiAmt"].ToString());
                dataList.Add(itemData);
                if (itemData.level > maxLevel)
                {
                    maxLevel = itemData.level;
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("大地图-防卫 数据解析错误");
            Debug.LogError(ex);
        }
    }

    public Map_DefenceData GetDefenceData(int level) {
        // Linear search that returns the first record with this level, or null.
        foreach(var data in dataList) {
            if(data.level == level) {
                return data;
            }
        }
        return null;
    }
}
