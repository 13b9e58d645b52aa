/*
 * Loads festival shop bonus entries from the "festivalShopAdd" config into a list and answers
 * queries against the current server time. GetShopAddition adds up the diamondAdd and goldAdd
 * lists of every entry active at that moment into one combined item. HasShopAddition checks
 * whether any combined slot is positive, and GetCurrentHolidayName returns the tag of the first
 * active entry. Until LoadConfig has run, the list is empty and the queries report no bonus.
 */
using System;
using System.Collections.Generic;

public class FestivalShopAddDataMgr: DataMgrSingleton<FestivalShopAddDataMgr>
{
	private List<FestivalShopAddCfgItem> dataList = new List<FestivalShopAddCfgItem> ();

	#region implemented abstract members of DataMgrSingleton

	protected override void LoadConfig ()
	{
		// Clearing first makes a reload replace the entries; an exception is logged and keeps
		// whatever entries were added before it.
		dataList.Clear ();
		try{
			string configJson = ConfigDataHelper.ReadFileContent("festivalShopAdd");
			var rawDict = MiniJSON.Json.Deserialize (configJson) as Dictionary<string,object>;
			foreach (var entry in rawDict) {
				FestivalShopAddCfgItem item = new FestivalShopAddCfgItem (entry.Key, entry.Value as Dictionary<string, object>);
				dataList.Add (item);
			}
		}catch(Exception e){
			MyDebug.Debug.LogError (e);
		}
	}

	#endregion

	public FestivalShopAddCfgItem GetShopAddition(){
		// Slot j of each active entry is added into slot j here, e.g. active diamondAdd lists
		// [5,0] and [3,2] give [8,2,0,0,0,0].
		List<int> volUpgrade = new List<int> (){ 0, 0, 0, 0, 0, 0 };
		List<int> stockUpgrade = new List<int> (){ 0, 0, 0 };
		for (int i = 0; i < dataList.Count; i++) {
			var item = dataList [i];
			if (item.IsActive (MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom)) {
				if (item.diamondAdd != null) {
					for (int j = 0; j < item.diamondAdd.Count; j++) {
						volUpgrade [j] += item.diamondAdd [j];
					}
				}
				if (item.goldAdd != null) {
					for (int j = 0; j < item.goldAdd.Count; j++) {
						stockUpgrade [j] += item.goldAdd [j];
					}
				}
			}
		}

		// Both lists are non-null in the result even with no active entry, so HasShopAddition
		// reads them without null checks.
		return new FestivalShopAddCfgItem () { diamondAdd = volUpgrade, goldAdd = stockUpgrade };
	}

	public bool HasShopAddition(){
		var aditionItem = GetShopAddition ();
		for (int i = 0; i < aditionItem.diamondAdd.Count; i++) {
			if (aditionItem.diamondAdd [i] > 0) {
				return true;
			}
		}
		for (int i = 0; i < aditionItem.goldAdd.Count; i++) {
			if (aditionItem.goldAdd [i] > 0) {
				return true;
			}
		}

		return false;
	}

	public string GetCurrentHolidayName(){
		for (int i = 0; i < dataList.Count; i++) {
			var item = dataList [i];
			if (item.IsActive (MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom)) {
				// When active periods overlap, the earliest entry in config order wins.
				return item.tag;
			}
		}
		return string.Empty;
	}

	public class FestivalShopAddCfgItem{
		public int id;
		public string tag;
		public double startTime;
		public double endTime;

		public List<int> goldAdd;
		public List<int> diamondAdd;

		//文件中id对应的value对象
		public FestivalShopAddCfgItem(string key,Dictionary<string, object> dict){
			// A key that is not an integer makes int.Parse throw, which LoadConfig catches and
			// logs.
			this.id = int.Parse (key);
			this.tag = DataUtil.TryGetString (dict, "tag", string.Empty);
			var startset = DataUtil.TryGetString (dict, "start", string.Empty);
			var endset = DataUtil.TryGetString(dict, "end", string.Empty);
			this.startTime = TimeFormatter.DateTimeStrToSeconds(startset);
			this.endTime = TimeFormatter.DateTimeStrToSeconds(endset);

			if (dict.ContainsKey ("goldAdd")) {
				var rawList = dict ["goldAdd"] as List<object>;
				goldAdd = new List<int> (rawList.Count);
				for (int i = 0; i < rawList.Count; i++) {
					goldAdd.Add (int.Parse (rawList [i].ToString ()));
				}
			}
			if (dict.ContainsKey ("diamondAdd")) {
				var rawList = dict ["diamondAdd"] as List<object>;
				diamondAdd = new List<int> (rawList.Count);
				for (int i = 0; i < rawList.Count; i++) {
					diamondAdd.Add (int.Parse (rawList [i].ToString ()));
				}
			}
		}

		public FestivalShopAddCfgItem(){}

		public bool IsActive(double timeNow){
			// Both bounds are exclusive, so at exactly startTime or endTime the entry counts as
			// inactive.
			return this.startTime < timeNow && timeNow < this.endTime; 
		}

		public override string ToString ()
		{
			return string.Format ("[FestivalShopAddCfgItem] :{0},{1}-{2},{3}", tag, startTime, endTime, MiniJSON.Json.Serialize(this.ToJson ()));
		}

		public Dictionary<string,object> ToJson(){
			var dict = new Dictionary<string, object> ();
			// Lists that were absent from the config are left out of the output.
			if(goldAdd != null)
				dict ["goldAdd"] = goldAdd;
			if(diamondAdd != null)
				dict ["diamondAdd"] = diamondAdd;
			return dict;
		}
	}
}
