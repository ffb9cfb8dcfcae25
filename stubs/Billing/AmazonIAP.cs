// Stand-in for Prime31's AmazonIAP: an Amazon Appstore that takes no payment. Every purchase fails
// unpaid; only a test's own call (TestCompletePurchase) completes one. It lists no products (it has no
// prices to give), so an item data request fails. The request also reports the device's signed-in
// user, as the store's SDK does once it is up.
public static class AmazonIAP
{
	static int receiptCount;

	public const string UserId = "stand-in-amazon-user";

	public static void initiateItemDataRequest(string[] items)
	{
		AmazonIAPManager.GetUserIdResponse(UserId);
		AmazonIAPManager.ItemDataRequestFailed();
	}

	public static void initiatePurchaseRequest(string sku)
	{
		AmazonIAPManager.PurchaseFailed("INVALID_SKU");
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
		receiptCount = 0;
	}
}
