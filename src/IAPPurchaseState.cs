/// <summary>
/// Outcome values of one purchase attempt, numbered 0 to 4 in declared order.
/// </summary>
public enum IAPPurchaseState
{
	PurchaseStarted,
	PurchaseSuccessful,
	PurchaseFailed,
	PurchaseCanceled,
	PurchaseEnd
}
