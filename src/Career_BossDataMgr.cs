/*
 * Loads the career_boss config into Career_BossData records, one per key, with the key parsed as
 * the level. Each wave string becomes an AiWave of units, and first-clear rewards come from
 * "fstRwd". eval, evalParam and the shared fields are parsed as in the other career loaders.
 * GetBossData returns the first record for a level, or null.
 */
using System.Collections.Generic;
using MiniJSON;
using CYBEVIO;

public class Career_BossDataMgr : DataMgrSingleton<Career_BossDataMgr>
{
    private int maxLevel;

    private List<Career_BossData> dataList = new List<Career_BossData>();

	protected override void LoadConfig()
	{
	    dataList.Clear();
		
		string json = ConfigDataHelper.ReadFileContent ("career_boss");
		Dictionary<string, object> root = Json.Deserialize(json) as Dictionary<string, object>;
		foreach (KeyValuePair<string, object> kvp in root)
		{
		    Career_BossData data = new Career_BossData ();
			Dictionary<string, object> dic = kvp.Value as Dictionary<string, object>;
			data.level = int.Parse (kvp.Key);
			data.bossID = int.Parse (dic ["bsID"].ToString ());

		    data.waveList.Clear();
			List<string> list = dic["wave"].ReadType(typeof(List<string>)) as List<string>;
		    foreach (string val in list)
		    {
		        AiWave wave = new AiWave();
		        wave.unitList.Clear();
		        // A wave string holds comma-separated "levelxamount" entries, with the amount
		        // defaulting to 1. "3x2,5" yields a level-3 unit with amount 2 and a level-5 unit
		        // with amount 1.
		        var sArr = val.Split(',');
		        foreach (var s in sArr)
		        {
		            var arr = s.Split('x');
		            var level = int.Parse(arr[0]);
		            var amount = arr.Length > 1 ? int.Parse(arr[1]) : 1;
		            var aiWaveUnit = new AiWaveUnit();
		            aiWaveUnit.level = level;
		            aiWaveUnit.amount = amount;
		            wave.unitList.Add(aiWaveUnit);
		        }
		        data.waveList.Add(wave);
		    }

			// The reward string is split by ParseCostList with ',' between entries and ':' inside
			// each entry.
			data.firstPassReward = DataUtil.ParseCostList(dic["fstRwd"].ToString(), ',', ':');
			data.eval = (CareerTaskEval)System.Enum.Parse (typeof(CareerTaskEval), dic ["eval"].ToString (), true);
			data.evalParam = dic["evalParam"].ReadType (typeof(List<int>)) as List<int>;
			CareerDataHelper.ParseCareerBasicLevelData(data, dic);
			dataList.Add (data);

		    if (data.level > maxLevel)
		    {
		        maxLevel = data.level;
		    }
        }
	}

    public Career_BossData GetBossData(int level)
    {
        foreach (Career_BossData data in dataList)
        {
            if (data.level == level)
            {
                return data;
            }
        }
        return null;
    }
}
