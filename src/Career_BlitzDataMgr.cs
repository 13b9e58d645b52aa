/*
 * Loads the career_blitz config into Career_BlitzData records, one per key, with the key parsed as
 * the level. The mode fields are read first, then eval and evalParam, then the shared fields
 * through CareerDataHelper. GetBlitzData returns the first record with the given level, or null.
 */
using System.Collections.Generic;
using MiniJSON;
using CYBEVIO;

public class Career_BlitzDataMgr : DataMgrSingleton<Career_BlitzDataMgr>
{
    private int maxLevel;

    private List<Career_BlitzData> dataList = new List<Career_BlitzData>();

	protected override void LoadConfig()
	{
	    dataList.Clear();
		
		string json = ConfigDataHelper.ReadFileContent ("career_blitz");
		Dictionary<string, object> root = Json.Deserialize(json) as Dictionary<string, object>;
		foreach (KeyValuePair<string, object> kvp in root)
		{
		    Career_BlitzData data = new Career_BlitzData ();
			Dictionary<string, object> dic = kvp.Value as Dictionary<string, object>;
			data.level = int.Parse (kvp.Key);
			data.aiLev = int.Parse (dic ["aiLev"].ToString ());
			data.maxAiAmt = int.Parse (dic ["maxAiAmt"].ToString ());
			data.tgtAiAmt = int.Parse (dic ["tgtAiAmt"].ToString ());

			// Enum.Parse ignores case here, so "kcnt" and "KCnt" both map to CareerTaskEval.KCnt;
			// an unknown name throws.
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

    public Career_BlitzData GetBlitzData(int level)
    {
        foreach (Career_BlitzData data in dataList)
        {
            if (data.level == level)
            {
                return data;
            }
        }
        return null;
    }
}
