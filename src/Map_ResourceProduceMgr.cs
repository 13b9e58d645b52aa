/*
 * Parses the map_resourceProduce JSON config into Map_ResourcesProduceData records keyed by
 * integer id. GetResourcesProduceData finds one by id and returns the first match or null.
 */
using System.Collections.Generic;

public class Map_ResourceProduceMgr : DataMgrSingleton<Map_ResourceProduceMgr> {

    List<Map_ResourcesProduceData> dataList = new List<Map_ResourcesProduceData>();

    protected override void LoadConfig() {
        dataList.Clear();
        string text = ConfigDataHelper.ReadFileContent("map_resourceProduce");
        Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kv in rootDic) {
            Map_ResourcesProduceData itemData = new Map_ResourcesProduceData();
            var itemDic = kv.Value as Dictionary<string, object>;

            itemData.id = int.Parse(kv.Key);
            // itv, amt and cap are optional: DataUtil.TryGetInt is given fallbacks of
            // int.MaxValue, 0 and 0.
            itemData.interval = DataUtil.TryGetInt(itemDic, "itv", int.MaxValue);
            itemData.amount = DataUtil.TryGetInt(itemDic, "amt", 0);
            itemData.capacity = DataUtil.TryGetInt(itemDic, "cap", 0);

            // resCat and resProb are required and split on commas; their entries pair up by index
            // in GetRandomResources.
            itemData.resource = DataUtil.ParseCostTypeList(itemDic["resCat"].ToString(), ',');
            itemData.resourceProb = DataUtil.ParseIntList(itemDic["resProb"].ToString(), ',');

            dataList.Add(itemData);
        }
    }

    public Map_ResourcesProduceData GetResourcesProduceData(int id) {
        foreach (var data in dataList) {
            if (data.id == id) {
                return data;
            }
        }
        return null;
    }

}
