using UnityEngine;

/// <summary>
/// One objective: reach targetCount of its category (or of its own trigger) to complete it, then
/// collect it for its reward. InProgress counts, Complete waits to be collected, Hidden is
/// collected and no longer shown.
/// </summary>
public class ObjectiveInfo {
	public delegate void CompleteObjectiveDelegate(ObjectiveID iObjectiveID);
	public static CompleteObjectiveDelegate completeObjectiveDelegate;

	public ObjectiveID objectiveID{get; private set;}
	public ObjectiveCategory objectiveCategory{get; private set;}
	public int targetCount{get; private set;}
	public int currentCount{get; private set;}
	public RewardType rewardType{get; private set;}
	public int rewardAmount{get; private set;}
	public ObjectiveState objectiveState{get; private set;}

	private string[] description;

	public ObjectiveInfo(ObjectiveID iObjectiveID, ObjectiveCategory iObjectiveCategory, int iTargetCount, RewardType iRewardType, int iRewardAmount,
	                     string[] iDescription, int iCurrentCount, ObjectiveState iObjectiveState){
		objectiveID = iObjectiveID;
		objectiveCategory = iObjectiveCategory;
		targetCount = iTargetCount;
		rewardType = iRewardType;
		rewardAmount = iRewardAmount;
		description = iDescription;
		currentCount = iCurrentCount;
		objectiveState = iObjectiveState;
	}

	public string GetDescription(){
		return description[(int)GameModel.language];
	}

	/// <summary>
	/// Counts only while in progress; reaching the target completes it and tells
	/// completeObjectiveDelegate.
	/// </summary>
	public void AddProgress(int iAmount){
		SetProgress(currentCount + iAmount);
	}

	/// <summary>
	/// For objectives that follow a value (level, multiplier) rather than count events; the count
	/// never goes down.
	/// </summary>
	public void SetProgress(int iCount){
		if (objectiveState != ObjectiveState.InProgress || iCount <= currentCount){
			return;
		}
		currentCount = Mathf.Min(iCount, targetCount);
		if (currentCount >= targetCount){
			objectiveState = ObjectiveState.Complete;
			if (completeObjectiveDelegate != null){
				completeObjectiveDelegate(objectiveID);
			}
		}
	}

	public void SetCollected(){
		objectiveState = ObjectiveState.Hidden;
	}

	public void ResetObjective(){
		currentCount = 0;
		objectiveState = ObjectiveState.InProgress;
	}
}
