/*
 * Parses the map_sweep JSON config into Map_SweepData records keyed by level; GetSweepData finds a
 * record by level. Nothing is caught, so a missing key or a bad number throws out of LoadConfig
 * and leaves the records parsed before it.
 */
using System.Collections.Generic;

public class Map_SweepDataMgr : DataMgrSingleton<Map_SweepDataMgr> {
    /// <summary>
    /// Highest level key parsed so far; starts at zero.
    /// </summary>
    private int maxLevel;

    List<Map_SweepData> dataList = new List<Map_SweepData>();

    protected override void LoadConfig() {
        dataList.Clear();
        string text = ConfigDataHelper.ReadFileContent("map_sweep");
        Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kv in rootDic) {
            Map_SweepData itemData = new Map_SweepData();

            var itemDic = kv.Value as Dictionary<string, object>;
            itemData.level = int.Parse(kv.Key);
            Map_BasicLevelData.ReadReward(itemDic, itemData);

            // The key names here match the field names directly, unlike the shortened keys in
            // other level configs.
            itemData.aiPlaneLev = int.Parse(itemDic["aiPlaneLev"].ToString());
            itemData.aiPlaneAmt1 = int.Parse(itemDic["aiPlaneAmt1"].ToString());
            itemData.aiPlaneAmt2 = int.Parse(itemDic["aiPlaneAmt2"].ToString());

            // tgtType must match a SpecificType member name or numeric value, case-sensitively;
            // otherwise Enum.Parse throws.
            itemData.tgtType = (SpecificType)System.Enum.Parse(typeof(SpecificType), itemDic["tgtType"].ToString());

            itemData.tgtLev = int.Parse(itemDic["tgtLev"].ToString());
            itemData.tgtAmt1 = int.Parse(itemDic["tgtAmt1"].ToString());
            itemData.tgtAmt2 = int.Parse(itemDic["tgtAmt2"].ToString());
            itemData.tgtProb = float.Parse(itemDic["tgtProb"].ToString());

            itemData.killTgtAmt = int.Parse(itemDic["killTgtAmt"].ToString());

            dataList.Add(itemData);
            if (itemData.level > maxLevel) {
                maxLevel = itemData.level;
            }
        }

    }

    public Map_SweepData GetSweepData(int level) {
        // First record with this level, or null.
        foreach (var data in dataList) {
            if (data.level == level) {
                return data;
            }
        }
        return null;
    }

}
