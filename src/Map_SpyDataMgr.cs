/*
 * Parses the map_spy JSON config into Map_SpyData records keyed by level. Each record gets the
 * shared reward fields, the AI plane level and list, and the player plane and level; GetSpyData
 * finds a record by level. Errors are not caught, so a bad entry throws out of LoadConfig and the
 * earlier records are kept.
 */
using System.Collections.Generic;

public class Map_SpyDataMgr : DataMgrSingleton<Map_SpyDataMgr> {
    private int maxLevel;

    List<Map_SpyData> dataList = new List<Map_SpyData>();

    protected override void LoadConfig() {
        dataList.Clear();
        string text = ConfigDataHelper.ReadFileContent("map_spy");
        Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kv in rootDic) {
            Map_SpyData itemData = new Map_SpyData();

            var itemDic = kv.Value as Dictionary<string, object>;
            itemData.level = int.Parse(kv.Key);
            Map_BasicLevelData.ReadReward(itemDic, itemData);

            itemData.aiPlaneLev = int.Parse(itemDic["aiPlaneLev"].ToString());
            // Any conversion result that is not a string list leaves aiPlaneList null.
            itemData.aiPlaneList = CYBEVIO.Utils.ReadType(itemDic["aiPlane"], typeof(List<string>)) as List<string>;

            itemData.playerPlaneLev = int.Parse(itemDic["playerPlaneLev"].ToString());
            itemData.playerPlane = itemDic["playerPlane"].ToString();

            dataList.Add(itemData);
            if (itemData.level > maxLevel) {
                maxLevel = itemData.level;
            }
        }

    }

    public Map_SpyData GetSpyData(int level) {
        foreach (var data in dataList) {
            if (data.level == level) {
                return data;
            }
        }
        return null;
    }

}
