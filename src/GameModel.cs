using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene singleton that holds the game's models and loads them from the save when it wakes, so
/// it must wake before any other script reads them. Its own object carries the BossModel,
/// SkinModel, StageModel, ServerVars and FontModel components; the other models are plain objects
/// it makes. Any model marked for saving is written at the end of the frame that marked it.
/// </summary>
public class GameModel : MonoBehaviour {
	public delegate void UpdateCoinsDelegate(float iCoins);
	public static UpdateCoinsDelegate updateCoinsDelegate;
	public delegate void UpdateDiamondsDelegate(float iDiamonds);
	public static UpdateDiamondsDelegate updateDiamondsDelegate;
	public delegate void UpdateHeartsDelegate(int iHearts);
	public static UpdateHeartsDelegate updateHeartsDelegate;
	public delegate void ChangedLanguageDelegate(Language iLanguage);
	public static ChangedLanguageDelegate changedLanguageDelegate;

	public static string appVersion = "1.0";
	public static bool isTestMode = false;
	public static bool isRatedR = false;
	public static bool isAmazonAppStore = false;
	public static bool allowEveryPlay = true;

	private const string KEY_LANGUAGE = "Option.Language";
	private const string KEY_GAME_MUTED = "Option.GameMuted";
	private const string KEY_BOSS_VOICE_VOLUME = "Option.BossVoiceVolume";
	private const string KEY_BOSS_TALK_BUBBLE = "Option.BossTalkBubble";
	private const string KEY_ALLOW_NOTIFICATION = "Option.AllowNotification";

	public static Language language{get; private set;}
	public static bool gameMuted{get; private set;}
	public static float bossVoiceVolume{get; private set;}
	public static bool bossTalkBubbleIsOn{get; private set;}
	public static bool allowNotification{get; private set;}

	public static RuntimePlatform deviceType{
		get{
			return Application.platform;
		}
	}

	/// <summary>
	/// From the screen's long side over its short side: about 4:3 is iPad, about 16:9 is
	/// iPhoneWide, and anything between is iPhoneNarrow (3:2).
	/// </summary>
	public static ScreenRatio screenRatio{
		get{
			float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
			if (ratio < 1.4f){
				return ScreenRatio.iPad;
			}
			else if (ratio > 1.7f){
				return ScreenRatio.iPhoneWide;
			}
			return ScreenRatio.iPhoneNarrow;
		}
	}

	private static GameModel sharedInstance = null;

	public static GameModel instance{
		get{
			return sharedInstance;
		}
	}

	public PlayerModel playerModel{get; private set;}
	public WeaponModel weaponModel{get; private set;}
	public ObjectiveModel objectiveModel{get; private set;}
	public SaveModel saveModel{get; private set;}
	public InstantBattleModel instantBattleModel{get; private set;}
	public BossModel bossModel{get; private set;}
	public SkinModel skinModel{get; private set;}
	public StageModel stageModel{get; private set;}
	public ServerVars serverVars{get; private set;}
	public FontModel fontModel{get; private set;}

	public bool isGameLoaded{get; private set;}
	public bool isConnectedToGHServer{get; set;}

	// Server time minus this device's clock, from the last server time answer.
	private TimeSpan serverTimeOffset = TimeSpan.Zero;

	void Awake(){
		sharedInstance = this;
		LoadOptions();

		bossModel = GetComponent<BossModel>();
		skinModel = GetComponent<SkinModel>();
		stageModel = GetComponent<StageModel>();
		serverVars = GetComponent<ServerVars>();
		fontModel = GetComponent<FontModel>();

		saveModel = new SaveModel();
		LoadGame();
	}

	void Start(){
		playerModel.SyncPlayerModel(true);
		SyncServerTimeOffset();
		StartCoroutine(FinishLoadingSoon());
	}

	void Update(){
		// The weapon customization menu marks the weapon model when it opens; it is written once the menu closes.
		if (saveModel.NeedToSave() && !HUD.isWeaponCustomizationMenuOpen){
			SaveGame();
		}
	}

	/// <summary>
	/// The order matters: server vars first (the level cap and rewards), then the player (the boss
	/// model and the customization catalogue read his level and last boss), the weapons before the
	/// coin rate that counts them.
	/// </summary>
	private void LoadGame(){
		SaveFile saveFile = saveModel.LoadSaveFile();

		serverVars.LoadFromJSON(saveFile.serverVarsJSON, true);

		playerModel = new PlayerModel();
		objectiveModel = new ObjectiveModel();
		weaponModel = new WeaponModel();
		instantBattleModel = new InstantBattleModel();

		playerModel.Initialize(saveFile.playerModelJSON);
		weaponModel.Initialize(saveFile.weaponModelJSON);
		stageModel.Initialize(saveFile.stageModelJSON);
		bossModel.Initialize(saveFile.bossModelJSON);
		skinModel.Initialize(saveFile);
		objectiveModel.Initialize(saveFile.objectiveModelJSON);
		playerModel.UpdateCoinsRate();
	}

	/// <summary>
	/// One frame after the scene starts, once every script has run its Start, the player's last
	/// stage is loaded; from then on the game counts as loaded.
	/// </summary>
	private IEnumerator FinishLoadingSoon(){
		yield return null;
		PlayScene.instance.SelectStage(playerModel.playerInfo.lastSelectedStage);
		isGameLoaded = true;
	}

	public void SaveGame(){
		saveModel.SaveGame();
		playerModel.SyncPlayerModel(false);
	}

	//============ options ========

	private void LoadOptions(){
		language = (Language)PlayerPrefs.GetInt(KEY_LANGUAGE, (int)Language.English);
		gameMuted = PlayerPrefs.GetInt(KEY_GAME_MUTED, 0) != 0;
		bossVoiceVolume = PlayerPrefs.GetFloat(KEY_BOSS_VOICE_VOLUME, 0.25f);
		bossTalkBubbleIsOn = PlayerPrefs.GetInt(KEY_BOSS_TALK_BUBBLE, 1) != 0;
		allowNotification = PlayerPrefs.GetInt(KEY_ALLOW_NOTIFICATION, 1) != 0;
	}

	public void ChangeLanguage(Language iLanguage){
		language = iLanguage;
		PlayerPrefs.SetInt(KEY_LANGUAGE, (int)iLanguage);
		if (changedLanguageDelegate != null){
			changedLanguageDelegate(iLanguage);
		}
	}

	public static void SetGameMuted(bool iIsMuted){
		gameMuted = iIsMuted;
		PlayerPrefs.SetInt(KEY_GAME_MUTED, iIsMuted ? 1 : 0);
	}

	public static void SetBossVoiceVolume(float iVolume){
		bossVoiceVolume = iVolume;
		PlayerPrefs.SetFloat(KEY_BOSS_VOICE_VOLUME, iVolume);
	}

	public static void SetBossTalkBubble(bool iIsOn){
		bossTalkBubbleIsOn = iIsOn;
		PlayerPrefs.SetInt(KEY_BOSS_TALK_BUBBLE, iIsOn ? 1 : 0);
	}

	public static void SetAllowNotifications(bool iIsAllowed){
		allowNotification = iIsAllowed;
		PlayerPrefs.SetInt(KEY_ALLOW_NOTIFICATION, iIsAllowed ? 1 : 0);
	}

	//============ device and build ========

	public static bool IsIPad(){
		return screenRatio == ScreenRatio.iPad;
	}

	// No device here is low end.
	public static bool IsLowEndDevice(){
		return false;
	}

	public static bool IsRatedR(){
		return isRatedR;
	}

	/// <summary>
	/// Blood and gore show from serverVars.minLevelToShowBlood up.
	/// </summary>
	public bool CanDoBlood(){
		return playerModel.playerInfo.GetLevel() >= serverVars.minLevelToShowBlood;
	}

	//============ totals ========

	public void AddCoins(float iCoins, IncomeType iIncomeType){
		playerModel.AddCoins(iCoins, iIncomeType);
	}

	public void AddDiamonds(float iDiamonds, IncomeType iIncomeType){
		playerModel.AddDiamonds(iDiamonds, iIncomeType);
	}

	// iIconCount is how many diamond icons the caller shows for the reward; it changes no total.
	public void AddDiamonds(float iDiamonds, int iIconCount, IncomeType iIncomeType){
		playerModel.AddDiamonds(iDiamonds, iIncomeType);
	}

	// Each spend answers false, spending nothing, when the total is short.
	public bool SpendCoins(float iCoins){
		return playerModel.SpendCoins(iCoins);
	}

	public bool SpendDiamonds(float iDiamonds){
		return playerModel.SpendDiamonds(iDiamonds);
	}

	public bool SpendHearts(int iHearts){
		return playerModel.SpendHearts(iHearts);
	}

	//============ catalogues ========

	public WeaponInfo GetWeaponInfo(WeaponID iWeaponID){
		return weaponModel.GetWeaponInfo(iWeaponID);
	}

	public StageInfo GetStageInfo(StageID iStageID){
		return stageModel.GetStageInfo(iStageID);
	}

	//============ server time ========

	public DateTime GetCurrentUTCDateTime(){
		return DateTime.UtcNow + serverTimeOffset;
	}

	/// <summary>
	/// Asks the server for its time; the answer's "server_time" (seconds since 1970 UTC) sets the
	/// offset that GetCurrentUTCDateTime adds. Without an answer the device's clock is used.
	/// </summary>
	public void SyncServerTimeOffset(){
		WebModel.instance.GetServerTime(GetServerTimeSuccessfulHandler, GetServerTimeFailedHandler);
	}

	private void GetServerTimeSuccessfulHandler(Dictionary<string, object> iResult, object iSenderID){
		if (iResult.ContainsKey("server_time")){
			DateTime serverTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Convert.ToDouble(iResult["server_time"]));
			serverTimeOffset = serverTime - DateTime.UtcNow;
		}
	}

	private void GetServerTimeFailedHandler(string iErrorCode, string iErrorMessage, Dictionary<string, object> iResult, object iSenderID){
		Debug.LogWarning("GH: GetServerTime failed(" + iErrorCode + ")" + iErrorMessage);
	}
}
