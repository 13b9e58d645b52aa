/*
 * Applies a saved record of received festival gifts to the currently active gift config items. The
 * record is a JSON object mapping each gift id to the time it was received. It first calls
 * AvailableFestivalGiftData, which also refreshes that manager's count and pending flag.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
public class FestivalGiftRecordMgr : Singleton<FestivalGiftRecordMgr>
{
	private Dictionary<int,double> receivedGift;

	public FestivalGiftRecordMgr ()
	{
		receivedGift = new Dictionary<int, double> ();
	}

	public void LoadRecord(string json){
		var giftConfigList = DataMgrSingleton<FestivalGiftDataMgr>.Inst.AvailableFestivalGiftData ();
		var data = MiniJSON.Json.Deserialize (json) as Dictionary<string,object>;
		// JSON that is not an object leaves the stored record and every received flag unchanged.
		// Otherwise the record is replaced, and only events active now are updated.
		if (data != null) {
			receivedGift.Clear ();
			foreach (var entry in data) {
				receivedGift [int.Parse (entry.Key)] = double.Parse (entry.Value.ToString());
			}

			for (int i = 0; i < giftConfigList.Count; i++) {
				if (receivedGift.ContainsKey (giftConfigList [i].id)) {
					//确认活动超出领取时间段，过了时间段，重新开始活动
					var time = receivedGift [giftConfigList [i].id];
					// A receipt time exactly at startTime or endTime still counts as received.
					if (time >= giftConfigList [i].startTime && time <= giftConfigList [i].endTime) {
						giftConfigList [i].received = true;
					} else {
						giftConfigList [i].received = false;
					}
				} else {
					giftConfigList [i].received = false;
				}
			}
		}
	}
}
