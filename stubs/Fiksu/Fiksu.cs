// Stand-in for the Fiksu attribution SDK: logs the events it is given (nothing is sent anywhere).
using UnityEngine;

public static class Fiksu
{
	public static void UploadPurchaseEvent(string username, double price, string currency)
	{
		Debug.Log("Fiksu: purchase event " + price + " " + currency);
	}
}
