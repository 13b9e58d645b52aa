// Stand-in for Prime31's Google IAB plug-in: billing is there but nobody pays, so a purchase fails; only a test's
// own call, GoogleIAB.payNextPurchase(), makes the next one succeed. Bought products stay owned until consumed.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Prime31
{
	public static class GoogleIAB
	{
		static readonly List<GooglePurchase> s_Owned = new List<GooglePurchase>();
		static bool s_Paid;

		public static void payNextPurchase() { s_Paid = true; }

		public static void setAutoVerifySignatures(bool shouldVerify) { }
		public static void enableLogging(bool shouldEnable) { }
		public static void init(string publicKey) { GoogleIABManager.billingSupportedEvent?.Invoke(); }
		public static void unbindService() { }

		public static void queryInventory(string[] skus)
		{
			List<GooglePurchase> owned = s_Owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0);
			// The GoogleSkuInfo list is always empty, whereas the plug-in returns details such as
			// price for each known sku.
			GoogleIABManager.queryInventorySucceededEvent?.Invoke(owned, new List<GoogleSkuInfo>());
		}

		/// <summary>
		/// A sku that is still owned can be bought again here and adds a second entry; Google
		/// billing refuses such a purchase as already owned.
		/// </summary>
		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!s_Paid)
			{
				GoogleIABManager.purchaseFailedEvent?.Invoke("Purchase not paid", 1);
				return;
			}
			s_Paid = false;
			GooglePurchase purchase = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased, signature = string.Empty,
				originalJson = JsonSerializer.Serialize(new Dictionary<string, object> { { "productId", sku }, { "purchaseState", 0 }, { "developerPayload", developerPayload } }) };
			s_Owned.Add(purchase);
			GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase = s_Owned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Item not owned");
				return;
			}
			s_Owned.Remove(purchase);
			GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase);
		}
	}

	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
		public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	}

	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased }

		public string productId, originalJson, signature;
		public GooglePurchaseState purchaseState;
	}

	public class GoogleSkuInfo
	{
		public string productId, price;
	}
}
