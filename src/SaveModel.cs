/*
 * Persists the game models to PlayerPrefs as JSON strings, one key per model. Callers mark models
 * with the SetNeedToSave methods, and NeedToSave tells whether any mark is set. SaveGame writes
 * only the marked models, taken from GameModel.instance, clears their marks, and then flushes once
 * with PlayerPrefs.Save. LoadSaveFile reads all six keys regardless of the marks.
 */
using UnityEngine;

/// <summary>
/// Keeps the save in PlayerPrefs, one key per model holding that model's JSON string. A change
/// only marks its model; SaveGame writes the marked ones.
/// </summary>
public class SaveModel {
	private const string KEY_PLAYER_MODEL = "Save.PlayerModel";
	private const string KEY_WEAPON_MODEL = "Save.WeaponModel";
	private const string KEY_STAGE_MODEL = "Save.StageModel";
	private const string KEY_BOSS_MODEL = "Save.BossModel";
	private const string KEY_OBJECTIVE_MODEL = "Save.ObjectiveModel";
	private const string KEY_SERVER_VARS = "Save.ServerVars";

	private bool needToSavePlayerModel;
	private bool needToSaveWeaponModel;
	private bool needToSaveStageModel;
	private bool needToSaveBossModel;
	private bool needToSaveObjectiveModel;
	private bool needToSaveServerVars;

	public SaveFile LoadSaveFile(){
		SaveFile saveFile = new SaveFile();
		// A missing key yields the given default, null, so on a first launch every SaveFile field
		// is null and the caller must handle that.
		saveFile.playerModelJSON = PlayerPrefs.GetString(KEY_PLAYER_MODEL, null);
		saveFile.weaponModelJSON = PlayerPrefs.GetString(KEY_WEAPON_MODEL, null);
		saveFile.stageModelJSON = PlayerPrefs.GetString(KEY_STAGE_MODEL, null);
		saveFile.bossModelJSON = PlayerPrefs.GetString(KEY_BOSS_MODEL, null);
		saveFile.objectiveModelJSON = PlayerPrefs.GetString(KEY_OBJECTIVE_MODEL, null);
		saveFile.serverVarsJSON = PlayerPrefs.GetString(KEY_SERVER_VARS, null);
		return saveFile;
	}

	public void SetNeedToSavePlayerModel(){
		needToSavePlayerModel = true;
	}

	public void SetNeedToSaveWeaponModel(){
		needToSaveWeaponModel = true;
	}

	public void SetNeedToSaveStageModel(){
		needToSaveStageModel = true;
	}

	public void SetNeedToSaveBossModel(){
		needToSaveBossModel = true;
	}

	public void SetNeedToSaveObjectiveModel(){
		needToSaveObjectiveModel = true;
	}

	public void SetNeedToSaveServerVars(){
		needToSaveServerVars = true;
	}

	public bool NeedToSave(){
		return needToSavePlayerModel || needToSaveWeaponModel || needToSaveStageModel
			|| needToSaveBossModel || needToSaveObjectiveModel || needToSaveServerVars;
	}

	/// <summary>
	/// Writes each marked model and clears its mark.
	/// </summary>
	public void SaveGame(){
		// The boss block runs first because it copies the selected boss index into the player info
		// and marks the player model, which the player block then writes in the same call. For
		// example, if only the boss is marked, both the boss key and the player key are written.
		GameModel gameModel = GameModel.instance;
		// The boss model keeps the profiles; which one is selected is kept in the player's info.
		if (needToSaveBossModel){
			needToSaveBossModel = false;
			PlayerPrefs.SetString(KEY_BOSS_MODEL, gameModel.bossModel.GetJSONString());
			// This reads currentSelectedBoss.bossIndex, so a boss must be selected whenever the
			// boss model is marked.
			gameModel.playerModel.playerInfo.lastSelectedBossIndex = gameModel.bossModel.currentSelectedBoss.bossIndex;
			needToSavePlayerModel = true;
		}
		if (needToSavePlayerModel){
			needToSavePlayerModel = false;
			PlayerPrefs.SetString(KEY_PLAYER_MODEL, gameModel.playerModel.GetJSONString());
		}
		if (needToSaveWeaponModel){
			needToSaveWeaponModel = false;
			PlayerPrefs.SetString(KEY_WEAPON_MODEL, gameModel.weaponModel.GetJSONString());
		}
		if (needToSaveStageModel){
			needToSaveStageModel = false;
			PlayerPrefs.SetString(KEY_STAGE_MODEL, gameModel.stageModel.GetJSONString());
		}
		if (needToSaveObjectiveModel){
			needToSaveObjectiveModel = false;
			PlayerPrefs.SetString(KEY_OBJECTIVE_MODEL, gameModel.objectiveModel.GetJSONString());
		}
		if (needToSaveServerVars){
			needToSaveServerVars = false;
			PlayerPrefs.SetString(KEY_SERVER_VARS, gameModel.serverVars.GetJSONString());
		}
		// This runs even when no mark was set.
		PlayerPrefs.Save();
	}
}
