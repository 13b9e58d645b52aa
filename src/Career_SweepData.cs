/*
 * Loads sweep career levels from the "career_sweep" JSON config into Career_SweepData records,
 * each keyed by its entry's level, and returns them from GetSweepData. Each record holds this
 * mode's AI plane and target settings plus the fields that
 * CareerDataHelper.ParseCareerBasicLevelData sets from the same entry.
 */
using System;
using System.Collections.Generic;

public class Career_SweepDataMgr : DataMgrSingleton<Career_SweepDataMgr> {

    List<Career_SweepData> dataList = new List<Career_SweepData>(); // config data list

    private int maxLevel;

    protected override void LoadConfig()
    {
        dataList.Clear();
        string fileContent = ConfigDataHelper.ReadFileContent("career_sweep");
        Dictionary<string, object> allData = MiniJSON.Json.Deserialize(fileContent) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kvp in allData)
        {
            Career_SweepData data = new Career_SweepData();
            Dictionary<string, object> _data = kvp.Value as Dictionary<string, object>;
            data.level = int.Parse(kvp.Key);
            data.aiPlaneLev = int.Parse(_data["aiPlaneLev"].ToString());
            data.aiPlaneAmt1 = int.Parse(_data["aiPlaneAmt1"].ToString());
            data.aiPlaneAmt2 = int.Parse(_data["aiPlaneAmt2"].ToString());
            // Case-sensitive parse: the text must equal a SpecificType member name exactly, or
            // Enum.Parse throws.
            data.tgtType = (SpecificType)Enum.Parse(typeof(SpecificType), _data["tgtType"].ToString());
            data.tgtLev = int.Parse(_data["tgtLev"].ToString());
            data.tgtAmt1 = int.Parse(_data["tgtAmt1"].ToString());
            data.tgtAmt2 = int.Parse(_data["tgtAmt2"].ToString());
            // tgtProb is the only fractional field, and float.Parse reads it using the current
            // culture's number format.
            data.tgtProb = float.Parse(_data["tgtProb"].ToString());
            data.killTgtAmt = int.Parse(_data["killTgtAmt"].ToString());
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
    public Career_SweepData GetSweepData(int level)
    {
        // Returns the first record whose level equals the argument, or null if there is none.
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

public class Career_SweepData : CareerBasicLevelData
{
    public int aiPlaneLev;
    public int aiPlaneAmt1;
    public int aiPlaneAmt2;
    public SpecificType tgtType;
    public int tgtLev;
    public int tgtAmt1;
    public int tgtAmt2;
    public float tgtProb;
    public int killTgtAmt;



    public override string ToString()
    {
        // Prints level here in addition to whatever base.ToString() shows, followed by every sweep
        // field.
        return base.ToString() + string.Format("[Career_SweepData: level={0}, aiPlaneLev={1}, aiPlaneAmt1={2}, aiPlaneAmt2={3}, tgtType={4}, tgtLev={5}, tgtAmt1={6}, tgtAmt2={7}, tgtProb={8}, killTgtAmt={9}]", level, aiPlaneLev, aiPlaneAmt1, aiPlaneAmt2, tgtType, tgtLev, tgtAmt1, tgtAmt2, tgtProb, killTgtAmt);
    }

}
