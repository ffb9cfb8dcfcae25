/*
 * Holds server-tunable gameplay, economy and ad settings and keeps them in step with a server
 * copy. On Start it asks WebModel to sync. On success the returned dictionary is turned back into
 * JSON text and passed to LoadFromJSON without defaults, so only keys the server sent overwrite
 * current values, and the save model is then flagged. LoadFromJSON can also first reset every
 * field to built-in defaults. GetJSONString writes the fields under the same keys LoadFromJSON
 * reads, so its string loads back into the same fields.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class ServerVars : MonoBehaviour
{
	public bool canCutLimbsAndBulletHoles;
	/// <summary>
	/// Defaults to 0.05, against 0.35 for the max below; the server can set the two separately, and
	/// nothing here keeps the base under the max.
	/// </summary>
	public float bossWeaponPartDropChance;
	public float bossWeaponPartDropChanceMax; // drop weapon chance reach this max value for very low level player
	/// <summary>
	/// Read and written under the key "boosDefaultHP", not the field name, so server and saved JSON
	/// must use that spelling.
	/// </summary>
	public float bossDefaultHP;
	public float freeCoinTaskRewardAmount;
	public float checkOutGameClickRewardAmount;
	public float checkOutVideoReward;
	public int defaultCoinsOnGround;
	public int defaultDiamondsOnGround;
	public int initialBoostWeaponsUnlocked;

	// >1: faster; [0, 1): slower
	public float initialBoostRate;

	// speed up the getUniqueWeaponNow cost. e.g. (m_timeToAcquire/60) * thisValue; 
	public float speedUpCostDiamondRatio;

	// 1 diamond on ground give player how much coins
	public float diamondToCoinRatio;

	// 1 diamond on ground give player how much heart
	public float diamondToHeartRatio;

	public float joeBadgeDiamondCost;
	public float joeBadgeDiamondWeight;
	public float getUniqueWeaponNowSpeedUpCostRatio;


	public int rankUpDiamondReward;


	public float highChanceScratchedPartWeight;
	public int highChanceScratchMaxCount;
	public int highChanceScratchRechargeCount;

	/// <summary>
	/// These three initializers match the values the defaults branch assigns, so the fields hold
	/// the same numbers whether or not defaults were loaded.
	/// </summary>
	public int videoMaxPerCycle = 5;
	public int videoCycleMins = 10;
	public int diamondsPerVideo = 5;

	public bool canShowStartUpAds;
	public bool canShowBossDeathVideo;
	public bool canDoTapjoyDirectPlay;
	public bool canDoFlurryVideo;

	public int levelToStartShowingAds;
	public int levelToStartShowingGHAds;

	public float bossDeathAdsChance = 0.25f;	//can be override by Helper controller
	public float bossDeathAdsChanceForVeryCheap = 0.5f;
	public float kiipChance = 0.1f;
	/// <summary>
	/// Stored as a float, but LoadFromJSON reads it with GetIntFromDict, as it also reads the two
	/// instant battle diamond fields below.
	/// </summary>
	public float instantBattleHP;

	public float instantBattleDiamonds;

	public float instantBattleBonusDiamonds;
	public bool enableKiipForAndroid;


	/// <summary>
	/// Twelve purchase amounts once defaults are loaded: slots 0 to 5 answer the server keys coins1
	/// to coins6, and slots 6 to 11 answer diamonds1 to diamonds6.
	/// </summary>
	public int[] IAPAmount;

	/// <summary>
	/// Unlike IAPAmount, a server array replaces this one outright, so its length follows whatever
	/// the server sends; the defaults hold nine entries.
	/// </summary>
	public int[] scratchCardCosts;

	/// <summary>
	/// Defaults to the running app's GameModel.appVersion until the server sends another value.
	/// </summary>
	public string latestVersion;

	public int syncPlayerModelWait;
	public int maxPlayerLevel;

	public bool enableEveryPlay;

	/// <summary>
	/// Defaults to true, so it stays true until the server sends false.
	/// </summary>
	public bool isInReview;

	public int minLevelToShowBlood;

	/// <summary>
	/// Unity calls this when the component first starts; the reply arrives later through one of the
	/// two handlers below.
	/// </summary>
	void Start()
	{

		// No defaults are loaded here, so until the success handler runs the fields keep whatever
		// values they already held.
		WebModel.instance.SyncServerVars(SyncServerVarsSuccessfulHandler, SyncServerVarsFailedHandler);
	}

	/// <summary>
	/// Serializes the reply back to a string because LoadFromJSON takes only JSON text; passing
	/// false keeps the current value for any key the server leaves out.
	/// </summary>
	private void SyncServerVarsSuccessfulHandler(Dictionary<string, object> iResult, object iSenderID)
	{

		if (GameModel.isTestMode)
		{Debug.Log("GH: SyncServerVarsSuccessfulHander:" + Json.Serialize(iResult));}
		LoadFromJSON(Json.Serialize(iResult), false);
		// Flags the save model only after the new values have been applied.
		GameModel.instance.saveModel.SetNeedToSaveServerVars();

	}

	/// <summary>
	/// Only logs; there is no retry here, and every field keeps the value it already had.
	/// </summary>
	private void SyncServerVarsFailedHandler(string iErrorCode, string iErrorMessage, Dictionary<string, object> iResult, object iSenderID)
	{

		Debug.LogError("GH: SyncServerVarsFailedfulHander(" + iErrorCode + ")" + iErrorMessage);
	}

	/// <summary>
	/// Applies settings in two stages: an optional reset to built-in defaults, then an overlay of
	/// any keys present in the JSON object. With iNeedToLoadDefault true and a null string the
	/// result is pure defaults. With false, an absent key leaves its field as it was. A string that
	/// does not parse to a JSON object changes nothing past the defaults.
	/// </summary>
	public void LoadFromJSON(string iJSONString, bool iNeedToLoadDefault)
	{
		//NOTE: always keep this in sync with the server defaults
		if (iNeedToLoadDefault)
		{
			canCutLimbsAndBulletHoles = true;
			bossWeaponPartDropChance = 0.05f;
			bossWeaponPartDropChanceMax = 0.35f;
			bossDefaultHP = 200;
			freeCoinTaskRewardAmount = 500;
			checkOutGameClickRewardAmount = 200;
			checkOutVideoReward = 200;
			defaultCoinsOnGround = 10;
			defaultDiamondsOnGround = 10;
			initialBoostWeaponsUnlocked = 7;
			initialBoostRate = 2.0f;
			speedUpCostDiamondRatio = 0.2f;
			diamondToCoinRatio = 25f;
			joeBadgeDiamondCost = 500f;
			joeBadgeDiamondWeight = 250f;
			getUniqueWeaponNowSpeedUpCostRatio = 0.3f;

			rankUpDiamondReward = 40;


			highChanceScratchedPartWeight = 3f;
			highChanceScratchMaxCount = 20;
			highChanceScratchRechargeCount = 3;

			diamondToHeartRatio = 0.4f;

			canShowStartUpAds = false;
			canShowBossDeathVideo = true;

			canDoTapjoyDirectPlay = true;
			canDoFlurryVideo = true;

			levelToStartShowingAds = 9;
			levelToStartShowingGHAds =7;		
			bossDeathAdsChance = 0.25f;	//can be override by Helper controller
			bossDeathAdsChanceForVeryCheap = 0.5f;
			kiipChance = 0.1f;

			instantBattleHP = 400f;
			instantBattleBonusDiamonds = 10;
			instantBattleDiamonds = 10;

			enableKiipForAndroid = false;

			// Allocates the array that the later overlay writes into; a call with false relies on
			// IAPAmount already having been allocated by an earlier default load, because both the
			// array copy and the per-key loop index into it.
			IAPAmount = new int[GHConst.IAP_TYPE_COUNT];
			IAPAmount[0] = 5000;
			IAPAmount[1] = 14000;
			IAPAmount[2] = 30000;
			IAPAmount[3] = 82000;
			IAPAmount[4] = 180000;
			IAPAmount[5] = 450000;
			IAPAmount[6] = 220;
			IAPAmount[7] = 580;
			IAPAmount[8] = 1210;
			IAPAmount[9] = 3200;
			IAPAmount[10] = 6600;
			IAPAmount[11] = 15500;

			scratchCardCosts = new int[9];
			scratchCardCosts[0] = 29;
			scratchCardCosts[1] = 0;
			scratchCardCosts[2] = 0;
			scratchCardCosts[3] = 39;
			scratchCardCosts[4] = 59;
			scratchCardCosts[5] = 79;
			scratchCardCosts[6] = 99;
			scratchCardCosts[7] = 199;
			scratchCardCosts[8] = 399;

			latestVersion = GameModel.appVersion;
			syncPlayerModelWait = 30;
			maxPlayerLevel = 100;
			enableEveryPlay = true;
			isInReview = true;
			minLevelToShowBlood = 5;

			
			videoMaxPerCycle = 5;
			videoCycleMins = 10;
			diamondsPerVideo = 5;
		}

		// A null string skips the overlay entirely, which is how defaults alone are loaded.
		if (iJSONString != null)
		{
			Dictionary<string, object> jsonDict = Json.Deserialize(iJSONString) as Dictionary<string, object>;

			if (jsonDict != null)
			{
				// Logs the whole raw string on every successful parse, not only in test mode.
				Debug.Log("jsonDict:" + iJSONString);

				if (jsonDict.ContainsKey("canCutLimbsAndBulletHoles"))
				{
					canCutLimbsAndBulletHoles = GHTool.GetBoolFromDict("canCutLimbsAndBulletHoles", jsonDict);

				}
				if (jsonDict.ContainsKey("bossWeaponPartDropChance"))
				{
					bossWeaponPartDropChance = GHTool.GetFloatFromDict("bossWeaponPartDropChance", jsonDict);
				}

				if (jsonDict.ContainsKey("bossWeaponPartDropChanceMax"))
				{
					bossWeaponPartDropChanceMax = GHTool.GetFloatFromDict("bossWeaponPartDropChanceMax", jsonDict);
				}

				if (jsonDict.ContainsKey("boosDefaultHP"))
				{
					bossDefaultHP = GHTool.GetFloatFromDict("boosDefaultHP", jsonDict);
				}

				if (jsonDict.ContainsKey("freeCoinTaskRewardAmount"))
				{
					freeCoinTaskRewardAmount = GHTool.GetFloatFromDict("freeCoinTaskRewardAmount", jsonDict);
				}

				if (jsonDict.ContainsKey("checkOutGameClickRewardAmount"))
				{
					checkOutGameClickRewardAmount = GHTool.GetFloatFromDict("checkOutGameClickRewardAmount", jsonDict);
				}

				if (jsonDict.ContainsKey("checkOutVideoReward"))
				{
					checkOutVideoReward = GHTool.GetFloatFromDict("checkOutVideoReward", jsonDict);
				}

				if (jsonDict.ContainsKey("defaultCoinsOnGround"))
				{
					defaultCoinsOnGround = GHTool.GetIntFromDict("defaultCoinsOnGround", jsonDict);
				}
				if (jsonDict.ContainsKey("defaultDiamondsOnGround"))
				{
					defaultDiamondsOnGround = GHTool.GetIntFromDict("defaultDiamondsOnGround", jsonDict);
				}

				if (jsonDict.ContainsKey("initialBoostWeaponsUnlocked"))
				{
					initialBoostWeaponsUnlocked = GHTool.GetIntFromDict("initialBoostWeaponsUnlocked", jsonDict);
				}

				if (jsonDict.ContainsKey("initialBoostRate"))
				{
					initialBoostRate = GHTool.GetFloatFromDict("initialBoostRate", jsonDict);
				}

				if (jsonDict.ContainsKey("speedUpCostDiamondRatio"))
				{
					speedUpCostDiamondRatio = GHTool.GetFloatFromDict("speedUpCostDiamondRatio", jsonDict);
				}

				if (jsonDict.ContainsKey("diamondToCoinRatio"))
				{
					diamondToCoinRatio = GHTool.GetFloatFromDict("diamondToCoinRatio", jsonDict);
				}

				if (jsonDict.ContainsKey("joeBadgeDiamondCost"))
				{
					joeBadgeDiamondCost = GHTool.GetFloatFromDict("joeBadgeDiamondCost", jsonDict);
				}

				if (jsonDict.ContainsKey("joeBadgeDiamondWeight"))
				{
					joeBadgeDiamondWeight = GHTool.GetFloatFromDict("joeBadgeDiamondWeight", jsonDict);
				}

				if (jsonDict.ContainsKey("getUniqueWeaponNowSpeedUpCostRatio"))
				{
					getUniqueWeaponNowSpeedUpCostRatio = GHTool.GetFloatFromDict("getUniqueWeaponNowSpeedUpCostRatio", jsonDict);
				}


				if (jsonDict.ContainsKey("rankUpDiamondReward"))
				{
					rankUpDiamondReward = GHTool.GetIntFromDict("rankUpDiamondReward", jsonDict);
				}

				if (jsonDict.ContainsKey("highChanceScratchedPartWeight"))
				{
					highChanceScratchedPartWeight = GHTool.GetFloatFromDict("highChanceScratchedPartWeight", jsonDict);
				}

				if (jsonDict.ContainsKey("highChanceScratchMaxCount"))
				{
					highChanceScratchMaxCount = GHTool.GetIntFromDict("highChanceScratchMaxCount", jsonDict);
				}

				if (jsonDict.ContainsKey("highChanceScratchRechargeCount"))
				{
					highChanceScratchRechargeCount = GHTool.GetIntFromDict("highChanceScratchRechargeCount", jsonDict);
				}

				if (jsonDict.ContainsKey("diamondToHeartRatio"))
				{
					diamondToHeartRatio = GHTool.GetFloatFromDict("diamondToHeartRatio", jsonDict);
				}



				if (jsonDict.ContainsKey("canShowStartUpAds"))
				{
					canShowStartUpAds = GHTool.GetBoolFromDict("canShowStartUpAds", jsonDict);
				}
				if (jsonDict.ContainsKey("canShowBossDeathVideo"))
				{
					canShowBossDeathVideo = GHTool.GetBoolFromDict("canShowBossDeathVideo", jsonDict);
				}
				if (jsonDict.ContainsKey("canDoTapjoyDirectPlay"))
				{
					canDoTapjoyDirectPlay = GHTool.GetBoolFromDict("canDoTapjoyDirectPlay", jsonDict);
				}
				if (jsonDict.ContainsKey("canDoFlurryVideo"))
				{
					canDoFlurryVideo = GHTool.GetBoolFromDict("canDoFlurryVideo", jsonDict);
				}

				if (jsonDict.ContainsKey("levelToStartShowingAds"))
				{
					levelToStartShowingAds = GHTool.GetIntFromDict("levelToStartShowingAds", jsonDict);
				}
				if (jsonDict.ContainsKey("levelToStartShowingGHAds"))
				{
					levelToStartShowingGHAds = GHTool.GetIntFromDict("levelToStartShowingGHAds", jsonDict);
				}

				if (jsonDict.ContainsKey("bossDeathAdsChance"))
				{
					bossDeathAdsChance = GHTool.GetFloatFromDict("bossDeathAdsChance", jsonDict);
				}
				if (jsonDict.ContainsKey("bossDeathAdsChanceForVeryCheap"))
				{
					bossDeathAdsChanceForVeryCheap = GHTool.GetFloatFromDict("bossDeathAdsChanceForVeryCheap", jsonDict);
				}
				if (jsonDict.ContainsKey("kiipChance"))
				{
					kiipChance = GHTool.GetFloatFromDict("kiipChance", jsonDict);
				}
				if(jsonDict.ContainsKey("instantBattleHP"))
				{
					instantBattleHP = GHTool.GetIntFromDict("instantBattleHP", jsonDict);
				}

			  	if(jsonDict.ContainsKey("instantBattleBonusDiamonds"))
			  	{
			  		instantBattleBonusDiamonds = GHTool.GetIntFromDict("instantBattleBonusDiamonds", jsonDict);
			  	}

			  	if(jsonDict.ContainsKey("instantBattleDiamonds"))
			  	{
			  		instantBattleDiamonds = GHTool.GetIntFromDict("instantBattleDiamonds", jsonDict);
			  	}

			  	if(jsonDict.ContainsKey("enableKiipForAndroid"))
			  	{
			  		enableKiipForAndroid = GHTool.GetBoolFromDict("enableKiipForAndroid", jsonDict);
			  	}

			  	// The server array fills IAPAmount from its first slot; slots past the array sent
			  	// keep their amounts.
			  	if(jsonDict.ContainsKey("IAPAmount"))
			  	{
					List<object> IAPAmountList = jsonDict["IAPAmount"] as List<object>;
					List<int> convertedIAPAmount = GHTool.ConvertToIntList(IAPAmountList);
					// Math.Min bounds the copy. With the 12 default slots, a 5-element server
					// array overwrites slots 0 to 4, and a 15-element one stops after slot 11.
					convertedIAPAmount.CopyTo(0, IAPAmount, 0, System.Math.Min(convertedIAPAmount.Count, IAPAmount.Length));
				}

				// The single keys are read after the array, so a coinsN or diamondsN value wins
				// over the same slot taken from IAPAmount. Index 0 to 5 gives coins1 to coins6;
				// from index 6 the name switches, so index 8 gives diamonds3 (8 minus 5).
				for(int index=0; index <= 11; index++)
				{
					string materialType = "coins" + (index + 1);

					if(index >= 6)
					{
						materialType = "diamonds" + (index - 5);
					}

					if(jsonDict.ContainsKey(materialType))
					{
						IAPAmount[index] = GHTool.GetIntFromDict(materialType, jsonDict);
					}
				}

				if(jsonDict.ContainsKey("scratchCardCosts"))
				{
					List<object> scratchCardCostslist = jsonDict["scratchCardCosts"] as List<object>;
					List<int> convertedScratchCardCostslist = GHTool.ConvertToIntList(scratchCardCostslist);
					// ToArray builds a new array of the server's length, and an empty list gives
					// an empty array.
					scratchCardCosts = convertedScratchCardCostslist.ToArray();
				}

				if(jsonDict.ContainsKey("latestVersion"))
				{
					latestVersion = GHTool.GetStringFromDict("latestVersion", jsonDict);
				}
	
				if(jsonDict.ContainsKey("syncPlayerModelWait"))
				{
					syncPlayerModelWait = GHTool.GetIntFromDict("syncPlayerModelWait", jsonDict);
				}

				if(jsonDict.ContainsKey("maxPlayerLevel"))
				{
					maxPlayerLevel = GHTool.GetIntFromDict("maxPlayerLevel", jsonDict);
				}

				if(jsonDict.ContainsKey("enableEveryPlay"))
				{
					enableEveryPlay = GHTool.GetBoolFromDict("enableEveryPlay", jsonDict);
				}

				if(jsonDict.ContainsKey("isInReview"))
				{
					isInReview = GHTool.GetBoolFromDict("isInReview", jsonDict);
				}

				if(jsonDict.ContainsKey("minLevelToShowBlood"))
				{
					minLevelToShowBlood = GHTool.GetIntFromDict("minLevelToShowBlood", jsonDict);
				}


				if(jsonDict.ContainsKey("videoMaxPerCycle"))
				{
					videoMaxPerCycle = GHTool.GetIntFromDict("videoMaxPerCycle", jsonDict);
				}

				if(jsonDict.ContainsKey("videoCycleMins"))
				{
					videoCycleMins = GHTool.GetIntFromDict("videoCycleMins", jsonDict);
				}

				if(jsonDict.ContainsKey("diamondsPerVideo"))
				{
					diamondsPerVideo = GHTool.GetIntFromDict("diamondsPerVideo", jsonDict);
				}
			}
		}
	}

	/// <summary>
	/// Builds a dictionary with the same keys LoadFromJSON reads, including boosDefaultHP, so the
	/// result loads back into the same fields. IAPAmount goes out only as the array; no coinsN or
	/// diamondsN keys are written. Arrays are written as JSON arrays, which Json.Deserialize reads
	/// back as lists for ConvertToIntList.
	/// </summary>
	public string GetJSONString()
	{
		Dictionary<string, object> jsonDict = new Dictionary<string, object>
		{
			{ "canCutLimbsAndBulletHoles", canCutLimbsAndBulletHoles },
			{ "bossWeaponPartDropChance", bossWeaponPartDropChance },
			{ "bossWeaponPartDropChanceMax", bossWeaponPartDropChanceMax },
			{ "boosDefaultHP", bossDefaultHP },
			{ "freeCoinTaskRewardAmount", freeCoinTaskRewardAmount },
			{ "checkOutGameClickRewardAmount", checkOutGameClickRewardAmount },
			{ "checkOutVideoReward", checkOutVideoReward },
			{ "defaultCoinsOnGround", defaultCoinsOnGround },
			{ "defaultDiamondsOnGround", defaultDiamondsOnGround },
			{ "initialBoostWeaponsUnlocked", initialBoostWeaponsUnlocked },
			{ "initialBoostRate", initialBoostRate},
			{ "speedUpCostDiamondRatio", speedUpCostDiamondRatio},
			{ "diamondToCoinRatio",diamondToCoinRatio},
			{ "joeBadgeDiamondCost",joeBadgeDiamondCost},
			{ "joeBadgeDiamondWeight",joeBadgeDiamondWeight},
			{ "getUniqueWeaponNowSpeedUpCostRatio",getUniqueWeaponNowSpeedUpCostRatio},
			{ "rankUpDiamondReward",rankUpDiamondReward},
			{ "highChanceScratchedPartWeight",highChanceScratchedPartWeight},
			{ "highChanceScratchMaxCount",highChanceScratchMaxCount},
			{ "highChanceScratchRechargeCount",highChanceScratchRechargeCount},
			{ "diamondToHeartRatio",diamondToHeartRatio},
			{ "canShowStartUpAds",canShowStartUpAds},
			{ "canShowBossDeathVideo",canShowBossDeathVideo},
			{ "canDoTapjoyDirectPlay",canDoTapjoyDirectPlay},
			{ "canDoFlurryVideo",canDoFlurryVideo},
			{ "levelToStartShowingAds",levelToStartShowingAds},
			{ "levelToStartShowingGHAds", levelToStartShowingGHAds},
			{ "bossDeathAdsChance",bossDeathAdsChance},
			{ "bossDeathAdsChanceForVeryCheap",bossDeathAdsChanceForVeryCheap},
			{ "kiipChance",kiipChance},
			{ "instantBattleHP",instantBattleHP},
			{ "instantBattleBonusDiamonds", instantBattleBonusDiamonds},
			{ "instantBattleDiamonds", instantBattleDiamonds},
			{ "enableKiipForAndroid", enableKiipForAndroid},
			{ "IAPAmount", IAPAmount},
			{ "scratchCardCosts", scratchCardCosts},

			{ "minLevelToShowBlood", minLevelToShowBlood},
			{ "isInReview", isInReview},

			{ "videoMaxPerCycle", videoMaxPerCycle},
			{ "videoCycleMins", videoCycleMins},
			{ "diamondsPerVideo", diamondsPerVideo},

			{ "latestVersion", latestVersion},
			{ "syncPlayerModelWait", syncPlayerModelWait},
			{ "maxPlayerLevel", maxPlayerLevel},
			{ "enableEveryPlay", enableEveryPlay}
	
		};

		return Json.Serialize(jsonDict);
	}

}
