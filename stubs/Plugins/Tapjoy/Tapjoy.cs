// Stand-in for the Tapjoy SDK: there is no offer service here, so connecting fails and no placement ever has content.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static Action OnConnectSuccess, OnConnectFailure;

		/// <summary>
		/// Fails within this call, unlike the SDK, which answers later; a handler set afterwards
		/// misses it.
		/// </summary>
		public static void Connect(string sdkKey) { OnConnectFailure?.Invoke(); }
		public static void SetDebugEnabled(bool enable) { }
		public static void SetUserID(string userId) { }
		public static void SetCurrencyMultiplier(float multiplier) { }
	}

	public class TJPlacement
	{
		public static Action<TJPlacement> OnContentReady, OnContentDismiss;
		public static Action<TJPlacement, string> OnRequestFailure;
		readonly string m_Name;

		TJPlacement(string name) { m_Name = name; }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }
		public string GetName() { return m_Name; }
		public bool IsContentReady() { return false; }
		public void RequestContent() { }
		public void ShowContent() { }
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		public static void Install() { }
	}
}
