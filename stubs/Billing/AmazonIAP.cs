// Stand-in for Prime31's Amazon in-app purchasing plug-in (AmazonIAP, AmazonIAPManager, AmazonItem, AmazonReceipt).
// No Amazon SDK is here: it never announces itself, item data finds every sku unavailable, every purchase is answered
// as failed (not paid).
using System;
using System.Collections.Generic;

public class AmazonItem
{
	public string sku;
	public string title;
	public string price;
	public string description;
}

public class AmazonReceipt
{
	public string sku;
}

public static class AmazonIAPManager
{
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;

	internal static void RaiseItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> items)
	{
		itemDataRequestFinishedEvent?.Invoke(unavailableSkus, items);
	}

	internal static void RaisePurchaseFailed(string reason)
	{
		purchaseFailedEvent?.Invoke(reason);
	}

	internal static void RaisePurchaseUpdatesRequestSuccessful(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
		purchaseUpdatesRequestSuccessfulEvent?.Invoke(revokedSkus, receipts);
	}
}

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] skus)
	{
		AmazonIAPManager.RaiseItemDataRequestFinished(new List<string>(skus ?? new string[0]), new List<AmazonItem>());
	}

	public static void initiatePurchaseRequest(string sku)
	{
		AmazonIAPManager.RaisePurchaseFailed("FAILED: " + sku + " was not paid");
	}

	public static void initiatePurchaseUpdatesRequest()
	{
		AmazonIAPManager.RaisePurchaseUpdatesRequestSuccessful(new List<string>(), new List<AmazonReceipt>());
	}
}
