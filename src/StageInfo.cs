/*
 * Tracks one stage through a state machine: MakeStageAvailable moves it from Unavailable to
 * Locked, and BuyStage spends coins to move it to Constructing and stamps the start time. Either
 * UnlockStageWithSpeedUp, which spends diamonds, or UnlockAfterConstruction, once the timer has
 * run out, reaches Unlocked through UnlockStage. Each step checks the current state first and
 * otherwise changes nothing. GetArrivingTimeLeft, driven by constructionStartTime and
 * constructionDuration, feeds both the speed-up price and the done check.
 */
using UnityEngine;
using System;

public class StageInfo {

	
	public StageInfo(StageID iStageID, StageState iStageState, float iCostCoins, float iCostSpeedUp, DateTime iConstructionStartTime, 
	                 TimeSpan iConstructionDuration, string[] iTitle){
		stageID = iStageID;
		stageState = iStageState;
		costCoins = iCostCoins;
		constructionStartTime = iConstructionStartTime;
		constructionDuration = iConstructionDuration;
		// GetStageName indexes title by GameModel.language, so title needs an entry at every
		// language index in use.
		title = iTitle;
		
		description = new string[GHConst.LANGUAGE_COUNT];
	}
	
	public delegate void StageStateChangedDelegate(StageID iStageID, StageState iStageState);
	/// <summary>
	/// Fired only for the Constructing and Unlocked transitions; MakeStageAvailable's move to
	/// Locked does not fire it.
	/// </summary>
	public StageStateChangedDelegate stageStateChangedDelegate;
	
	//============ properties ========
	
	public StageID stageID {get; private set;}
	public StageState stageState {get; private set;}
	public float costCoins {get; private set;}
	
	public DateTime constructionStartTime {get; private set;}
	public TimeSpan constructionDuration {get; private set;}
	
	public string[] title {get; private set;}
	public string[] description {get; private set;}
	
	public void MakeStageAvailable(){
		if (stageState == StageState.Unavailable){
			stageState = StageState.Locked;
		}
		else {
			Debug.LogWarning("Stage:"+stageID+" is not unavailable");
		}
	}
	
	//========== Action ======
	
	//return true if purchased successfully
	public bool BuyStage(){ 
		
		bool haveBought = false;
		
		if (stageState == StageState.Locked){
		
			// State changes only if the coin check passes; otherwise the stage stays Locked and
			// false is returned.
			if (IAPModel.instance.CheckIfHaveEnoughToSpend(false, this.costCoins, IAPConvertType.StageCoinBuy,this.stageID.ToString())){
				GameModel.instance.saveModel.SetNeedToSaveStageModel();
				GameModel.instance.playerModel.SpendCoins(costCoins);
				stageState = StageState.Constructing;
				
				// The construction timer is measured from this moment.
				constructionStartTime = GameModel.instance.GetCurrentUTCDateTime();
				
				haveBought = true;
				
				if (stageStateChangedDelegate != null){
					stageStateChangedDelegate(stageID, StageState.Constructing);
				}
			}
		}
		return haveBought;
	}
	
	public float GetCostToSpeedUp(){
		
		// The cast truncates, so 40 minutes 50 seconds left is priced as 40 minutes.
		int timeLeftInMinute = (int)GetArrivingTimeLeft().TotalMinutes;
		
		return IAPModel.instance.GetSpeedUpDiamondCost(timeLeftInMinute);
	}
	
	//return true if purchased successfully
	public bool UnlockStageWithSpeedUp(){
		
		bool haveBought = false;
		
		if (stageState == StageState.Constructing){
			if (IAPModel.instance.CheckIfHaveEnoughToSpend(true, this.GetCostToSpeedUp(), IAPConvertType.StageSpeedUp, stageID.ToString())){
				GameModel.instance.playerModel.SpendDiamonds(this.GetCostToSpeedUp());
				
				haveBought = true;
				
				UnlockStage();
			}
		}
		return haveBought;
	}
	
	public void UnlockAfterConstruction(){
		if (stageState == StageState.Constructing && this.IsDoneArriving()){
			UnlockStage();
		}
		else{
			if (GameModel.isTestMode){
				Debug.LogWarning("Stage:"+stageID+" cannot be purchased with diamonds");
			}
		}
	}
	
	/// <summary>
	/// Both unlock paths end here: save data is flagged, the state is set, listeners are told, and
	/// the player's unlock count goes up.
	/// </summary>
	private void UnlockStage(){
		GameModel.instance.saveModel.SetNeedToSaveStageModel();
		stageState = StageState.Unlocked;
		if (stageStateChangedDelegate != null){
			stageStateChangedDelegate(stageID, StageState.Unlocked);
		}
		GameModel.instance.playerModel.playerInfo.IncrementStageUnlockCount();	
	}

	public string GetStageName(){
		return title[(int)GameModel.language];
	}
	
	public TimeSpan GetArrivingTimeLeft(){
		
		DateTime currentTime = GameModel.instance.GetCurrentUTCDateTime();
		
		// The result is clamped to [0, constructionDuration]. For a 60-minute duration started 20
		// minutes ago this gives 40. Started 90 minutes ago it gives -30, clamped to 0. A current
		// time earlier than the start is capped at 60.
		TimeSpan timeLeft = constructionDuration - (currentTime - constructionStartTime);
		
		if (timeLeft < TimeSpan.FromSeconds(0)){
			timeLeft = TimeSpan.FromSeconds(0);
		}
		else if (timeLeft > constructionDuration){
			timeLeft = constructionDuration;
		}
		return timeLeft;
	}
	
	public bool IsDoneArriving(){
		
		bool isDone = false;
		
		// Because time left is clamped at zero, this is true exactly when the timer has run out.
		if (GetArrivingTimeLeft().TotalSeconds <= 0){
			isDone = true;
		}
		return isDone;
	}
}
