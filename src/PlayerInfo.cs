using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's own record: totals, XP and level, the last choices, counters and the IAP state.
/// It only holds values; PlayerModel changes the totals, raises GameModel's update delegates and
/// marks the save.
/// </summary>
public class PlayerInfo {
	public delegate void UpdateXPDelegate(float iXP, string iOldRank, bool iHasLeveledUp, bool iHasNewRank);
	public static UpdateXPDelegate updateXPDelegate;

	public delegate void UpdateMultiplierDelegate(double iMultiplier, int iPercentage);
	public static UpdateMultiplierDelegate updateMultiplierDelegate;

	// A new player starts with these totals.
	public const float STARTING_COINS = 500;
	public const float STARTING_DIAMONDS = 10;
	public const int STARTING_REVIVES = 5;

	// Going from level L to L + 1 takes XP_PER_LEVEL * L more XP, so level 2 needs 100 XP in all and
	// level 3 needs 300.
	private const float XP_PER_LEVEL = 100;
	// A new rank every five levels: levels 1 to 5 hold the first title, 6 to 10 the second.
	private const int LEVELS_PER_RANK = 5;
	private static readonly string[] RANK_TITLES = {
		"Intern", "Trainee", "Clerk", "Assistant", "Associate",
		"Coordinator", "Specialist", "Supervisor", "Team Leader", "Manager",
		"Senior Manager", "Department Head", "Director", "Senior Director", "Vice President",
		"Senior Vice President", "Executive", "Partner", "Chairman", "Big Boss",
	};

	private float coins;
	private float diamonds;
	private int revives;
	private float xp;
	private double multiplier = 1;

	public string deviceID;
	public string evtaZoToken = string.Empty;

	public StageID lastSelectedStage = StageID.Office;
	public int lastSelectedBossIndex;
	public bool hasEditedWeapon;

	public int stageUnlockCount;
	public int weaponUnlockCount;
	public int weaponUpgradeCount;
	public int scratchCardHighChanceCount;

	public bool isHacker;
	public string hackerType = string.Empty;

	public DateTime iapSalesEndTime = DateTime.MinValue;
	public int iapSalesCount;
	public int iapSalesPopUpShownIndex;
	public bool firstIAPBonusShown;
	public int totalIAPBought{get; private set;}
	public string backupIAPProductIdentifier = string.Empty;
	public string backupIAPBase64EncodedTransactionReceipt = string.Empty;

	/// <summary>
	/// A first run: the starting totals and a new device id.
	/// </summary>
	public PlayerInfo(){
		coins = STARTING_COINS;
		diamonds = STARTING_DIAMONDS;
		revives = STARTING_REVIVES;
		deviceID = Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Reads what GetSaveDictionary wrote; a key that is missing keeps the first-run value.
	/// </summary>
	public PlayerInfo(Dictionary<string, object> iSavedDictionary) : this(){
		if (iSavedDictionary.ContainsKey("coins")) coins = GHTool.GetFloatFromDict("coins", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("diamonds")) diamonds = GHTool.GetFloatFromDict("diamonds", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("revives")) revives = GHTool.GetIntFromDict("revives", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("xp")) xp = GHTool.GetFloatFromDict("xp", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("deviceID")) deviceID = GHTool.GetStringFromDict("deviceID", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("evtaZoToken")) evtaZoToken = GHTool.GetStringFromDict("evtaZoToken", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("lastSelectedStage")){
			object stageID = GHTool.GetEnum(typeof(StageID), GHTool.GetStringFromDict("lastSelectedStage", iSavedDictionary));
			if (stageID != null) lastSelectedStage = (StageID)stageID;
		}
		if (iSavedDictionary.ContainsKey("lastSelectedBossIndex")) lastSelectedBossIndex = GHTool.GetIntFromDict("lastSelectedBossIndex", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("hasEditedWeapon")) hasEditedWeapon = GHTool.GetBoolFromDict("hasEditedWeapon", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("stageUnlockCount")) stageUnlockCount = GHTool.GetIntFromDict("stageUnlockCount", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("weaponUnlockCount")) weaponUnlockCount = GHTool.GetIntFromDict("weaponUnlockCount", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("weaponUpgradeCount")) weaponUpgradeCount = GHTool.GetIntFromDict("weaponUpgradeCount", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("scratchCardHighChanceCount")) scratchCardHighChanceCount = GHTool.GetIntFromDict("scratchCardHighChanceCount", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("isHacker")) isHacker = GHTool.GetBoolFromDict("isHacker", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("hackerType")) hackerType = GHTool.GetStringFromDict("hackerType", iSavedDictionary);
		// Times are kept as UTC ticks so they read back exactly.
		if (iSavedDictionary.ContainsKey("iapSalesEndTime")) iapSalesEndTime = new DateTime(Convert.ToInt64(iSavedDictionary["iapSalesEndTime"]), DateTimeKind.Utc);
		if (iSavedDictionary.ContainsKey("iapSalesCount")) iapSalesCount = GHTool.GetIntFromDict("iapSalesCount", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("iapSalesPopUpShownIndex")) iapSalesPopUpShownIndex = GHTool.GetIntFromDict("iapSalesPopUpShownIndex", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("firstIAPBonusShown")) firstIAPBonusShown = GHTool.GetBoolFromDict("firstIAPBonusShown", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("totalIAPBought")) totalIAPBought = GHTool.GetIntFromDict("totalIAPBought", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("backupIAPProductIdentifier")) backupIAPProductIdentifier = GHTool.GetStringFromDict("backupIAPProductIdentifier", iSavedDictionary);
		if (iSavedDictionary.ContainsKey("backupIAPBase64EncodedTransactionReceipt")) backupIAPBase64EncodedTransactionReceipt = GHTool.GetStringFromDict("backupIAPBase64EncodedTransactionReceipt", iSavedDictionary);
	}

	public Dictionary<string, object> GetSaveDictionary(){
		return new Dictionary<string, object> {
			{"coins", coins},
			{"diamonds", diamonds},
			{"revives", revives},
			{"xp", xp},
			{"deviceID", deviceID},
			{"evtaZoToken", evtaZoToken},
			{"lastSelectedStage", lastSelectedStage.ToString()},
			{"lastSelectedBossIndex", lastSelectedBossIndex},
			{"hasEditedWeapon", hasEditedWeapon},
			{"stageUnlockCount", stageUnlockCount},
			{"weaponUnlockCount", weaponUnlockCount},
			{"weaponUpgradeCount", weaponUpgradeCount},
			{"scratchCardHighChanceCount", scratchCardHighChanceCount},
			{"isHacker", isHacker},
			{"hackerType", hackerType},
			{"iapSalesEndTime", iapSalesEndTime.Ticks},
			{"iapSalesCount", iapSalesCount},
			{"iapSalesPopUpShownIndex", iapSalesPopUpShownIndex},
			{"firstIAPBonusShown", firstIAPBonusShown},
			{"totalIAPBought", totalIAPBought},
			{"backupIAPProductIdentifier", backupIAPProductIdentifier},
			{"backupIAPBase64EncodedTransactionReceipt", backupIAPBase64EncodedTransactionReceipt},
		};
	}

	//============ totals ========

	public float GetCoins(){
		return coins;
	}

	public float GetDiamonds(){
		return diamonds;
	}

	public int GetRevives(){
		return revives;
	}

	public void ChangeCoins(float iAmount){
		coins += iAmount;
	}

	public void ChangeDiamonds(float iAmount){
		diamonds += iAmount;
	}

	public void ChangeRevives(int iAmount){
		revives += iAmount;
	}

	//============ XP, level and rank ========

	public float GetXP(){
		return xp;
	}

	/// <summary>
	/// Level 1 at 0 XP, capped at the server's maxPlayerLevel.
	/// </summary>
	public int GetLevel(){
		int level = 1;
		int maxLevel = GameModel.instance.serverVars.maxPlayerLevel;
		while (level < maxLevel && xp >= GetXPForLevel(level + 1)){
			level++;
		}
		return level;
	}

	/// <summary>
	/// The total XP at which iLevel is reached: 0 for level 1, 100 for 2, 300 for 3.
	/// </summary>
	public float GetXPForLevel(int iLevel){
		return XP_PER_LEVEL * iLevel * (iLevel - 1) / 2;
	}

	public string GetRankTitle(){
		return GetRankTitle(GetLevel());
	}

	public string GetRankTitle(int iLevel){
		int rankIndex = Mathf.Clamp((iLevel - 1) / LEVELS_PER_RANK, 0, RANK_TITLES.Length - 1);
		return RANK_TITLES[rankIndex];
	}

	/// <summary>
	/// The diamonds paid when iLevel brings a new rank.
	/// </summary>
	public int GetLevelUpReward(int iLevel){
		return GameModel.instance.serverVars.rankUpDiamondReward;
	}

	/// <summary>
	/// Adds XP and tells updateXPDelegate the new total, the rank before, and whether the level and
	/// the rank went up.
	/// </summary>
	public void AddXP(float iXP){
		int oldLevel = GetLevel();
		string oldRank = GetRankTitle(oldLevel);
		xp += iXP;
		int newLevel = GetLevel();
		bool hasLeveledUp = newLevel > oldLevel;
		bool hasNewRank = GetRankTitle(newLevel) != oldRank;
		if (updateXPDelegate != null){
			updateXPDelegate(xp, oldRank, hasLeveledUp, hasNewRank);
		}
	}

	//============ multiplier ========

	public double GetMultiplier(){
		return multiplier;
	}

	/// <summary>
	/// 1.5 reads as 150.
	/// </summary>
	public int GetMultiplierAsInt(){
		return (int)Math.Round(multiplier * 100);
	}

	public void SetMultiplier(double iMultiplier){
		if (iMultiplier != multiplier){
			multiplier = iMultiplier;
			if (updateMultiplierDelegate != null){
				updateMultiplierDelegate(multiplier, GetMultiplierAsInt());
			}
		}
	}

	//============ counters ========

	public void IncrementStageUnlockCount(){
		stageUnlockCount++;
	}

	public void IncrementWeaponUnlock(WeaponID iWeaponID){
		weaponUnlockCount++;
	}

	public void IncrementWeaponUpgrade(WeaponID iWeaponID, float iCostUpgrade){
		weaponUpgradeCount++;
	}

	public void IncrementIAPBought(IAPItem iIAPItem){
		totalIAPBought++;
	}

	/// <summary>
	/// A purchase gives the high-chance scratch count highChanceScratchRechargeCount more, up to
	/// highChanceScratchMaxCount.
	/// </summary>
	public void RechargeScratchCardHighChanceCountByIAP(){
		ServerVars serverVars = GameModel.instance.serverVars;
		scratchCardHighChanceCount = Mathf.Min(scratchCardHighChanceCount + serverVars.highChanceScratchRechargeCount,
		                                       serverVars.highChanceScratchMaxCount);
	}

	public void setIsHacker(string iHackerType){
		isHacker = true;
		hackerType = iHackerType;
	}
}
