/*
 * Contract for a billing backend: check support, request product data, buy a quantity of a
 * product, report verification success or failure, and finish the purchase.
 */
using System.Collections.Generic;

public interface IIAP
{
	bool BillingSupported();

	void RequestProductData(List<string> productIds);

	void PurchaseProduct(string productIdentifier, int quantity);

	void VerificationSuccess(string receiptId, string productId, bool test);

	void VerificationFailed(string productId);

	void FinishPurchase();
}
