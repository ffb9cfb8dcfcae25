// Stand-in for Prime31's AmazonIAPManager: the Amazon Appstore billing events, raised by the AmazonIAP stand-in.
using System;
using System.Collections.Generic;

public static class AmazonIAPManager
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	/// <summary>
	/// Nothing in this stub raises this event, the item-data-finished event or the purchase-updates
	/// events; the plugin raises them from Amazon SDK callbacks.
	/// </summary>
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;

	internal static void GetUserIdResponse(string userId)
	{
		if (onGetUserIdResponseEvent != null)
			onGetUserIdResponseEvent(userId);
	}

	internal static void ItemDataRequestFailed()
	{
		if (itemDataRequestFailedEvent != null)
			itemDataRequestFailedEvent();
	}

	internal static void PurchaseFailed(string reason)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(reason);
	}

	internal static void PurchaseSuccessful(AmazonReceipt receipt)
	{
		if (purchaseSuccessfulEvent != null)
			purchaseSuccessfulEvent(receipt);
	}
}
