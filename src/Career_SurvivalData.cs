/*
 * Loads survival career levels from the "career_survival" JSON config and returns them by level.
 * Each level lists its AI waves as strings. LoadConfig splits each string into an AiWave made of
 * AiWaveUnit level/amount pairs, then reads the evaluation fields and the shared level fields.
 * Finally it adds the record to the list that GetSurvivalData searches.
 */
using System;
using System.Collections.Generic;

public class Career_SurvivalDataMgr : DataMgrSingleton<Career_SurvivalDataMgr> {

    List<Career_SurvivalData> dataList = new List<Career_SurvivalData>(); // config data list

    private int maxLevel;

    protected override void LoadConfig()
    {
        dataList.Clear();
        string fileContent = ConfigDataHelper.ReadFileContent("career_survival");
        Dictionary<string, object> allData = MiniJSON.Json.Deserialize(fileContent) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kvp in allData)
        {
            Career_SurvivalData data = new Career_SurvivalData();
            Dictionary<string, object> _data = kvp.Value as Dictionary<string, object>;
            data.level = int.Parse(kvp.Key);
            // wave data
            data.waveList.Clear();
            List<string> waveList = CYBEVIO.Utils.ReadType(_data["wave"], typeof(List<string>)) as List<string>;
            // Each wave string is a comma-separated list of units written as level or
            // levelxamount. For example, "3x2,5" gives two units: level 3 with amount 2, and level
            // 5 with amount 1.
            foreach (string _wave in waveList)
            {
                AiWave wave = new AiWave();
                wave.unitList.Clear();

                string[] _unitLevAmt = _wave.Split(',');
                foreach (string _levAmt in _unitLevAmt)
                {
                    string[] __levAmt = _levAmt.Split('x');
                    int lev = int.Parse(__levAmt[0]);
                    // A unit without an 'x' part defaults to amount 1. Anything after a second 'x'
                    // is ignored, and a non-numeric level or amount throws.
                    int amt = __levAmt.Length > 1 ? int.Parse(__levAmt[1]) : 1;
                    AiWaveUnit unitLevAmt = new AiWaveUnit();
                    unitLevAmt.level = lev;
                    unitLevAmt.amount = amt;
                    wave.unitList.Add(unitLevAmt);
                }
                // Waves keep the order of the config array, so waveList index 0 holds the first
                // string of the "wave" array.
                data.waveList.Add(wave);
            }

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
    public Career_SurvivalData GetSurvivalData(int level)
    {
        // Linear search; returns null when the level is absent.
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

public class Career_SurvivalData : CareerBasicLevelData
{
    public List<AiWave> waveList = new List<AiWave>();
    /// <summary>
    /// The number of parsed waves, e.g. 3 for a "wave" array holding three strings.
    /// </summary>
    public int MaxWave{get{return waveList.Count;}}

    public override string ToString()
    {
        return base.ToString() + string.Format("[Career_SurvivalData: waveList={0}, MaxWave={1}]", MiniJSON.Json.Serialize(waveList), MaxWave);
    }

}

public class AiWave
{
    public List<AiWaveUnit> unitList = new List<AiWaveUnit>();

    public override string ToString()
    {
        return string.Format("[AiWave: unitList={0}]", MiniJSON.Json.Serialize(unitList));
    }


}

public class AiWaveUnit
{
    public int level;
    public int amount;

    public override string ToString()
    {
        return string.Format("[AiWaveUnit: level={0}, amount={1}]", level, amount);
    }


}
