using UnityEngine;

/// <summary>
/// Talks to the app store for prices and purchases.
/// </summary>
public static class IAPManager
{
	public static string GetProductPriceString(string productName)
	{
		return AppStore.GetPriceString(productName);
	}

	public static void PurchaseProduct(string productName, IIAPPurchaseCallback callback)
	{
		bool bPaid = AppStore.Purchase(productName);
		if(bPaid)
		{
			MetricsManager.IAPTransactionEvent(productName, AppStore.GetPrice(productName), AppStore.GetCurrency(productName));
		}
		callback.IAPPurchaseFinished(productName, bPaid);
	}
}
