/*
 * Forwards in-app purchase calls to an IIAP backend. The backend is resolved lazily to the
 * IAPManagerGooglePlay singleton by any call that finds none. Only purchasing and state queries
 * check IAPEnable; product data, verification and finish calls are forwarded either way.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class that handles items purchase and other interactions with the store.
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
    IIAP iap = null;

    public const string MSG_IAPPurchaseState = "IAPPurchaseState";
    public bool IAPEnable = false;
    public IAPManager()
    {
    }

	void InitIAP()
    {
        iap = MonoSingleton<IAPManagerGooglePlay>.inst;
    }

    public void RequestProductData(List<string> productIds)
    {
        if (iap == null)
        {
            InitIAP();
        }

        if (iap != null)
        {
            iap.RequestProductData(productIds);
        }
    }

    public void PurchaseProduct(string productIdentifier,int quantity = 1)
    {
        // IAPEnable defaults to false, so purchases show this dialog and forward nothing until it
        // is set.
        if (!IAPEnable)
        {
            DialogPage.Show("Info", "IAPFunctionClosed", "Ok");
            return;
        }

        if (iap == null)
        {
            InitIAP();
        }

        if (iap != null)
        {
            // When billing is unsupported, no PurchaseStarted is broadcast. Listeners only see a
            // start when the backend is actually called.
            if (iap.BillingSupported() == true)
            {
                MyDebug.Debug.Log("productIdentifier : " + productIdentifier);
                Messenger<IAPPurchaseState>.Broadcast(MSG_IAPPurchaseState, IAPPurchaseState.PurchaseStarted);
                iap.PurchaseProduct(productIdentifier, quantity);
            }
            else
            {
                DialogPage.Show("Info", "BillingNotSupported", "Ok");
            }
        }
    }

    /// <summary>
    /// Checks run in the order Disabled, UnInit, NotSupported, Normal. This never calls InitIAP, so
    /// it reports UnInit until another method has resolved the backend.
    /// </summary>
    public IAPState GetIAPState()
    {
        if (!IAPEnable)
        {
            return IAPState.Disabled;
        }

        if (iap != null)
        {
            if (!iap.BillingSupported())
            {
                return IAPState.NotSupported;
            }
        }
        else
        {
            return IAPState.UnInit;
        }

        return IAPState.Normal;
    }

    public void VerificationSuccess(string receiptId,string productId, bool test)
    {
        if (iap == null)
        {
            InitIAP();
        }

        if (iap != null)
        {
            iap.VerificationSuccess(receiptId, productId, test);
        }   
    }

    public void VerificationFailed(string id)
    {
        if (iap == null)
        {
            InitIAP();
        }

        if (iap != null)
        {
            iap.VerificationFailed(id);
        } 
    }

    public void FinishPurchase()
    {
        if (iap == null)
        {
            InitIAP();
        }

        if (iap != null)
        {
            iap.FinishPurchase();
        } 
    }
}
