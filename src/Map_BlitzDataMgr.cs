/*
 * Parses the map_blitz JSON config into Map_BlitzData records, one per top-level key, and uses
 * each key as the level; GetBlitzData finds a record by level. Any parse error is caught and
 * logged, so loading stops at the failing entry and the records added before it stay in the list.
 */
using System.Collections.Generic;
using MyDebug;

public class Map_BlitzDataMgr : DataMgrSingleton<Map_BlitzDataMgr> {
    /// <summary>
    /// Highest level key parsed so far; starts at zero.
    /// </summary>
    private int maxLevel;

    List<Map_BlitzData> dataList = new List<Map_BlitzData>();

    protected override void LoadConfig() {
        try
        {
            dataList.Clear();
            string text = ConfigDataHelper.ReadFileContent("map_blitz");
            Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kv in rootDic)
            {
                Map_BlitzData itemData = new Map_BlitzData();
                var itemDic = kv.Value as Dictionary<string, object>;
                itemData.level = int.Parse(kv.Key);
                Map_BasicLevelData.ReadReward(itemDic, itemData);//思路上解析奖励序列
                itemData.aiLev = int.Parse(itemDic["aiLev"].ToString());
                itemData.maxAiAmt = int.Parse(itemDic["maxAiAmt"].ToString());
                itemData.tgtAiAmt = int.Parse(itemDic["tgtAiAmt"].ToString());
                dataList.Add(itemData);
                if(itemData.level > maxLevel)
                {
                    maxLevel = itemData.level;
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("大地图-闪击 数据解析错误");
            Debug.LogError(ex);

        }
    }

    public Map_BlitzData GetBlitzData(int level) {
        // Linear search that returns the first record with this level, or null.
        foreach(var data in dataList) {
            if(data.level == level) {
                return data;
            }
        }
        return null;
    }

}
