/*
 * Keeps the one push pack currently offered. Init stores the pack id, its expiry time and the
 * server time when it arrived, or clears all three when given no dictionary. LoadRecord clears the
 * pack when a record carries a later time for the same id. GetPushPack returns the matching
 * product from IAPProductManager's push list only while an id is set and the server time is still
 * before the expiry.
 */
using System.Collections.Generic;

public class PushPackManager : Singleton<PushPackManager>
{
	private string currentPushPackId;

	private double currentPushPackExpireAt;

	/// <summary>
	/// Server time at which Init received the pack; LoadRecord compares record times against it.
	/// </summary>
	private double updateTime;

	public PushPackManager()
	{
	}

	public void Init(object obj)
	{
		Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
		if (dictionary != null)
		{
			// Expects the keys "id" and "expireAt"; expireAt is parsed as a double from its string
			// form.
			this.currentPushPackId = dictionary["id"].ToString();
			this.currentPushPackExpireAt = double.Parse(dictionary["expireAt"].ToString());
			this.updateTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
		}
		else
		{
			this.currentPushPackId = string.Empty;
			this.currentPushPackExpireAt = 0.0;
			this.updateTime = 0.0;
		}
	}

	public void LoadRecord(string json)
	{
		Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if (dictionary != null)
		{
			using (Dictionary<string, object>.Enumerator enumerator = dictionary.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, object> current = enumerator.Current;
					// A record for the current id with a later time clears the pack. For example,
					// with updateTime 1000, an entry of 1200 clears it and an entry of 900 keeps
					// it.
					if (this.currentPushPackId == current.Key && double.Parse(current.Value.ToString()) > this.updateTime)
					{
						this.currentPushPackId = string.Empty;
						this.currentPushPackExpireAt = 0.0;
						this.updateTime = 0.0;
						break;
					}
				}
			}
		}
	}

	public IAPProduct GetPushPack()
	{
		if (!string.IsNullOrEmpty(this.currentPushPackId) && MonoBehaviourSingleton<TimeManager>.inst.ServerTime < this.currentPushPackExpireAt)
		{
			for (int i = 0; i < DataMgrSingleton<IAPProductManager>.Inst.productsOfPush.Count; i++)
			{
				if (DataMgrSingleton<IAPProductManager>.Inst.productsOfPush[i].id == this.currentPushPackId)
				{
					return DataMgrSingleton<IAPProductManager>.Inst.productsOfPush[i];
				}
			}
		}
		return null;
	}

	public bool CanBuyPushPack()
	{
		// True only when GetPushPack finds an unexpired product whose id matches.
		return !(this.GetPushPack() == null);
	}

	public double PushPackLeftTime
	{
		get
		{
			// Becomes negative once the expiry has passed; after the pack is cleared the expiry is
			// 0, so the result is negative as well.
			return this.currentPushPackExpireAt - MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
		}
	}
}
