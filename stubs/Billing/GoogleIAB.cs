// Stand-in for Prime31's GoogleIAB: a Google Play store that takes no payment. Every purchase fails
// unpaid; only a test's own call (TestCompletePurchase) completes one. Queries answer from the
// catalog a test gave (TestSetCatalog); without one they fail.
using System.Collections.Generic;

public static class GoogleIAB
{
	static bool initialized;
	static bool autoVerifySignatures = true;
	static List<GoogleSkuInfo> catalog;
	static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
	static readonly Dictionary<string, string> payloads = new Dictionary<string, string>();
	static int orderCount;

	public static void init(string publicKey)
	{
		initialized = true;
		GoogleIABManager.BillingSupported();
	}

	public static void setAutoVerifySignatures(bool shouldVerify)
	{
		autoVerifySignatures = shouldVerify;
	}

	public static void queryInventory(string[] skus)
	{
		if (!initialized)
		{
			GoogleIABManager.QueryInventoryFailed("Billing is not initialized");
			return;
		}
		if (catalog == null)
		{
			GoogleIABManager.QueryInventoryFailed("The store has no product list");
			return;
		}
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		foreach (GoogleSkuInfo info in catalog)
			if (System.Array.IndexOf(skus, info.productId) >= 0)
				found.Add(info);
		GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(owned.Values), found);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		payloads[sku] = developerPayload;
		GoogleIABManager.PurchaseFailed("Purchase of " + sku + " not paid: this store takes no payment");
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase;
		if (!owned.TryGetValue(sku, out purchase))
		{
			GoogleIABManager.ConsumePurchaseFailed("No purchase of " + sku + " to consume");
			return;
		}
		owned.Remove(sku);
		GoogleIABManager.ConsumePurchaseSucceeded(purchase);
	}

	// For tests only: the products the store lists.
	public static void TestSetCatalog(params GoogleSkuInfo[] skus)
	{
		catalog = new List<GoogleSkuInfo>(skus);
	}

	// For tests only: the store completes a purchase of sku as if it had been paid.
	public static GooglePurchase TestCompletePurchase(string sku)
	{
		orderCount++;
		string orderId = "TEST.ORDER." + orderCount;
		string payload;
		payloads.TryGetValue(sku, out payload);
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["orderId"] = orderId;
		data["productId"] = sku;
		data["purchaseTime"] = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		data["purchaseState"] = 0;
		data["developerPayload"] = payload ?? string.Empty;
		data["purchaseToken"] = "test-token-" + orderCount;
		GooglePurchase purchase = new GooglePurchase(orderId, sku, MiniJSON.Json.Serialize(data), string.Empty);
		owned[sku] = purchase;
		if (!autoVerifySignatures)
			GoogleIABManager.PurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
		GoogleIABManager.PurchaseSucceeded(purchase);
		return purchase;
	}

	// For tests only: the store as it was before any call.
	public static void TestReset()
	{
		initialized = false;
		autoVerifySignatures = true;
		catalog = null;
		owned.Clear();
		payloads.Clear();
		orderCount = 0;
	}
}
