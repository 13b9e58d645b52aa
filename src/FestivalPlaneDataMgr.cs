/*
 * Loads festival plane promotions from the festivalPushPlane config and uses the server-time-zone
 * clock to decide which plane to promote. GetPushPlane picks the first running promotion whose
 * plane the player does not own yet. IsPlaneActiveInFestival tells whether a plane has a running
 * promotion, and PurchasePlane opens the purchase popup only in that case.
 */
using System;
using System.Collections.Generic;

public class FestivalPlaneDataMgr: DataMgrSingleton<FestivalPlaneDataMgr>
{
	private List<FestivalPushPlaneCfgItem> dataList = new List<FestivalPushPlaneCfgItem> ();

	#region implemented abstract members of DataMgrSingleton

	protected override void LoadConfig ()
	{
		dataList.Clear ();
		// A malformed entry throws, and the catch logs it, leaving the entries added before it in
		// the list.
		try{
			string configJson = ConfigDataHelper.ReadFileContent("festivalPushPlane");
			var rawDict = MiniJSON.Json.Deserialize (configJson) as Dictionary<string,object>;
			foreach (var entry in rawDict) {
				var itemDict = entry.Value as Dictionary<string, object>;

				string startset = DataUtil.TryGetString(itemDict, "start", string.Empty);
				string endset = DataUtil.TryGetString(itemDict, "end", string.Empty);

				FestivalPushPlaneCfgItem item = new FestivalPushPlaneCfgItem ();
				item.id = int.Parse (entry.Key);
				item.tag = DataUtil.TryGetString(itemDict, "tag", string.Empty);
				item.startTime = TimeFormatter.DateTimeStrToSeconds(startset);
				item.endTime = TimeFormatter.DateTimeStrToSeconds(endset);
				item.planeCode = DataUtil.TryGetString (itemDict, "plane", string.Empty);

				dataList.Add (item);
			}
		}catch(Exception e){
			MyDebug.Debug.LogError (e);
		}
	}

	#endregion

	/// <summary>
	/// Returns an empty string with cfgItem null when no promotion is running or every running
	/// promotion's plane is already owned. List order decides between several candidates.
	/// </summary>
	public string GetPushPlane (out FestivalPushPlaneCfgItem cfgItem)
	{
		cfgItem = null;
		double nowTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom;
		string planeCode = string.Empty;
		foreach (var item in dataList) {
			var isActive = item.IsActive (nowTime);
			if (!isActive)
				continue;

			//当前推荐的飞机还未拥有
			bool isOwnPlane = Singleton<PlaneRecordMgr> .inst.IsPlaneOwned (item.planeCode);
			if (!isOwnPlane) {
				planeCode = item.planeCode;
				cfgItem = item;
				break;
			}
		}
		return planeCode;
	}

	public bool IsPlaneActiveInFestival(string planeCode)
	{
		var hasPlaneInFestival = false;
		double nowTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom;
		foreach (var item in dataList) {
			var isActive = item.IsActive (nowTime);
			if (!isActive)
				continue;

			if (item.planeCode == planeCode) {
				hasPlaneInFestival = true;
				break;
			}
		}
		return hasPlaneInFestival;
	}

	/// <summary>
	/// Planes without a running promotion are ignored without notice. Otherwise the popup receives
	/// the plane code and the push tag "festival".
	/// </summary>
	public void PurchasePlane(string planeCode){

		var festivalActive = IsPlaneActiveInFestival (planeCode);
		if (!festivalActive) {
			return;
		}
		PageData data = PageData.Hash (new object[] {
			"planeCode",
			planeCode,
			"pushTag",
			"festival"
		});
		MonoSingleton<PageController>.inst.ShowPopPage ("PushPlanePurchasePage", data);
	}

	public class FestivalPushPlaneCfgItem{
		public int id;
		public string tag;
		public double startTime;
		public double endTime;
		public string planeCode;

		public FestivalPushPlaneCfgItem(){}

		public override string ToString ()
		{
			return string.Format ("[FestivalPushPlaneCfgItem: id={0}, tag={1}, startTime={2}, endTime={3}, planeCode={4}]", id, tag, startTime, endTime, planeCode);
		}

		public bool IsActive(double timeNow){
			// Both bounds are exclusive, so exactly at startTime or endTime the promotion is
			// inactive.
			return timeNow > this.startTime && timeNow < this.endTime; 
		}

		public double GetTimeLeft(){
			// Clamped to 0 so an ended promotion never reports a negative time left.
			double timeLeft = endTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom;
			return timeLeft > 0 ? timeLeft : 0;
		}
	}
}
