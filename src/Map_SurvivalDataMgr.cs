/*
 * Parses the map_survival JSON config into Map_SurvivalData records keyed by level, reading the
 * shared reward fields and a wave list; GetSurvivalData finds a record by level. Errors are not
 * caught, so a bad entry throws out of LoadConfig and the records parsed before it are kept.
 */
using System.Collections.Generic;

public class Map_SurvivalDataMgr : DataMgrSingleton<Map_SurvivalDataMgr> {
    /// <summary>
    /// Highest level key parsed so far; starts at zero.
    /// </summary>
    private int maxLevel;

    List<Map_SurvivalData> dataList = new List<Map_SurvivalData>();

    protected override void LoadConfig() {
        dataList.Clear();
        string text = ConfigDataHelper.ReadFileContent("map_survival");
        Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kv in rootDic) {
            Map_SurvivalData itemData = new Map_SurvivalData();
            var itemDic = kv.Value as Dictionary<string, object>;
            itemData.level = int.Parse(kv.Key);
            Map_BasicLevelData.ReadReward(itemDic, itemData);

            itemData.waveList.Clear();
            List<string> waveList = CYBEVIO.Utils.ReadType(itemDic["wave"], typeof(List<string>)) as List<string>;
            // Each string is one wave of comma-separated units, each written as level or
            // levelxamount; "3x4,6" gives level 3 with amount 4 and level 6 with amount 1.
            foreach (string s_wave in waveList) {
                AiWave aiWave = new AiWave();
                aiWave.unitList.Clear();
                string[] unitSectionList = s_wave.Split(new char[] { ',' });
                foreach (string unitSection in unitSectionList) {
                    string[] unitSectionSplit = unitSection.Split(new char[] { 'x' });
                    // Without an x part the amount defaults to 1; an empty section makes int.Parse
                    // throw.
                    int levSplit = int.Parse(unitSectionSplit[0]);
                    int amountSplit = unitSectionSplit.Length > 1 ? int.Parse(unitSectionSplit[1]) : 1;

                    AiWaveUnit waveUnit = new AiWaveUnit();
                    waveUnit.level = levSplit;
                    waveUnit.amount = amountSplit;

                    aiWave.unitList.Add(waveUnit);
                }
                itemData.waveList.Add(aiWave);
            }

            dataList.Add(itemData);
            if (itemData.level > maxLevel) {
                maxLevel = itemData.level;
            }
        }

    }

    public Map_SurvivalData GetSurvivalData(int level) {
        // First record with this level, or null.
        foreach (var data in dataList) {
            if (data.level == level) {
                return data;
            }
        }
        return null;
    }

}
