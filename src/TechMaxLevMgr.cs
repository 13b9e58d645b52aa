/*
 * Loads the "techMaxLev" config, a JSON object mapping tech position to its maximum level, into an
 * integer table. Lookups return 0 for any position that is not listed.
 */
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;
using MyDebug;

public class TechMaxLevMgr : DataMgrSingleton<TechMaxLevMgr> {

    private Dictionary<int, int> dataDic = new Dictionary<int, int>();

    protected override void LoadConfig() {
        dataDic.Clear();
        string dataStr = ConfigDataHelper.ReadFileContent("techMaxLev");
        Dictionary<string, object> dicType = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;
        foreach (var pair in dicType) {
            int pos = int.Parse(pair.Key);
            int maxLev = int.Parse(pair.Value.ToString());
            // Add throws if two keys parse to the same number, for example "1" and "01".
            dataDic.Add(pos, maxLev);
        }
    }

    public int GetTechMaxLev(int techPos) {
        int maxLev = 0;
        if (!dataDic.TryGetValue(techPos, out maxLev)) {
            maxLev = 0;
        }
        return maxLev;
    }

}
