using UnityEngine;

/// <summary>
/// Analytics log of purchases; with no analytics service here each event goes to the game's log.
/// </summary>
public class StatsModel
{
	private static StatsModel sharedInstance = null;

	public static StatsModel instance
	{
		get
		{
			if (sharedInstance == null)
			{
				sharedInstance = new StatsModel();
			}
			return sharedInstance;
		}
	}

	public void LogIAPConvert(IAPConvertType iIAPConvertType, string iConvertNote)
	{
		Debug.Log("GH: Stats IAPConvert:" + iIAPConvertType + "(" + iConvertNote + ")");
	}

	public void LogFlurryIAPPurchase(IAPItem iIAPItem, IAPConvertType iIAPConvertType, string iConvertNote)
	{
		Debug.Log("GH: Stats IAPPurchase:" + iIAPItem + " " + iIAPConvertType + "(" + iConvertNote + ")");
	}
}
