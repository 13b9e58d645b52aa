/*
 * Loads the career_airRaid config into Career_AirRaidData records, one per top-level key, with the
 * key parsed as the level. The mode-specific fields are read first, then
 * CareerDataHelper.ParseCareerBasicLevelData fills in the shared ones. GetAirRaidData scans the
 * list and returns null for an unknown level.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

public class Career_AirRaidDataMgr : DataMgrSingleton<Career_AirRaidDataMgr>
{
	private int maxLevel;

	private List<Career_AirRaidData> dataList = new List<Career_AirRaidData>();

	protected override void LoadConfig()
	{
		dataList.Clear();
		
		string json = ConfigDataHelper.ReadFileContent ("career_airRaid");
		Dictionary<string, object> root = Json.Deserialize(json) as Dictionary<string, object>;

		foreach (KeyValuePair<string, object> kvp in root)
		{
			Career_AirRaidData data = new Career_AirRaidData ();
			Dictionary<string, object> dic = kvp.Value as Dictionary<string, object>;
			data.level = int.Parse (kvp.Key);
			data.aiPlaneLev = int.Parse (dic ["aiPlaneLev"].ToString ());
			data.aiPlaneAmt = int.Parse (dic ["aiPlaneAmt"].ToString ());
			data.stage = int.Parse (dic ["stage"].ToString ());

			//目标数量与目标类型
			data.tagetAmt.Clear();
			List<object> tgtType = dic["tgtType"] as List<object>;
			List<object> tgtAmt = dic["tgtAmt"] as List<object>;
			// tgtType and tgtAmt are paired by index, and a repeated type keeps the later amount:
			// types [A, A] with amounts [2, 5] store 5.
			for (int i = 0; i < tgtType.Count; i++)
			{
				//机甲         
				SpecificType tagtType = (SpecificType)Enum.Parse(typeof(SpecificType), tgtType[i].ToString());
				//此关本机甲的目标击杀数量
				int uAmt = int.Parse(tgtAmt[i].ToString());
				//相同的类型,后面的覆盖一下
				data.tagetAmt[tagtType] = uAmt;
			}

			CareerDataHelper.ParseCareerBasicLevelData (data, dic);

			dataList.Add (data);

			if (data.level > maxLevel)
			{
				maxLevel = data.level;
			}
		}
	 }

	public Career_AirRaidData GetAirRaidData(int level)
	{
		for (int i = 0; i < dataList.Count; i++)
		{
			if (dataList[i].level == level)
			{
				// If two records share a level, the first in the list is returned.
				return dataList[i];
			}
		}
		return null;
	}
}
