// Stand-in for the AdColony SDK: no video ad is ever available, so none is shown.
using System;

public static class AdColony
{
	public static Action<bool, string> OnAdAvailabilityChange;
	public static Action<bool, string, int> OnV4VCResult;
	public static Action<AdColonyAd> OnVideoFinishedWithInfo;

	public static void SetCustomID(string customId) { }
	public static void Configure(string appVersion, string appId, params string[] zoneIds) { }
	/// <summary>
	/// This stub always returns false, whereas the AdColony SDK reports whether the zone has a V4VC
	/// ad ready.
	/// </summary>
	public static bool IsV4VCAvailable(string zoneId) { return false; }
	public static bool ShowV4VC(bool popup, string zoneId) { return false; }
}

public class AdColonyAd { }
