/*
 * Holds gift config parsed from the giftData file, plus start and expiry times for gifts A and B
 * that callers set; each visibility flag is true only while server time falls inside its window.
 */
using System.Collections.Generic;

public enum GiftType
{
	A,
	B
}
public class GiftDataManager : DataMgrSingleton<GiftDataManager>
{
	public Dictionary<string, object> GiftData = new Dictionary<string, object>();

	protected override void LoadConfig()
	{
		string text = ConfigDataHelper.ReadFileContent("giftData");
		// When the text is not a JSON object, the cast yields null and GiftData becomes null.
		GiftData = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
	}

	public double GiftAStartTime { get; set; }
	public double GiftBStartTime { get; set; }
	public double GiftAExpireTime { get; set; }
	public double GiftBExpireTime { get; set; }

	public bool GiftAVisible
	{
		get
		{
			// Both bounds are inclusive, so the gift shows at exactly its start and expiry times.
			if (TimeManager.inst.ServerTime <= GiftAExpireTime && TimeManager.inst.ServerTime >= GiftAStartTime)
			{
				return true;
			}
			return false;
		}
	}

	public bool GiftBVisible
	{
		get
		{
			if (TimeManager.inst.ServerTime <= GiftBExpireTime && TimeManager.inst.ServerTime >= GiftBStartTime)
			{
				return true;
			}
			return false;
		}
	}
}
