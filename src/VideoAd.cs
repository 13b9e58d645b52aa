/*
 * Offers a rewarded video ad and, after a successful reward, blocks further offers until
 * NextAdcolonyTime passes. SDK availability changes for its zone and reward results both raise
 * onAdAvailabilityChange so listeners can re-check VideoAvailable.
 */
using System;
using MyDebug;


public class VideoAd : MonoSingleton<VideoAd>
{
	public event Action onAdAvailabilityChange;

	public int NextAdcolonyTime = 0;
	string appId = "ADCOLONY_APP_ID";
	string zoonId = "ADCOLONY_ZONE_ID";

	void Awake()
	{
		AdColony.SetCustomID (Identifys.UserId);
		AdColony.Configure (string.Format("version:{0},channel:{1}" , MonoSingleton<GameConfigManager>.inst.Config.CurrentConfig.displayVersion , MonoBehaviourSingleton<ChannelManager> .inst. GetChannelName ()), appId, new string[] { zoonId });
		AdColony.OnAdAvailabilityChange += AdAvailabilityChange;
		AdColony.OnV4VCResult += OnV4VCResult;
		AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;
	}

	public void ShowVideoAd()
	{
		if (VideoAvailable)
			AdColony.ShowV4VC(false, zoonId);
	}

	public bool VideoAvailable
	{
		get {
			// Both the cooldown and SDK readiness must hold; with NextAdcolonyTime at 0, only
			// readiness matters.
			return MonoBehaviourSingleton<TimeManager>.inst.ServerTime > NextAdcolonyTime && AdColony.IsV4VCAvailable (zoonId);
		}
	}

	void AdAvailabilityChange(bool available , string zoneId)
	{
		// Availability changes for other zones are ignored.
		if (zoneId == zoonId)
		{
			if(onAdAvailabilityChange != null)
				onAdAvailabilityChange();
		}
	}

	void OnV4VCResult(bool success, string name, int amount)
	{
		Debug.Log ("OnV4VCResult : " + success + " " + name + " " + amount);
		// A server time of 1000 sets NextAdcolonyTime to 87400 by adding 24*60*60; a failed result
		// leaves it unchanged but still notifies.
		if (success)
			NextAdcolonyTime = (int)MonoBehaviourSingleton<TimeManager>.inst.ServerTime + 24 * 60 * 60;
		if(onAdAvailabilityChange != null)
			onAdAvailabilityChange();
	}

	void OnVideoFinishedWithInfo(AdColonyAd ad)
	{
	}

	public override void Release()
	{
		AdColony.OnAdAvailabilityChange -= AdAvailabilityChange;
		AdColony.OnV4VCResult -= OnV4VCResult;
		AdColony.OnVideoFinishedWithInfo -= OnVideoFinishedWithInfo;
	}
}
