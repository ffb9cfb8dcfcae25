// Stand-in for the Fiksu attribution SDK: records the events it is given (nothing is sent anywhere).
using System.Collections.Generic;
using UnityEngine;

public static class Fiksu
{
	public class PurchaseEvent
	{
		public string username;
		public double price;
		public string currency;
	}

	// What was uploaded, oldest first.
	public static readonly List<PurchaseEvent> purchaseEvents = new List<PurchaseEvent>();

	public static void UploadPurchaseEvent(string username, double price, string currency)
	{
		purchaseEvents.Add(new PurchaseEvent { username = username, price = price, currency = currency });
		Debug.Log("Fiksu: purchase event " + price + " " + currency);
	}
}
