/*
 * Loads spy career levels from the "career_spy" JSON config into Career_SpyData records, one per
 * level key, and serves them through GetSpyData by linear search. Besides single numbers, each
 * record carries a list of AI plane identifiers and a list of evaluation parameters, both read
 * through CYBEVIO.Utils.ReadType.
 */
using System;
using System.Collections.Generic;

public class Career_SpyDataMgr : DataMgrSingleton<Career_SpyDataMgr> {

    List<Career_SpyData> dataList = new List<Career_SpyData>(); // config data list

    private int maxLevel;

    protected override void LoadConfig()
    {
        dataList.Clear();
        string fileContent = ConfigDataHelper.ReadFileContent("career_spy");
        Dictionary<string, object> allData = MiniJSON.Json.Deserialize(fileContent) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kvp in allData)
        {
            Career_SpyData data = new Career_SpyData();
            Dictionary<string, object> _data = kvp.Value as Dictionary<string, object>;
            data.level = int.Parse(kvp.Key);
            data.aiPlaneLev = int.Parse(_data["aiPlaneLev"].ToString());
            // The config key is "aiPlane". The as-cast replaces the field's initial empty list,
            // and yields null if ReadType returns something other than a List<string>.
            data.aiPlaneList = CYBEVIO.Utils.ReadType(_data["aiPlane"], typeof(List<string>)) as List<string>;
            data.playerPlaneLev = int.Parse(_data["playerPlaneLev"].ToString());
            data.playerPlane = _data["playerPlane"].ToString();
            // Case-insensitive match against CareerTaskEval names; an unmatched name throws.
            data.eval = (CareerTaskEval)Enum.Parse(typeof(CareerTaskEval), _data["eval"].ToString(), true);
            data.evalParam = CYBEVIO.Utils.ReadType(_data["evalParam"], typeof(List<int>)) as List<int>;
            CareerDataHelper.ParseCareerBasicLevelData(data, _data);
            dataList.Add(data);

            if (data.level > maxLevel)
            {
                maxLevel = data.level; // update maxlevel
            }
        }
    }


    /// <summary>
    /// dataList
    /// 根据level字段索引获取数据
    /// </summary>
    /// <returns>指定level的对象</returns>
    public Career_SpyData GetSpyData(int level)
    {
        // The first match wins; null means the level was not in the config.
        foreach (var item in this.dataList)
        {
            if (item.level == level)
            {
                return item;
            }
        }


        return null;
    }

}

public class Career_SpyData : CareerBasicLevelData
{
    public int aiPlaneLev;
    public List<string> aiPlaneList = new List<string>();
    public int playerPlaneLev;
    public string playerPlane;



    public override string ToString()
    {
        // aiPlaneList is printed as a JSON array through MiniJSON, e.g. ["a","b"], rather than as
        // the list's type name.
        return string.Format(base.ToString() + "[Career_SpyData: aiPlaneLev={0}, aiPlaneList={1}, playerPlaneLev={2}, playerPlane={3}]", aiPlaneLev, MiniJSON.Json.Serialize(aiPlaneList), playerPlaneLev, playerPlane);
    }

}
