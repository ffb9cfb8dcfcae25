using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The objectives of Resources/Documents/ObjectiveInfo, worked through in table order three at a
/// time: slots A, B and C hold the active ones, and only those count. Collecting one pays its
/// reward, moves the later slots down and puts the next objective in slot C. When every one is
/// collected, a prestige starts them all over.
/// </summary>
public class ObjectiveModel {
	private static ObjectiveModel sharedInstance = null;

	public static ObjectiveModel instance{
		get{
			return sharedInstance;
		}
	}

	private Dictionary<ObjectiveID, ObjectiveInfo> allObjectiveInfo = new Dictionary<ObjectiveID, ObjectiveInfo>();
	private List<ObjectiveID> objectiveOrder = new List<ObjectiveID>();

	public ObjectiveID objectiveA{get; private set;}
	public ObjectiveID objectiveB{get; private set;}
	public ObjectiveID objectiveC{get; private set;}
	// The objective that last came into slot C; None when no objective is left to come.
	public ObjectiveID newestObjective{get; private set;}

	public int numCollectedObjective{get; private set;}
	public int prestigeModeCount{get; private set;}

	public int totalNumObjective{
		get{
			return objectiveOrder.Count;
		}
	}

	public ObjectiveModel(){
		sharedInstance = this;
	}

	/// <summary>
	/// Loads the table, lays the saved progress over it and starts listening for the events that
	/// objectives count. A null or empty string is a new player with the first three objectives
	/// active.
	/// </summary>
	public void Initialize(string iJSONString){
		Dictionary<string, object> objectiveModelJSON = null;
		if (iJSONString != null && iJSONString.Length > 0){
			objectiveModelJSON = Json.Deserialize(iJSONString) as Dictionary<string, object>;
		}

		Dictionary<string, int> savedCounts = new Dictionary<string, int>();
		Dictionary<string, int> savedStates = new Dictionary<string, int>();
		if (objectiveModelJSON != null){
			savedCounts = GHTool.ConvertToIntDictionary(objectiveModelJSON["allObjectiveCount"] as Dictionary<string, object>);
			savedStates = GHTool.ConvertToIntDictionary(objectiveModelJSON["allObjectiveState"] as Dictionary<string, object>);
			numCollectedObjective = GHTool.GetIntFromDict("numCollectedObjective", objectiveModelJSON);
			prestigeModeCount = GHTool.GetIntFromDict("prestigeModeCount", objectiveModelJSON);
		}

		LoadAllObjectiveInfo(savedCounts, savedStates);

		if (objectiveModelJSON != null){
			objectiveA = GetSavedSlot("objectiveA", objectiveModelJSON);
			objectiveB = GetSavedSlot("objectiveB", objectiveModelJSON);
			objectiveC = GetSavedSlot("objectiveC", objectiveModelJSON);
			newestObjective = objectiveC;
		}
		else {
			FillSlots();
		}

		PlayerInfo.updateXPDelegate += HandlePlayerXPChange;
		BossScript.bossDeathDelegate += HandleBossDeath;
	}

	private ObjectiveID GetSavedSlot(string iKey, Dictionary<string, object> iJSON){
		object objectiveID = GHTool.GetEnum(typeof(ObjectiveID), GHTool.GetStringFromDict(iKey, iJSON));
		if (objectiveID == null || !allObjectiveInfo.ContainsKey((ObjectiveID)objectiveID)){
			return ObjectiveID.None;
		}
		return (ObjectiveID)objectiveID;
	}

	public string GetJSONString(){
		Dictionary<string, object> allObjectiveCount = new Dictionary<string, object>();
		Dictionary<string, object> allObjectiveState = new Dictionary<string, object>();
		foreach (ObjectiveInfo info in allObjectiveInfo.Values){
			allObjectiveCount[info.objectiveID.ToString()] = info.currentCount;
			allObjectiveState[info.objectiveID.ToString()] = (int)info.objectiveState;
		}
		Dictionary<string, object> objectiveModelJSON = new Dictionary<string, object>() {
			{"allObjectiveCount", allObjectiveCount},
			{"allObjectiveState", allObjectiveState},
			{"objectiveA", objectiveA.ToString()},
			{"objectiveB", objectiveB.ToString()},
			{"objectiveC", objectiveC.ToString()},
			{"numCollectedObjective", numCollectedObjective},
			{"prestigeModeCount", prestigeModeCount},
		};
		return Json.Serialize(objectiveModelJSON);
	}

	/// <summary>
	/// Columns: ObjectiveID, ObjectiveCategory, Target, RewardType, RewardAmount, then the description in each
	/// language (English first; an empty cell takes the English text). Row 0 is the header; rows
	/// starting with "*" or an empty cell are skipped.
	/// </summary>
	private void LoadAllObjectiveInfo(Dictionary<string, int> iSavedCounts, Dictionary<string, int> iSavedStates){
		List<string[]> tableRows = GHTool.LoadTableRows("Documents/ObjectiveInfo");
		if (tableRows == null){
			return;
		}
		foreach (string[] cols in tableRows){
			object objectiveIDObject = GHTool.GetEnum(typeof(ObjectiveID), cols[0].Trim());
			if (objectiveIDObject == null){
				Debug.LogWarning(cols[0].Trim() + " is not found in ObjectiveID");
				continue;
			}
			ObjectiveID objectiveID = (ObjectiveID)objectiveIDObject;
			ObjectiveCategory category = (ObjectiveCategory)GHTool.GetEnum(typeof(ObjectiveCategory), cols[1].Trim());
			int targetCount = Convert.ToInt32(cols[2]);
			RewardType rewardType = (RewardType)GHTool.GetEnum(typeof(RewardType), cols[3].Trim());
			int rewardAmount = Convert.ToInt32(cols[4]);

			string[] description = GHTool.GetLanguageTexts(cols, 5);

			int currentCount = 0;
			if (iSavedCounts.ContainsKey(objectiveID.ToString())){
				currentCount = iSavedCounts[objectiveID.ToString()];
			}
			ObjectiveState state = ObjectiveState.InProgress;
			if (iSavedStates.ContainsKey(objectiveID.ToString())){
				state = (ObjectiveState)iSavedStates[objectiveID.ToString()];
			}

			allObjectiveInfo.Add(objectiveID, new ObjectiveInfo(objectiveID, category, targetCount, rewardType, rewardAmount,
			                                                    description, currentCount, state));
			objectiveOrder.Add(objectiveID);
		}
	}

	/// <summary>
	/// Null for None or an objective that is not in the table.
	/// </summary>
	public ObjectiveInfo GetObjectiveInfo(ObjectiveID iObjectiveID){
		ObjectiveInfo info = null;
		allObjectiveInfo.TryGetValue(iObjectiveID, out info);
		return info;
	}

	private bool IsActive(ObjectiveID iObjectiveID){
		return iObjectiveID != ObjectiveID.None
			&& (iObjectiveID == objectiveA || iObjectiveID == objectiveB || iObjectiveID == objectiveC);
	}

	private List<ObjectiveInfo> GetActiveObjectives(){
		List<ObjectiveInfo> result = new List<ObjectiveInfo>();
		foreach (ObjectiveID objectiveID in new ObjectiveID[]{objectiveA, objectiveB, objectiveC}){
			if (objectiveID != ObjectiveID.None){
				result.Add(allObjectiveInfo[objectiveID]);
			}
		}
		return result;
	}

	//============ counting ========

	public void AddToObjective(ObjectiveID iObjectiveID, int iAmount){
		if (IsActive(iObjectiveID)){
			allObjectiveInfo[iObjectiveID].AddProgress(iAmount);
			GameModel.instance.saveModel.SetNeedToSaveObjectiveModel();
		}
	}

	private void AddToCategory(ObjectiveCategory iCategory, int iAmount){
		foreach (ObjectiveInfo info in GetActiveObjectives()){
			if (info.objectiveCategory == iCategory){
				info.AddProgress(iAmount);
				GameModel.instance.saveModel.SetNeedToSaveObjectiveModel();
			}
		}
	}

	private void SetCategoryProgress(ObjectiveCategory iCategory, int iValue){
		foreach (ObjectiveInfo info in GetActiveObjectives()){
			if (info.objectiveCategory == iCategory){
				info.SetProgress(iValue);
				GameModel.instance.saveModel.SetNeedToSaveObjectiveModel();
			}
		}
	}

	public void AddToBossWakeUpObjectives(){
		AddToCategory(ObjectiveCategory.BossWakeUp, 1);
	}

	public void AddToWeaponCustomizationObjectives(){
		AddToCategory(ObjectiveCategory.WeaponCustomization, 1);
	}

	public void AddToMoneyObjectives(float iCoins){
		AddToCategory(ObjectiveCategory.Money, (int)iCoins);
	}

	public void SetMultiplierObjectives(int iPercentage){
		SetCategoryProgress(ObjectiveCategory.Multiplier, iPercentage);
	}

	private void HandlePlayerXPChange(float iXP, string iOldRank, bool iHasLeveledUp, bool iHasNewRank){
		if (iHasLeveledUp){
			SetCategoryProgress(ObjectiveCategory.Level, GameModel.instance.playerModel.playerInfo.GetLevel());
		}
	}

	private void HandleBossDeath(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown){
		AddToCategory(ObjectiveCategory.BossKill, 1);
		if (iHadCrown){
			AddToCategory(ObjectiveCategory.CrownBoss, 1);
		}
	}

	//============ collecting ========

	/// <summary>
	/// Pays a complete, active objective's reward and moves the slots down, with the next
	/// objective coming into slot C. False when it is not complete or not active.
	/// </summary>
	public bool CollectObjective(ObjectiveID iObjectiveID){
		if (!IsActive(iObjectiveID) || allObjectiveInfo[iObjectiveID].objectiveState != ObjectiveState.Complete){
			return false;
		}
		ObjectiveInfo info = allObjectiveInfo[iObjectiveID];
		info.SetCollected();
		numCollectedObjective++;
		PayReward(info);

		if (objectiveA == iObjectiveID){
			objectiveA = objectiveB;
			objectiveB = objectiveC;
		}
		else if (objectiveB == iObjectiveID){
			objectiveB = objectiveC;
		}
		objectiveC = ObjectiveID.None;
		FillSlots();

		GameModel.instance.saveModel.SetNeedToSaveObjectiveModel();
		return true;
	}

	private void PayReward(ObjectiveInfo iInfo){
		PlayerModel playerModel = GameModel.instance.playerModel;
		switch (iInfo.rewardType){
		case RewardType.Coins:
			playerModel.AddCoins(iInfo.rewardAmount, IncomeType.Objective);
			break;
		case RewardType.Diamonds:
			playerModel.AddDiamonds(iInfo.rewardAmount, IncomeType.Objective);
			break;
		case RewardType.Heart:
			playerModel.AddHearts(iInfo.rewardAmount);
			break;
		case RewardType.Xp:
			playerModel.AddXP(iInfo.rewardAmount);
			break;
		}
	}

	/// <summary>
	/// Starts every objective over and counts one more prestige.
	/// </summary>
	public void ResetObjectiveForPrestige(){
		prestigeModeCount++;
		numCollectedObjective = 0;
		foreach (ObjectiveInfo info in allObjectiveInfo.Values){
			info.ResetObjective();
		}
		objectiveA = ObjectiveID.None;
		objectiveB = ObjectiveID.None;
		objectiveC = ObjectiveID.None;
		FillSlots();
		GameModel.instance.saveModel.SetNeedToSaveObjectiveModel();
	}

	/// <summary>
	/// Fills the empty slots, A first, with the next objectives in table order that are neither
	/// collected nor already active. An objective that follows a value starts from the value now.
	/// </summary>
	private void FillSlots(){
		newestObjective = ObjectiveID.None;
		foreach (ObjectiveID objectiveID in objectiveOrder){
			if (objectiveA != ObjectiveID.None && objectiveB != ObjectiveID.None && objectiveC != ObjectiveID.None){
				break;
			}
			if (IsActive(objectiveID) || allObjectiveInfo[objectiveID].objectiveState == ObjectiveState.Hidden){
				continue;
			}
			if (objectiveA == ObjectiveID.None){
				objectiveA = objectiveID;
			}
			else if (objectiveB == ObjectiveID.None){
				objectiveB = objectiveID;
			}
			else {
				objectiveC = objectiveID;
			}
			newestObjective = objectiveID;
			StartFollowingValue(allObjectiveInfo[objectiveID]);
		}
	}

	private void StartFollowingValue(ObjectiveInfo iInfo){
		PlayerInfo playerInfo = GameModel.instance.playerModel.playerInfo;
		if (iInfo.objectiveCategory == ObjectiveCategory.Level){
			iInfo.SetProgress(playerInfo.GetLevel());
		}
		else if (iInfo.objectiveCategory == ObjectiveCategory.Multiplier){
			iInfo.SetProgress(playerInfo.GetMultiplierAsInt());
		}
	}
}
