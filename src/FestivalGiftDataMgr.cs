/*
 * Loads festival gift events from the festivalGift config and reports which ones are running by
 * the server-time-zone clock. AvailableFestivalGiftData filters the events and, as a side effect,
 * sets AvailableFestivalCount and hasFestivalGiftToReceive. FestivalGiftRecordMgr sets the
 * received flag on the same item objects this returns, so those flags persist in dataList.
 */
using System;
using System.Collections.Generic;

public class FestivalGiftDataMgr: DataMgrSingleton<FestivalGiftDataMgr>
{
	public int AvailableFestivalCount;

	public bool hasFestivalGiftToReceive;

	private List<FestivalGiftCfgItem> dataList = new List<FestivalGiftCfgItem> ();

	#region implemented abstract members of DataMgrSingleton

	protected override void LoadConfig ()
	{
		dataList.Clear ();
		// A bad entry, such as one missing "hasGift" or with a non-numeric key, throws. The catch
		// logs it and stops loading, keeping the entries already added.
		try{
			string configJson = ConfigDataHelper.ReadFileContent("festivalGift");
			var rawDict = MiniJSON.Json.Deserialize (configJson) as Dictionary<string,object>;
			foreach (var entry in rawDict) {
				FestivalGiftCfgItem item = new FestivalGiftCfgItem (entry.Key, entry.Value as Dictionary<string, object>);
				dataList.Add (item);
			}
		}catch(Exception e){
			MyDebug.Debug.LogError (e);
		}
	}

	#endregion

	public class FestivalGiftCfgItem{
		public int id;
		public string tag;
		public double startTime;
		public double endTime;

		public bool hasGift;
		public bool received;

		public int gold;
		public int diamond;

		public Dictionary<string, object> weapons;

		//文件中id对应的value对象
		public FestivalGiftCfgItem(string key,Dictionary<string, object> dict){
			this.id = int.Parse (key);
			this.tag = DataUtil.TryGetString(dict, "tag", string.Empty);
			var startset = DataUtil.TryGetString(dict, "start", string.Empty);
			var endset = DataUtil.TryGetString(dict, "end", string.Empty);
			this.startTime = TimeFormatter.DateTimeStrToSeconds(startset);
			this.endTime = TimeFormatter.DateTimeStrToSeconds(endset);
			// hasGift is required, while gold and diamond stay 0 and weapons stays null when their
			// keys are absent.
			this.hasGift = bool.Parse(dict["hasGift"].ToString());
			if (dict.ContainsKey ("gold")) {
				gold = int.Parse (dict["gold"].ToString());
			}
			if (dict.ContainsKey ("diamond")) {
				diamond = int.Parse (dict["diamond"].ToString());
			}
			if (dict.ContainsKey ("weapons")) {
				weapons = dict ["weapons"] as Dictionary<string,object>;
			}
		}

		public FestivalGiftCfgItem(){}

		public bool IsActive(double timeNow){
			return this.startTime < timeNow && timeNow < this.endTime; 
		}

		public override string ToString ()
		{
			return string.Format ("[FestivalGiftCfgItem] :{0},{1}-{2},{3}", tag, startTime, endTime, MiniJSON.Json.Serialize(this.ToJson ()));
		}

		public Dictionary<string,object> ToJson(){
			var dict = new Dictionary<string, object> ();
			// Gold and diamond are always written, even when 0, and weapons goes out under the key
			// "weapon".
			dict ["gold"] = gold;
			dict ["diamond"] = diamond;
			if (weapons != null)
				dict ["weapon"] = weapons;
			return dict;
		}
	}

	public List<FestivalGiftCfgItem> AvailableFestivalGiftData(){
		// The flag is recomputed from scratch on each call. It becomes true if any active event
		// has an unreceived gift, or if LoginBonusRecordMgr reports a pending bonus while at least
		// one event is active.
		hasFestivalGiftToReceive = false;
		List<FestivalGiftCfgItem> activeItems = new List<FestivalGiftCfgItem> ();
		for (int i = 0; i < dataList.Count; i++) {
			var item = dataList [i];
			if (item.IsActive (MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom)) {
				activeItems.Add (item);

				if (item.hasGift && !item.received) {
					hasFestivalGiftToReceive = true;
				}

				if (LoginBonusRecordMgr.Inst.HasBonus) {
					hasFestivalGiftToReceive = true;
				}
			}
		}
		AvailableFestivalCount = activeItems.Count;
		return activeItems;
	}

	/// <summary>
	/// Runs AvailableFestivalGiftData only to refresh AvailableFestivalCount and
	/// hasFestivalGiftToReceive, and the returned list is discarded.
	/// </summary>
	public void RefreshFestivalGiift(){
		AvailableFestivalGiftData();
	}
}
