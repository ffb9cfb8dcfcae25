// Stand-in for Prime31's AmazonIAP: an Amazon Appstore that takes no payment. Every purchase fails
// unpaid; only a test's own call (TestCompletePurchase) completes one. Item data answers from the
// catalog a test gave (TestSetCatalog); without one the request fails. The first request also reports
// the device's signed-in user, as the store's SDK does once it is up.
using System.Collections.Generic;

public static class AmazonIAP
{
	static List<AmazonItem> catalog;
	static int receiptCount;

	public const string UserId = "stand-in-amazon-user";

	public static void initiateItemDataRequest(string[] items)
	{
		AmazonIAPManager.GetUserIdResponse(UserId);
		if (catalog == null)
		{
			AmazonIAPManager.ItemDataRequestFailed();
			return;
		}
		List<string> unavailable = new List<string>();
		List<AmazonItem> available = new List<AmazonItem>();
		foreach (string sku in items)
		{
			AmazonItem item = catalog.Find(i => i.sku == sku);
			if (item != null)
				available.Add(item);
			else
				unavailable.Add(sku);
		}
		AmazonIAPManager.ItemDataRequestFinished(unavailable, available);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		bool listed = catalog != null && catalog.Exists(i => i.sku == sku);
		AmazonIAPManager.PurchaseFailed(listed ? "FAILED" : "INVALID_SKU");
	}

	// For tests only: the products the store lists.
	public static void TestSetCatalog(params AmazonItem[] items)
	{
		catalog = new List<AmazonItem>(items);
	}

	// For tests only: the store completes a purchase of sku as if it had been paid.
	public static AmazonReceipt TestCompletePurchase(string sku)
	{
		receiptCount++;
		AmazonReceipt receipt = new AmazonReceipt("CONSUMABLE", "test-token-" + receiptCount, sku);
		AmazonIAPManager.PurchaseSuccessful(receipt);
		return receipt;
	}

	// For tests only: the store as it was before any call.
	public static void TestReset()
	{
		catalog = null;
		receiptCount = 0;
	}
}
