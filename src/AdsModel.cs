using UnityEngine;

/// <summary>
/// The links to the store page and the studio's site, and the free-coin video: offered on the HUD when
/// the boss dies and a video is ready, a video watched to the end pays serverVars.checkOutVideoReward once
/// and withdraws the offer; with no video ready the player is told so.
/// </summary>
public class AdsModel {
	private const string EVTAZO_WEBSITE_URL = "https://www.studio.example/";
	private const string MORE_GAMES_URL = "https://www.studio.example/games";

	private static AdsModel sharedInstance = null;

	public static AdsModel instance{
		get{
			if (sharedInstance == null){
				sharedInstance = new AdsModel();
			}
			return sharedInstance;
		}
	}

	private static string GetPackageName(){
		if (GameModel.isRatedR){
			return "com.gartatro.beattheboss3r";
		}
		return "com.gartatro.beattheboss3";
	}

	public string GetRateGameURL(){
		if (GameModel.isAmazonAppStore){
			return "amzn://apps/android?p=" + GetPackageName();
		}
		return "market://details?id=" + GetPackageName();
	}

	public void ShowEvtaZoWebsite(){
		Application.OpenURL(EVTAZO_WEBSITE_URL);
	}

	public void OpenMoreGamesLink(){
		Application.OpenURL(MORE_GAMES_URL);
	}

	public void OfferFreeCoinVideo(){
		if (VideoAds.IsVideoAvailable()){
			HUD.instance.ShowFreeCoinButton();
		}
	}

	public void FreeCoinButtonAction(){
		if (VideoAds.IsVideoAvailable()){
			VideoAds.ShowVideo(FreeCoinVideoFinishedHandler);
		}
		else {
			HUD.instance.panelModel.CreateAlertPanel("Free Coins", "No video is available right now. Please try again later.");
		}
	}

	private void FreeCoinVideoFinishedHandler(bool iIsWatched){
		if (iIsWatched){
			GameModel.instance.playerModel.AddCoins(GameModel.instance.serverVars.checkOutVideoReward, IncomeType.Ads);
			HUD.instance.HideFreeCoinButton();
		}
	}

	public void IgnoreInGameFreeReward(){
		Debug.Log("GH: free coin video offer ignored");
	}
}
