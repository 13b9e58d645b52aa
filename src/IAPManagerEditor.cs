/*
 * IIAP backend that reports billing as supported and treats every purchase as immediately
 * successful. It then sends an InAppPurchase_Editor request with the product id and channel id.
 * Its verification and finish calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPManagerEditor : Singleton<IAPManagerEditor>, IIAP
{
    public bool BillingSupported()
    {
        return true;
    }

    public void RequestProductData(List<string> productIds)
    {
        // Ignores the requested ids and refreshes prices through IAPProductManager.
        DataMgrSingleton<IAPProductManager>.Inst.UpdateProductPriceCN();
    }

    public void PurchaseProduct(string productIdentifier, int quantity)
    {
        Messenger<IAPPurchaseState>.Broadcast(IAPManager.MSG_IAPPurchaseState, IAPPurchaseState.PurchaseSuccessful);
        MonoSingleton<Client>.inst.Request("InAppPurchase_Editor", new object[] { productIdentifier, MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId() });
    }

    public void VerificationSuccess(string receiptId, string productId, bool test)
    {
        
    }

    public void VerificationFailed(string productId)
    {
        
    }

    public void FinishPurchase()
    {
        
    }
}
