/*
 * Handles Google Play in-app billing through the Prime31 GoogleIAB plugin. Awake attaches handlers
 * to the plugin's events and then starts billing. Once billing is supported, an inventory query
 * for every product id from IAPProductManager updates prices and replays purchases that are still
 * owned. A successful purchase broadcasts success and sends the purchase JSON and signature to the
 * server through Client. VerificationSuccess then consumes the product and reports non-test
 * payments to analytics. Release detaches the same handlers and unbinds the service.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using MyDebug;
using Debug = MyDebug.Debug;

public class IAPManagerGooglePlay : MonoSingleton<IAPManagerGooglePlay>, IIAP
{
    /// <summary>
    /// This flag becomes true only when the inventory query succeeds, not when the
    /// billing-supported event arrives.
    /// </summary>
    bool billingSupported = false;

    public IAPManagerGooglePlay()
    {
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        //注册事件
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;

        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;

        GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;

        GoogleIAB.setAutoVerifySignatures(true);
        GoogleIAB.enableLogging(false);
        // Init is called after every handler is attached, so its support or no-support event
        // reaches the handlers above.
        GoogleIAB.init(PlatformToolsBinding.GetGoogleKey());
    }

    public bool BillingSupported()
    {
        return billingSupported;
    }

    /// <summary>
    /// Nothing is done here; products are queried in BillingSupportedEvent instead.
    /// </summary>
    public void RequestProductData(List<string> productIds)
    {

    }

    void BillingSupportedEvent()
    {
        Debug.Log("BillingSupportedEvent");

        Debug.Log(MiniJSON.Json.Serialize(DataMgrSingleton<IAPProductManager>.Inst.allProductIds));

		// Querying all configured ids brings both store prices and existing purchases back in
		// QueryInventorySucceededEvent.
		GoogleIAB.queryInventory(DataMgrSingleton<IAPProductManager>.Inst.allProductIds.ToArray());
    }

    void BillingNotSupportedEvent(string error)
    {
        Debug.Log("BillingNotSupportedEvent :" + error);
        billingSupported = false;
    }

    void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log("QueryInventorySucceededEvent : " + MiniJSON.Json.Serialize(purchases) + "\n" + MiniJSON.Json.Serialize(skus));

        billingSupported = true;

        foreach (var item in skus)
        {
            // Store prices replace the prices read from config for matching products.
            DataMgrSingleton<IAPProductManager>.Inst.UpdateProductPrice(item.productId, item.price);
        }

		// Purchases still in the Purchased state, and not yet consumed, go through the normal
		// success path again so the server can verify them. This applies only to product ids in
		// the loaded config.
		foreach (var item in purchases)
		{
			if (item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
			{
				Debug.Log("Purchased : " + item.productId);

				if(DataMgrSingleton<IAPProductManager>.Inst.ContainProduct(item.productId))
				{
					PurchaseSucceededEvent(item);
				}
			}
		}
    }

    void QueryInventoryFailedEvent(string error)
    {
        billingSupported = false;
        Debug.Log("QueryInventoryFailedEvent :" + error);
    }

    public void PurchaseProduct(string productIdentifier, int quantity = 1)
    {
        // quantity is ignored, and the user id is passed along with the product id.
        GoogleIAB.purchaseProduct(productIdentifier,Identifys.UserId);
    }

    void PurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("PurchaseSucceededEvent : " + purchase);
        Debug.Log("PurchaseSucceededEvent : " + purchase.originalJson);
        Debug.Log("PurchaseSucceededEvent : " + purchase.signature);

		// Success is broadcast as soon as Google reports the purchase, before the server has
		// verified it.
		Messenger<IAPPurchaseState>.Broadcast("IAPPurchaseState", IAPPurchaseState.PurchaseSuccessful);

		// The server receives the raw purchase JSON and its signature for verification.
		MonoSingleton<Client>.inst.Request("InAppPurchase_GooglePlay", new object[]{purchase.originalJson,purchase.signature});
    }

    void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("PurchaseCompleteAwaitingVerificationEvent : " + purchaseData);
        Debug.Log("PurchaseCompleteAwaitingVerificationEvent : " + signature);
    }

	public void VerificationSuccess(string receiptId, string productId, bool test)
	{
        Debug.Log("VerificationSuccess : " + productId + " test : " + test);

		// Consuming the product lets it be bought again and keeps it from returning as Purchased
		// in the next inventory query.
		GoogleIAB.consumeProduct(productId);

		// Test purchases are consumed but not reported to analytics.
		if(test == false)
		{
			Singleton<GameAnalytics>.inst.Pay(productId);
		}
	}

	public void VerificationFailed(string productId)
	{

	}

    void PurchaseFailedEvent(string error, int respon)
    {
		Messenger<IAPPurchaseState>.Broadcast("IAPPurchaseState", IAPPurchaseState.PurchaseFailed);

        Debug.Log("PurchaseFailedEvent : " + error + " respon : " + respon);
    }

    void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("ConsumePurchaseSucceededEvent : " + purchase.productId);
    }

    void ConsumePurchaseFailedEvent(string error)
    {
        Debug.Log("ConsumePurchaseFailedEvent : " + error);
    }

    public void FinishPurchase()
    {

    }

    /// <summary>
    /// Removes exactly the handlers that Awake attached and then unbinds the billing service.
    /// </summary>
    public override void Release()
    {
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;

        GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;

        GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;

        GoogleIAB.unbindService();
    }
}
