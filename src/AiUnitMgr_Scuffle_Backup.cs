/*
 * Loads the missionAI_T7 JSON config into a map from each integer key to a list of MissionAiUnit
 * entries. Each entry gets one unit per string in its planes array, and every unit shares that
 * entry's aiLev value. GetUnitsList looks the lists up by key.
 */
using System.Collections.Generic;

/// <summary>
/// 遭遇战单位数据管理类
/// </summary>
public class AiUnitMgr_Scuffle_Backup : DataMgrSingleton<AiUnitMgr_Scuffle_Backup> {

    Dictionary<int,List<MissionAiUnit>> unitsDataDic = new Dictionary<int, List<MissionAiUnit>>();
    public AiUnitMgr_Scuffle_Backup() {

    }

    protected override void LoadConfig() {
        unitsDataDic.Clear();
        string text = ConfigDataHelper.ReadFileContent("missionAI_T7");
        Dictionary<string, object> rootDic = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;

        foreach (KeyValuePair<string, object> kv in rootDic) {
            int i_levelinfo = int.Parse(kv.Key);
            List<MissionAiUnit> itemData = new List<MissionAiUnit> ();
            // The list is stored before its units are parsed, so an exception later in this entry
            // leaves an empty list under that key.
            unitsDataDic[i_levelinfo] = itemData;
            //初始化自己的AI序列
            var itemDic = kv.Value as Dictionary<string, object>;
            int i_level = int.Parse(itemDic["aiLev"].ToString());


            List<string> stringDataList = CYBEVIO.Utils.ReadType(itemDic["planes"], typeof(List<string>)) as List<string>;

            foreach(string codeString in stringDataList) {
                MissionAiUnit unit = new MissionAiUnit();
                unit.level = i_level;
                unit.code = codeString;
                itemData.Add(unit);
            }
        }
    }

    /// <summary>
    /// 获取设定关卡数据
    /// </summary>
    public List<MissionAiUnit> GetUnitsList(int secIdx) {
        List<MissionAiUnit> unitList = null;
        // Null for an unknown key; otherwise the stored list itself, so changes made by a caller
        // alter the loaded data.
        unitsDataDic.TryGetValue(secIdx, out unitList);
        return unitList;
    }

}
