/*
 * Parses the map_boss JSON config into Map_BossData records keyed by level. Each record gets the
 * shared reward fields, boss ID, displayed level, wave list, bpPlane, bpAmount and a second reward
 * list read from rwd2. GetBossData finds a record by level. Nothing is caught here, so a bad entry
 * throws out of LoadConfig and the records parsed before it stay in the list.
 */
using System.Collections.Generic;

public class Map_BossDataMgr : DataMgrSingleton<Map_BossDataMgr> {
    private int maxLevel;

    List<Map_BossData> dataList = new List<Map_BossData>();

    protected override void LoadConfig() {
        dataList.Clear();
        string text = ConfigDataHelper.ReadFileContent("map_boss");
        Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kv in rootDic) {
            Map_BossData itemData = new Map_BossData();

            var itemDic = kv.Value as Dictionary<string, object>;
            itemData.level = int.Parse(kv.Key);
            Map_BasicLevelData.ReadReward(itemDic, itemData);

            itemData.bossID = int.Parse(itemDic["bsID"].ToString());  //实际ID
            itemData.displayLev = int.Parse(itemDic["lv"].ToString());  //显示level

            itemData.waveList.Clear();
            List<string> waveList = CYBEVIO.Utils.ReadType(itemDic["wave"], typeof(List<string>)) as List<string>;
            // Each wave string is a comma-separated list of units, each written as level or
            // levelxamount; for example "5x3,7" gives level 5 with amount 3 and level 7 with
            // amount 1.
            foreach (string s_wave in waveList) {
                AiWave aiWave = new AiWave();
                aiWave.unitList.Clear();
                string[] unitSectionList = s_wave.Split(new char[] { ',' });
                foreach (string unitSection in unitSectionList) {
                    string[] unitSectionSplit = unitSection.Split(new char[] { 'x' });
                    int levSplit = int.Parse(unitSectionSplit[0]);
                    // Without an x part the amount defaults to 1; an empty section makes int.Parse
                    // throw.
                    int amountSplit = unitSectionSplit.Length > 1 ? int.Parse(unitSectionSplit[1]) : 1;

                    AiWaveUnit waveUnit = new AiWaveUnit();
                    waveUnit.level = levSplit;
                    waveUnit.amount = amountSplit;

                    aiWave.unitList.Add(waveUnit);
                }
                itemData.waveList.Add(aiWave);
            }


            itemData.bpPlane = itemDic["bpP"].ToString();       //boss当作dp机种类
            itemData.bpAmount = int.Parse(itemDic["bpA"].ToString());       //假boss数量
            itemData.bossReward = DataUtil.ParseCostList(itemDic["rwd2"].ToString(), ',', ':');

            dataList.Add(itemData);
            if (itemData.level > maxLevel) {
                maxLevel = itemData.level;
            }
        }

    }

    public Map_BossData GetBossData(int level) {
        // Returns the first record whose level matches, or null.
        foreach (var data in dataList) {
            if (data.level == level) {
                return data;
            }
        }
        return null;
    }

}
