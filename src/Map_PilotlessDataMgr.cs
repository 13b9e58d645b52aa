/*
 * Parses the map_pilotless JSON config into Map_PilotlessData records keyed by level, mapping
 * short keys onto named fields; GetPilotlessData finds a record by level. Every key is read with
 * the indexer and int.Parse, so a missing key or a non-integer value throws out of LoadConfig and
 * leaves the earlier records in the list.
 */
using System.Collections.Generic;

public class Map_PilotlessDataMgr : DataMgrSingleton<Map_PilotlessDataMgr> {
    /// <summary>
    /// Highest level key parsed so far; starts at zero.
    /// </summary>
    private int maxLevel;

    List<Map_PilotlessData> dataList = new List<Map_PilotlessData>();

    protected override void LoadConfig() {
        dataList.Clear();
        string text = ConfigDataHelper.ReadFileContent("map_pilotless");
        Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kv in rootDic) {
            Map_PilotlessData itemData = new Map_PilotlessData();

            var itemDic = kv.Value as Dictionary<string, object>;
            itemData.level = int.Parse(kv.Key);
            Map_BasicLevelData.ReadReward(itemDic, itemData);

            itemData.aiPlaneLev = int.Parse(itemDic["pLev"].ToString());
            itemData.aiPlaneAmt = int.Parse(itemDic["pAmt"].ToString());

            itemData.pilotlessPlaneLev = int.Parse(itemDic["piLev"].ToString());
            itemData.pilotlessPlaneAmt = int.Parse(itemDic["piAmt"].ToString());

            itemData.targetPlaneAmt = int.Parse(itemDic["tgtPAmt"].ToString());
            itemData.targetPilotlessAmt = int.Parse(itemDic["tgtPiAmt"].ToString());

            // pM1 and pM2 feed the initial and full AI sortie counts; piM1 and piM2 below do the
            // same for pilotless planes.
            itemData.aiTgtPlaneInitAmt = int.Parse(itemDic["pM1"].ToString());
            itemData.aiTgtPlaneMaxAmt = int.Parse(itemDic["pM2"].ToString());

            itemData.pilotlessTgtInitAmt = int.Parse(itemDic["piM1"].ToString());
            itemData.pilotlessTgtMaxAmt = int.Parse(itemDic["piM2"].ToString());

            dataList.Add(itemData);
            if (itemData.level > maxLevel) {
                maxLevel = itemData.level;
            }
        }

    }

    public Map_PilotlessData GetPilotlessData(int level) {
        // First record with this level, or null.
        foreach (var data in dataList) {
            if (data.level == level) {
                return data;
            }
        }
        return null;
    }

}
