/*
 * Parses the map_duel JSON config into Map_DuelData records keyed by level, reading the shared
 * reward fields plus aiLev, aiID and rvl; GetDuelData finds a record by level. Errors are not
 * caught, so a bad entry throws out of LoadConfig and the earlier records are kept.
 */
using System.Collections.Generic;

public class Map_DuelDataMgr : DataMgrSingleton<Map_DuelDataMgr> {
    /// <summary>
    /// Highest level key parsed so far; starts at zero.
    /// </summary>
    private int maxLevel;

    List<Map_DuelData> dataList = new List<Map_DuelData>();

    protected override void LoadConfig() {
        dataList.Clear();
        string text = ConfigDataHelper.ReadFileContent("map_duel");
        Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kv in rootDic) {
            Map_DuelData itemData = new Map_DuelData();

            var itemDic = kv.Value as Dictionary<string, object>;
            itemData.level = int.Parse(kv.Key);
            Map_BasicLevelData.ReadReward(itemDic, itemData);

            itemData.aiLev = int.Parse(itemDic["aiLev"].ToString());
            itemData.aiID = itemDic["aiID"].ToString();
            itemData.revivalTimes = int.Parse(itemDic["rvl"].ToString());

            dataList.Add(itemData);
            if (itemData.level > maxLevel) {
                maxLevel = itemData.level;
            }
        }

    }

    public Map_DuelData GetDuelData(int level) {
        // Returns the first record whose level matches, or null.
        foreach (var data in dataList) {
            if (data.level == level) {
                return data;
            }
        }
        return null;
    }

}
