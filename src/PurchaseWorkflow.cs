/*
 * Singleton that runs a purchase in up to two steps. StartPurchase stores the prices and success
 * callback, then pays at once if IsMoneyEnough passes with false. Otherwise it shows the shortfall
 * with OnTapTryToUseDiamond as the handler, which checks again with true. If that still falls
 * short, a page shows the diamonds still needed, with no handler. The stored callback is cleared
 * after it runs, so it runs at most once.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PurchaseWorkflow : Singleton<PurchaseWorkflow>
{
    /// <summary>
    /// 购买成功回调
    /// </summary>
    private Action onPurchaseSuccess;

    private List<Cost> priceList;

    public void StartPurchase(Cost price, Action purchaseSuccessHandle)
    {
        this.StartPurchase(new List<Cost>(){price}, purchaseSuccessHandle);
    }

    public void StartPurchase(List<Cost> priceList, Action purchaseSuccessHandle)
    {
        // A new StartPurchase replaces the stored callback and prices. A second purchase started
        // before the first resolves therefore takes over any later diamond tap.
        this.onPurchaseSuccess = purchaseSuccessHandle;

        this.priceList = priceList;
        bool moneyIsEnough = CostHelper.IsMoneyEnough(priceList, false);
        if (moneyIsEnough == true)
        {
            CostHelper.ConsumeCost(priceList);
            this.CallPurchaseSuccessHandle();
        }
        else
        {
            var missingCost = CostHelper.MissingCost(priceList);
            NeedMoreMoneyPage.Show(missingCost, this.OnTapTryToUseDiamond);
        }
    }

    void OnTapTryToUseDiamond()
    {
        bool moneyIsEnough = CostHelper.IsMoneyEnough(priceList, true);
        if (moneyIsEnough == true)
        {
            CostHelper.ConsumeCost(priceList);
            this.CallPurchaseSuccessHandle();
        }
        else
        {
            var missingCost = CostHelper.MissingCost(priceList);
            var diamondCost = CostHelper.CalDiamondForMissing(missingCost);
            NeedMoreMoneyPage.Show(new List<Cost>() {
                    new Cost(CostType.diamond, diamondCost)
                }, null);
        }
    }

    void CallPurchaseSuccessHandle()
    {
        if (this.onPurchaseSuccess != null)
        {
            this.onPurchaseSuccess();
            this.onPurchaseSuccess = null;
        }
    }
}
