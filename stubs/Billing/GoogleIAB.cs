// Stand-in for Prime31's Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// No billing service is here: the inventory query finds nothing, every purchase is answered as failed (not paid) and
// a consume of an item not owned fails. Only a test's own call (TestApproveNextPurchase) makes one purchase succeed.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
	public string description;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported()
	{
		billingSupportedEvent?.Invoke();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		queryInventorySucceededEvent?.Invoke(purchases, skus);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		purchaseSucceededEvent?.Invoke(purchase);
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		purchaseFailedEvent?.Invoke(error, response);
	}

	internal static void RaiseConsumeSucceeded(GooglePurchase purchase)
	{
		consumePurchaseSucceededEvent?.Invoke(purchase);
	}

	internal static void RaiseConsumeFailed(string error)
	{
		consumePurchaseFailedEvent?.Invoke(error);
	}
}

public static class GoogleIAB
{
	// Google Play's BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE.
	private const int BillingUnavailable = 3;

	private static string approvedSku;
	private static readonly List<string> owned = new List<string>();

	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		foreach (string sku in owned)
			purchases.Add(new GooglePurchase { productId = sku });
		GoogleIABManager.RaiseQueryInventorySucceeded(purchases, new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string sku)
	{
		if (sku != null && sku == approvedSku)
		{
			approvedSku = null;
			owned.Add(sku);
			GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku });
			return;
		}
		GoogleIABManager.RaisePurchaseFailed("Billing unavailable: " + sku + " was not paid", BillingUnavailable);
	}

	public static void consumeProduct(string sku)
	{
		if (owned.Remove(sku))
			GoogleIABManager.RaiseConsumeSucceeded(new GooglePurchase { productId = sku });
		else
			GoogleIABManager.RaiseConsumeFailed("Item not owned: " + sku);
	}

	// Test only: the next purchase of this sku is answered as paid.
	internal static void TestApproveNextPurchase(string sku)
	{
		approvedSku = sku;
	}
}
