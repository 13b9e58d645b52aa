/*
 * Loads the battleRewardScale config into a list of BattleRewardScaleCfgItem and picks the rule
 * that applies to a battle. LoadConfig rebuilds the list. GetActiveItem scans it in load order and
 * returns the first rule that is inside its time window and matches both the game mode and the
 * plane.
 */
using System;
using System.Collections.Generic;

public class BattleRewardScaleDataMgr : DataMgrSingleton<BattleRewardScaleDataMgr>
{
	private List<BattleRewardScaleCfgItem> dataList = new List<BattleRewardScaleCfgItem>();

	protected override void LoadConfig()
	{
		dataList.Clear();

		try{
			string configJson = ConfigDataHelper.ReadFileContent("battleRewardScale");
			var rawDict = MiniJSON.Json.Deserialize(configJson) as Dictionary<string, object>;
			foreach (var entry in rawDict)
			{
				var itemDict = entry.Value as Dictionary<string, object>;

				string startset = DataUtil.TryGetString(itemDict, "start", string.Empty);
				string endset = DataUtil.TryGetString(itemDict, "end", string.Empty);

				BattleRewardScaleCfgItem item = new BattleRewardScaleCfgItem();
				item.id = int.Parse(entry.Key);
				item.tag = DataUtil.TryGetString(itemDict, "tag", string.Empty);
				item.startTime = TimeFormatter.DateTimeStrToSeconds(startset);
				item.endTime = TimeFormatter.DateTimeStrToSeconds(endset);
				// Indexing itemDict directly means an entry without "plane", "mode" or "reward"
				// throws. The catch below logs it, entries after it are not loaded, and those
				// already added stay.
				item.planes = CYBEVIO.Utils.ReadType(itemDict["plane"], typeof(List<string>)) as List<string>;
				item.modes = CYBEVIO.Utils.ReadType(itemDict["mode"], typeof(List<string>)) as List<string>;
				item.rewards = CYBEVIO.Utils.ReadType(itemDict["reward"], typeof(List<string>)) as List<string>;
				item.scale = DataUtil.TryGetFloat(itemDict, "scale", 1f);

				dataList.Add(item);
			}
		}catch(Exception e){
			MyDebug.Debug.LogError (e);
		}
	}

	/// <summary>
	/// Returns null when no rule matches, and when several match, the earlier one in the list wins.
	/// </summary>
	public BattleRewardScaleCfgItem GetActiveItem(double nowTime, GameModes gameMode, string planeCode)
	{
		BattleRewardScaleCfgItem activeItem = null;
		for (int i = 0; i < dataList.Count; i++)
		{
			BattleRewardScaleCfgItem item = dataList[i];
			if(item.IsActive(nowTime) && item.IsRelativeMode(gameMode) && item.IsRelativePlane(planeCode)){
				activeItem = dataList [i];
				break;
			}
		}
		return activeItem;
	}
}
