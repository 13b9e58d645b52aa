/*
 * Reads the pilotless career levels from the "career_pilotless" JSON config, builds one
 * Career_PilotlessData per level key and keeps them in a list that GetPilotlessData searches by
 * level. Each record combines this mode's plane, target and stage numbers with the fields that
 * CareerDataHelper.ParseCareerBasicLevelData sets from the same entry.
 */
using System;
using System.Collections.Generic;

public class Career_PilotlessDataMgr : DataMgrSingleton<Career_PilotlessDataMgr> {

    List<Career_PilotlessData> dataList = new List<Career_PilotlessData>(); // config data list

    private int maxLevel;

    protected override void LoadConfig()
    {
        dataList.Clear();
        string fileContent = ConfigDataHelper.ReadFileContent("career_pilotless");
        Dictionary<string, object> allData = MiniJSON.Json.Deserialize(fileContent) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kvp in allData)
        {
            Career_PilotlessData data = new Career_PilotlessData();
            Dictionary<string, object> _data = kvp.Value as Dictionary<string, object>;
            data.level = int.Parse(kvp.Key);
            data.aiPlaneLev = int.Parse(_data["aiPlaneLev"].ToString());
            data.aiPlaneAmt = int.Parse(_data["aiPlaneAmt"].ToString());
            // Unlike the eval fields parsed in the duel, spy and survival managers, tgtType is
            // parsed case-sensitively, so the config text must match a SpecificType member name
            // exactly, otherwise Enum.Parse throws.
            data.tgtType = (SpecificType)Enum.Parse(typeof(SpecificType), _data["tgtType"].ToString());
            data.tgtAmt = int.Parse(_data["tgtAmt"].ToString());
            data.stage = int.Parse(_data["stage"].ToString());
            // Receives the same record and raw JSON entry after the mode-specific fields are set.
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
    public Career_PilotlessData GetPilotlessData(int level)
    {
        // Returns null when no loaded record has this level.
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

public class Career_PilotlessData : CareerBasicLevelData
{
    public int aiPlaneLev;
    public int aiPlaneAmt;
    public SpecificType tgtType;
    public int tgtAmt;
    public int stage;



    public override string ToString()
    {
        return base.ToString() + string.Format("[Career_PilotlessData: aiPlaneLev={0}, aiPlaneAmt={1}, tgtType={2}, tgtAmt={3}, stage={4}]", aiPlaneLev, aiPlaneAmt, tgtType, tgtAmt,stage);
    }

}
