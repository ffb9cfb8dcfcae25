using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Changes the player's totals and XP: every change raises GameModel's update delegates and marks
/// the player's save; a spend that the totals cannot cover changes nothing and answers false.
/// Also syncs the player's info with the game's server.
/// </summary>
public class PlayerModel {
	public delegate void PlayerSyncedDelegate(bool iFirstTimeSynced);
	public static PlayerSyncedDelegate playerSyncedDelegate;

	// Each weapon owned after the first adds this much to the coin multiplier, up to MAX_MULTIPLIER.
	private const double MULTIPLIER_PER_WEAPON = 0.05;
	private const double MAX_MULTIPLIER = 3;

	public PlayerInfo playerInfo{get; private set;}

	private float lastSyncTime = float.MinValue;

	/// <summary>
	/// An empty or null string starts a new player with the starting totals.
	/// </summary>
	public void Initialize(string iJSONString){
		Dictionary<string, object> json = null;
		if (iJSONString != null && iJSONString.Length > 0){
			json = Json.Deserialize(iJSONString) as Dictionary<string, object>;
		}
		if (json == null){
			playerInfo = new PlayerInfo();
			GameModel.instance.saveModel.SetNeedToSavePlayerModel();
		}
		else {
			playerInfo = new PlayerInfo(json);
		}
	}

	public string GetJSONString(){
		return Json.Serialize(playerInfo.GetSaveDictionary());
	}

	//============ coins ========

	public void AddCoins(float iCoins, IncomeType iIncomeType){
		playerInfo.ChangeCoins(iCoins);
		ObjectiveModel.instance.AddToMoneyObjectives(iCoins);
		UpdatedCoins();
	}

	public bool HasEnoughCoins(float iCoins){
		return playerInfo.GetCoins() >= iCoins;
	}

	public bool SpendCoins(float iCoins){
		if (!HasEnoughCoins(iCoins)){
			return false;
		}
		playerInfo.ChangeCoins(-iCoins);
		UpdatedCoins();
		return true;
	}

	private void UpdatedCoins(){
		GameModel.instance.saveModel.SetNeedToSavePlayerModel();
		if (GameModel.updateCoinsDelegate != null){
			GameModel.updateCoinsDelegate(playerInfo.GetCoins());
		}
	}

	//============ diamonds ========

	public void AddDiamonds(float iDiamonds, IncomeType iIncomeType){
		playerInfo.ChangeDiamonds(iDiamonds);
		UpdatedDiamonds();
	}

	public bool HasEnoughDiamonds(float iDiamonds){
		return playerInfo.GetDiamonds() >= iDiamonds;
	}

	public bool SpendDiamonds(float iDiamonds){
		if (!HasEnoughDiamonds(iDiamonds)){
			return false;
		}
		playerInfo.ChangeDiamonds(-iDiamonds);
		UpdatedDiamonds();
		return true;
	}

	private void UpdatedDiamonds(){
		GameModel.instance.saveModel.SetNeedToSavePlayerModel();
		if (GameModel.updateDiamondsDelegate != null){
			GameModel.updateDiamondsDelegate(playerInfo.GetDiamonds());
		}
	}

	//============ hearts (revives) ========

	public void AddHearts(int iHearts){
		playerInfo.ChangeRevives(iHearts);
		UpdatedHearts();
	}

	public bool SpendHearts(int iHearts){
		if (playerInfo.GetRevives() < iHearts){
			return false;
		}
		playerInfo.ChangeRevives(-iHearts);
		UpdatedHearts();
		return true;
	}

	private void UpdatedHearts(){
		GameModel.instance.saveModel.SetNeedToSavePlayerModel();
		if (GameModel.updateHeartsDelegate != null){
			GameModel.updateHeartsDelegate(playerInfo.GetRevives());
		}
	}

	//============ XP and multiplier ========

	public void AddXP(float iXP){
		playerInfo.AddXP(iXP);
		GameModel.instance.saveModel.SetNeedToSavePlayerModel();
	}

	/// <summary>
	/// The coin multiplier follows the weapons owned: one weapon gives 1.0 (100%), each more adds
	/// MULTIPLIER_PER_WEAPON, capped at MAX_MULTIPLIER.
	/// </summary>
	public void UpdateCoinsRate(){
		int ownedWeapons = GameModel.instance.weaponModel.GetOwnedWeaponCount();
		double multiplier = 1 + MULTIPLIER_PER_WEAPON * Math.Max(0, ownedWeapons - 1);
		if (multiplier > MAX_MULTIPLIER){
			multiplier = MAX_MULTIPLIER;
		}
		playerInfo.SetMultiplier(multiplier);
		ObjectiveModel.instance.SetMultiplierObjectives(playerInfo.GetMultiplierAsInt());
	}

	//============ server sync ========

	/// <summary>
	/// The body of the player sync: the player's info, and the device id on the create call.
	/// </summary>
	public Hashtable GetSyncPlayerInfoHashTable(bool iIsNewPlayer){
		Hashtable result = new Hashtable();
		if (iIsNewPlayer){
			result["device_id"] = playerInfo.deviceID;
		}
		result["level"] = playerInfo.GetLevel();
		foreach (KeyValuePair<string, object> pair in playerInfo.GetSaveDictionary()){
			// The token travels in the Authorization header, and the receipt backup stays on the device.
			if (pair.Key == "evtaZoToken" || pair.Key == "backupIAPBase64EncodedTransactionReceipt"){
				continue;
			}
			result[pair.Key] = pair.Value;
		}
		return result;
	}

	/// <summary>
	/// A forced sync goes at once; otherwise at most one every serverVars.syncPlayerModelWait
	/// seconds.
	/// </summary>
	public void SyncPlayerModel(bool iForceSync){
		if (!iForceSync && Time.unscaledTime - lastSyncTime < GameModel.instance.serverVars.syncPlayerModelWait){
			return;
		}
		lastSyncTime = Time.unscaledTime;
		WebModel.instance.SyncPlayerModel(SyncPlayerModelSuccessfulHandler, SyncPlayerModelFailedHandler, null);
	}

	/// <summary>
	/// The server answers with the player's token; the first answer that brings one makes this a
	/// first-time sync.
	/// </summary>
	private void SyncPlayerModelSuccessfulHandler(Dictionary<string, object> iResult, object iSenderID){
		GameModel.instance.isConnectedToGHServer = true;
		bool isFirstTimeSynced = false;
		if (iResult.ContainsKey("token")){
			string token = GHTool.GetStringFromDict("token", iResult);
			if (token != null && token.Length > 1 && token != playerInfo.evtaZoToken){
				isFirstTimeSynced = playerInfo.evtaZoToken == null || playerInfo.evtaZoToken.Length <= 1;
				playerInfo.evtaZoToken = token;
				GameModel.instance.saveModel.SetNeedToSavePlayerModel();
			}
		}
		if (playerSyncedDelegate != null){
			playerSyncedDelegate(isFirstTimeSynced);
		}
	}

	private void SyncPlayerModelFailedHandler(string iErrorCode, string iErrorMessage, Dictionary<string, object> iResult, object iSenderID){
		GameModel.instance.isConnectedToGHServer = false;
		Debug.LogWarning("GH: SyncPlayerModel failed(" + iErrorCode + ")" + iErrorMessage);
	}
}
