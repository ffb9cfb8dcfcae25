/*
 * Runs the heads-up display. It sizes the HUD camera for the device, connects the HUD buttons to
 * handlers, and moves menus, buttons and currency texts in and out as the main menu and the weapon
 * and boss customization menus open and close. Awake resolves the camera and menu components and
 * picks a layout; the iPad layout also rewrites the customization menu positions. Start points the
 * buttons at the HUD camera, closes the three menus, and subscribes to the game model's coin,
 * diamond, heart, XP and objective delegates. Open/closed state lives in static flags, and other
 * scripts learn of main menu changes through mainMenuStateChangedDelegate.
 */
using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour {
	public PanelModel panelModel;
	
	public Camera hudCamera;
	
	public GameObject mainMenuGO;
	public GameObject weaponCustomizationMenuGO;
	
	public GameObject bossCustomizationMenuGO;
	
	public GameObject statsBarGO;
	
	public GameObject playerRankGO;
	
	public GameObject multiplierBar;
	
	public Narrator narrator;
	
	public tk2dButton openMenuButton;
	public tk2dButton closeMenuButton;
	public tk2dButton openBossCustomizationMenuButton;
	public tk2dButton openWeaponCustomizationMenuButton;
	public tk2dButton heartMenuButton;
	public tk2dButton optionButton;
	public tk2dButton objectiveButton;
	public tk2dBaseSprite objectiveCompleteIcon;
	public tk2dButton instantCrownBossButton;
	
	public tk2dButton freeCoinButton;
	public SpriteText freeCoinText;
	public SpriteText freeCoinAmountText;
	
	public SpriteText coinText;
	public SpriteText diamondText;
	public SpriteText heartText;
	
	public GameObject blackBoxTopGO, blackBoxBottomGO;
	
	/// <summary>
	/// Filled from the menu GameObjects in Awake, so they are null before Awake runs.
	/// </summary>
	public MainMenuScript mainMenu{
		get; 
		private set;
	}
	public WeaponCustomizationMenuScript weaponCustomizationMenu{
		get;
		private set;
	}
	public BossCustomizationMenuScript bossCustomizationMenu {
		get;
		private set;
	}
	
	/// <summary>
	/// These flags are static and readable without a HUD reference. Awake resets all four to false,
	/// and each open and close method sets its own flag before it moves anything.
	/// </summary>
	public static bool isMainMenuOpen{
		get; 
		private set;
	}
	public static bool isWeaponCustomizationMenuOpen{
		get;
		private set;
	}
	public static bool isBossCustomizationMenuOpen {
		get;
		private set;
	}
	public static bool isShowingWorkshop{
		get;
		private set;
	}
	
	/// <summary>
	/// The IN positions are where a customization menu sits when open and the OUT positions where
	/// it is parked when closed. They are fields rather than constants because MakeIPadLayout
	/// replaces all four with lower y values.
	/// </summary>
	private Vector3 WEAPON_CUSTOMIZATION_MENU_IN_POS  = new Vector3(-2.46f, -0.185f, 4f);
	private Vector3 WEAPON_CUSTOMIZATION_MENU_OUT_POS = new Vector3( 1.23f, -0.185f, 4f);
	private Vector3 BOSS_CUSTOMIZATION_MENU_IN_POS  = new Vector3(-2.1f, -0.21f, 5f);
	private Vector3 BOSS_CUSTOMIZATION_MENU_OUT_POS = new Vector3( 1.23f, -0.21f, 5f);
	private Vector3 OBJECTIVE_NEW_ICON_POS = new Vector3(-0.0031f, 0, -0.001f); 
	
	public GameObject prefabWeaponMenuItem;
	public GameObject prefabBossMenuItem;
	public GameObject prefabStageMenuItem;
	public GameObject prefabBossMenuItemNew;
	public GameObject prefabBossCustomizationMenuItem;
	public GameObject prefabNewBossPanel;
	public GameObject prefabWhatsNewPanel;
	
	private static HUD sharedInstance = null;
	
	/// <summary>
	/// Used only by OpenBuyBossPanel as the local position of the new panel under the HUD.
	/// </summary>
	Vector3 OPTION_PANEL_IN_POS	  = new Vector3 (0, 0, -29);
	
//-----------------
// PUBLIC METHODS
//-----------------
	public static HUD instance{
		// Set in Awake and never cleared here, so this returns null for any caller that runs
		// before this HUD's Awake.
		get{
			return sharedInstance;
		}
	}
	
//-----------------
// MONOBEHAVIOURS
//-----------------	
	void Awake () {
		sharedInstance = this;
		mainMenu = mainMenuGO.GetComponent<MainMenuScript>();
		weaponCustomizationMenu = weaponCustomizationMenuGO.GetComponent<WeaponCustomizationMenuScript>();
		bossCustomizationMenu = bossCustomizationMenuGO.GetComponent<BossCustomizationMenuScript> ();

		// When no camera is assigned in the Inspector, the camera is looked up by the object name
		// "0HUDCamera".
		if(hudCamera == null){
			GameObject cameraGO = GameObject.Find("0HUDCamera");
			if(cameraGO == null){
				Debug.LogError("No HUD Camera!");
			}else{
				hudCamera = cameraGO.GetComponent<Camera>();
			}
		}
					
		if (GameModel.IsIPad ()) {
			// On tablets the size is fixed, and MakeIPadLayout must run before the end of Awake, because
			// it replaces the menu IN/OUT positions that are applied there.
			hudCamera.orthographicSize = 1.3333334f;
			MakeIPadLayout ();
		}
		else if(hudCamera.aspect < 1.5f){
			hudCamera.orthographicSize *= 1.5f / hudCamera.aspect;
			GHTool.MoveIn (blackBoxTopGO);
			GHTool.MoveIn (blackBoxBottomGO);
		}
		else{
			hudCamera.orthographicSize = 1f;
		}
		

		
		// Reset here because static values outlive this object and would otherwise carry over from
		// an earlier HUD.
		isMainMenuOpen = false;
		isWeaponCustomizationMenuOpen = false;
		isBossCustomizationMenuOpen = false;
		isShowingWorkshop = false;
		
		// openBossCustomizationMenuButton gets no handler here; Start only gives it the HUD
		// camera.
		openMenuButton.ButtonPressedEvent += OpenMainMenuButtonHandler;			
		closeMenuButton.ButtonPressedEvent += CloseMainMenuButtonHandler;
		openWeaponCustomizationMenuButton.ButtonPressedEvent += OpenWeaponCustomizationMenuButtonHandler;
		optionButton.ButtonPressedEvent += OptionButtonHandler;
		objectiveButton.ButtonPressedEvent += ObjectiveButtonHandler;
		heartMenuButton.ButtonPressedEvent += HeartMenuButtonHandler;
		instantCrownBossButton.ButtonPressedEvent += InstantCrownBossButtonHandler;
		freeCoinButton.ButtonPressedEvent += FreeCoinButtonHandler;
		HideInstantCrownBossButton();		
		HideFreeCoinButton();
		// Both customization menus start parked at their OUT positions, which on iPad are the
		// values MakeIPadLayout has just written.
		weaponCustomizationMenuGO.transform.localPosition 	 = WEAPON_CUSTOMIZATION_MENU_OUT_POS;
		bossCustomizationMenuGO.transform.localPosition 	 = BOSS_CUSTOMIZATION_MENU_OUT_POS;
		
		// The coin and diamond texts start at GHTool's baked positions; HideCoinText and
		// ShowDiamondText measure their offsets from the coin text's baked position.
		coinText.transform.position = GHTool.GetBakedPosition(coinText.gameObject, true);
		diamondText.transform.position = GHTool.GetBakedPosition(diamondText.gameObject, false);
	}
	
	void Start () {	
		// Done in Start, after Awake has resolved hudCamera, so each tk2dButton uses the HUD
		// camera for its presses.
		openMenuButton.viewCamera = hudCamera;
		closeMenuButton.viewCamera = hudCamera;
		openBossCustomizationMenuButton.viewCamera = hudCamera;
		openWeaponCustomizationMenuButton.viewCamera = hudCamera;
		optionButton.viewCamera = hudCamera;
		objectiveButton.viewCamera = hudCamera;
		heartMenuButton.viewCamera = hudCamera;
		instantCrownBossButton.viewCamera = hudCamera;
		freeCoinButton.viewCamera = hudCamera;
		
		// CloseBossCustomizationMenu does nothing here because its flag is false.
		// CloseWeaponCustomizationMenu has no such guard and still shows the option, objective,
		// heart and multiplier elements.
		CloseWeaponCustomizationMenu();
		CloseBossCustomizationMenu();
	
		CloseMainMenu();
		mainMenu.SelectHUDTab(HUDTab.Weapon);
		
		// The handlers are called once directly after subscribing so the texts show the current
		// values straight away. The diamond call also starts the brief diamond display.
		GameModel.updateCoinsDelegate += UpdateCoinsHandler;
		GameModel.updateDiamondsDelegate += UpdateDiamondsHandler;
		GameModel.updateHeartsDelegate += UpdateHeartsHandler;
		PlayerInfo startInfo = GameModel.instance.playerModel.playerInfo;
		UpdateCoinsHandler(startInfo.GetCoins());
		UpdateDiamondsHandler(startInfo.GetDiamonds());
		UpdateHeartsHandler(startInfo.GetRevives());
		PlayerInfo.updateXPDelegate += UpdateXPHandler;
		ObjectiveInfo.completeObjectiveDelegate += ShowCompleteIcon;
		
		HideEveryplayButton();
		HideReplayButton();
		
		// ShowObjectiveButton already checks this level, but the else branch is needed so
		// lower-level players get the button hidden.
		if(GameModel.instance.playerModel.playerInfo.GetLevel() >= GHConst.LEVEL_TO_UNLOCK_OBJECTIVES){
			ShowObjectiveButton();
		}else{
			HideObjectiveButton();
		}
		
		HideCompleteIcon();
	}

//-----------------
// ACTIONS
//-----------------	
	public delegate void MainMenuStateChangedDelegate(bool iIsMenuOpen);
	/// <summary>
	/// Static, so any script can listen. It is invoked with the new value of isMainMenuOpen after
	/// every open and close, and the null check skips it when nobody has subscribed.
	/// </summary>
	public static MainMenuStateChangedDelegate mainMenuStateChangedDelegate;
	
	public void ShowMainMenuButton(){
		GHTool.MoveIn(openMenuButton.gameObject);
	}
	
	public void HideMainMenuButton(){
		GHTool.MoveOut(openMenuButton.gameObject);
	}
	
	private void OpenMainMenuButtonHandler(tk2dButton iButton){
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		OpenMainMenu();
	}
	
	private void OpenMainMenu(){
		// The flag is set before ShowDiamondText runs, because that method only uses the plain
		// MoveIn path while the menu is open.
		isMainMenuOpen = true;
		mainMenu.OpenMainMenu();
		GHTool.MoveIn(closeMenuButton.gameObject);
		GHTool.MoveOut(openMenuButton.gameObject);
		ShowEveryplayButton();
		ShowCoinText();
		ShowDiamondText();
		ShowOptionButton();
		ShowHeartButton();
		ShowMultiplierBar();
		
		if(mainMenuStateChangedDelegate != null){
			mainMenuStateChangedDelegate(isMainMenuOpen);
		}
	}
	
	/// <summary>
	/// Opens only when the menu is closed, so calling this while it is open just switches tabs
	/// without repeating the open steps or the delegate call.
	/// </summary>
	public void OpenMainMenuToTab(HUDTab iHudTab){
		if(!isMainMenuOpen){
			OpenMainMenu();
		}
		mainMenu.SelectHUDTab(iHudTab);
	}
	
	private void CloseMainMenuButtonHandler(tk2dButton iButton){
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		CloseMainMenu();
	}
	
	public void CloseMainMenu(){
		isMainMenuOpen = false;
	    mainMenu.CloseMainMenu();
		GHTool.MoveIn(openMenuButton.gameObject);
		GHTool.MoveOut(closeMenuButton.gameObject);
		// Closing the main menu also closes both customization menus, so no customization menu can
		// stay open behind a closed main menu.
		CloseBossCustomizationMenu();
		CloseWeaponCustomizationMenu();
		
		ShowMainMenuButton();
		HideCoinText();
		HideDiamondText();
		HideOptionButton();
		HideMultiplierBar();
		HideEveryplayButton();
		
		narrator.UnHighlightNewBossIcon();
		narrator.UnHighlightWeaponCustomizationIcon();
		narrator.UnHighlightScratchCardIcon();
		
		mainMenu.levelUpButton.GetComponent<StarTrailScript>().StopTrail();
		
		// The heart button stays visible only while a current boss exists and is dead; otherwise
		// it is hidden.
		if(PlayScene.instance.GetCurrentBoss() != null && PlayScene.instance.GetCurrentBoss().IsBossDead()){
			ShowHeartButton();
		}else{
			HideHeartButton();
		}
		if(mainMenu.isInUpgradeMode){
			mainMenu.ExitUpgradeMode();
		}
		
		if(mainMenuStateChangedDelegate != null){
			mainMenuStateChangedDelegate(isMainMenuOpen);
		}
	}
	
	/// <summary>
	/// Acts as a toggle for customizable weapons. Weapons that are not customizable get the fail
	/// sound and a laugh from the boss with a localized message instead.
	/// </summary>
	private void OpenWeaponCustomizationMenuButtonHandler(tk2dButton iButton){
		WeaponInfo weapon = GameModel.instance.GetWeaponInfo (PlayScene.instance.GetCurrentWeaponID ());
		
		if(weapon.isCustomizable)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			
			if(isWeaponCustomizationMenuOpen){
				CloseWeaponCustomizationMenu();
			}else{
				OpenWeaponCustomizationMenu();
			}
		}else{
			// Show message about is locked
			SoundManager.instance.PlaySound(SoundEnum.soundFail);
			PlayScene.instance.GetBoss().SetBossExpressionWithText(BossExpression.Laugh,Localization.GetLocalizedString(150),0.4f);
		}
	}
	
	public void OpenWeaponCustomizationMenu(){
		isWeaponCustomizationMenuOpen = true;
		GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
		// The open button is deactivated while the menu is in, and CloseWeaponCustomizationMenu
		// reactivates it once the slide-out ends.
		GHTool.MoveTo(weaponCustomizationMenuGO, WEAPON_CUSTOMIZATION_MENU_IN_POS, 0.2f);
		weaponCustomizationMenu.SwitchWeaponIconTo(PlayScene.instance.GetCurrentWeaponID());
		GameModel.instance.playerModel.playerInfo.hasEditedWeapon = true;
		narrator.UnHighlightWeaponCustomizationIcon();
		openWeaponCustomizationMenuButton.gameObject.SetActive(false);
		HideOptionButton();
		HideObjectiveButton();
		HideHeartButton();
		HideMultiplierBar();
		HideEveryplayButton();
	}
	
	private void CloseWeaponCustomizationMenuButtonHandler(tk2dButton iButton){
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		CloseWeaponCustomizationMenu();
	}
	
	public void CloseWeaponCustomizationMenu(){
		isWeaponCustomizationMenuOpen = false;
		
		float moveTime = 0.2f;
		// Invoke uses the method name as a string, so renaming SetEditWeaponButtonActive silently
		// stops the button coming back. The delay equals the 0.2 s slide time, so the button
		// returns only when the menu has left.
		Invoke("SetEditWeaponButtonActive", moveTime);
		GHTool.MoveTo(weaponCustomizationMenuGO, WEAPON_CUSTOMIZATION_MENU_OUT_POS, moveTime);
		ShowOptionButton();
		ShowObjectiveButton();
		ShowEveryplayButton();
		ShowHeartButton();
		ShowMultiplierBar();
	}
	
	private void SetEditWeaponButtonActive(){
		openWeaponCustomizationMenuButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Has no open-state guard, so calling it again re-marks the save, replays the slide and
	/// re-inits the menu.
	/// </summary>
	public void OpenBossCustomizationMenu(){
		GameModel.instance.saveModel.SetNeedToSaveBossModel();
		isBossCustomizationMenuOpen = true;

		GHTool.MoveTo (bossCustomizationMenuGO, BOSS_CUSTOMIZATION_MENU_IN_POS, 0.2f);				

		HideOptionButton();
		HideObjectiveButton();
		HideEveryplayButton();
		HideHeartButton();
		HideMultiplierBar();
		
		//Move Current Boss off screen
		Vector3 posOffScreen = new Vector3 (-3, -3, 0);
		// The current boss is moved to (-3, -3, 0) and made kinematic, presumably so it stays put
		// while the menu is open. CloseBossCustomizationMenu turns kinematic off again.
		if(PlayScene.instance.GetCurrentBoss() != null){
			PlayScene.instance.GetCurrentBoss ().MoveBossTo (posOffScreen);
			PlayScene.instance.GetCurrentBoss ().MakeBossKinematic (true);
		}
		
		BossCustomizationProfile oProfile = GameModel.instance.bossModel.GetCurrentBossCustomizationProfile();
		// If the model has no current profile, only an error is logged and the menu slides in
		// without InitWhenOpen.
		if (oProfile != null)
			bossCustomizationMenu.InitWhenOpen (oProfile);
		else
			Debug.LogError ("CANT GetCurrentBossCustomizationProfile() FROM BossModel");
	}

	private void CloseBossCustomizationMenuButtonHandler(tk2dButton iButton){
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		CloseBossCustomizationMenu();
	}

	public void CloseBossCustomizationMenu(){
		// Does nothing unless the menu is open, which lets CloseMainMenu and Start call it
		// unconditionally.
		if(isBossCustomizationMenuOpen){			
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			isBossCustomizationMenuOpen = false;
			if(PlayScene.instance.GetCurrentBoss() != null)
				PlayScene.instance.GetCurrentBoss ().MakeBossKinematic (false);
		
			// For a dead boss, the health is restored to max HP before SwitchBoss and the state is
			// set back to dead afterwards, with setInitExpression cleared first. A live boss just
			// goes through SwitchBoss.
			if(PlayScene.instance.GetCurrentBoss() != null && PlayScene.instance.GetCurrentBoss().IsBossDead()){
				// New boss is selected
				PlayScene.instance.setInitExpression = false;
				PlayScene.instance.GetCurrentBoss ().SetBossHealthTo(PlayScene.instance.GetBossMaxHP());
				PlayScene.instance.SwitchBoss();
				PlayScene.instance.SetBossStateToDead();
			}else{
				PlayScene.instance.SwitchBoss();
			}
		
			// The boss list and the edit button are refreshed from currentSelectedBoss, and the
			// Boss tab is selected.
			mainMenu.UpdateScrollListBoss(GameModel.instance.bossModel.currentSelectedBoss);
			mainMenu.SelectHUDTab(HUDTab.Boss);

			GHTool.MoveTo (bossCustomizationMenuGO, BOSS_CUSTOMIZATION_MENU_OUT_POS, 0.2f);
			
			ShowOptionButton();	
			ShowObjectiveButton();
			ShowEveryplayButton();
			ShowHeartButton();
			ShowMultiplierBar();
			mainMenu.RefreshBossEditButton ( GameModel.instance.bossModel.currentSelectedBoss.bossIndex);
		}
	}

	/// <summary>
	/// Adds the coin text's offset from the HUD to the play camera's x and y. Example: offset (1.2,
	/// 0.9) and camera at (5, 2) give (6.2, 2.9). z is dropped.
	/// </summary>
	public Vector2 GetMenuCoinPositionInPlayScene(){
		Camera playSceneCamera = PlayScene.instance.mainCamera;
		Vector2 coinPosition = new Vector2(instance.GetCoinPosition().x + playSceneCamera.transform.position.x,
											  instance.GetCoinPosition().y + playSceneCamera.transform.position.y);
		return coinPosition;
	}

	private Vector2 GetCoinPosition(){
		// The Vector3 difference converts implicitly to Vector2, keeping x and y.
		return coinText.transform.position - transform.position;
	}
	
	private void ShowCoinText(){
		GHTool.MoveIn(coinText.gameObject);
	}
	
	/// <summary>
	/// On iPad the coin text is never moved out. Elsewhere it is first put back at its baked
	/// position, so the 0.95 / -0.02 offset is taken from a fixed base and does not pile up on
	/// repeated hides.
	/// </summary>
	private void HideCoinText(){
		if(!GameModel.IsIPad()){
			coinText.transform.position = GHTool.GetBakedPosition(coinText.gameObject, true);
		
			Vector3 localPos = coinText.transform.localPosition;
			localPos.x += 0.95f;
			localPos.y -= 0.02f;
			GHTool.MoveTo(coinText.gameObject, localPos, 0.1f);
		}
	}
	
	/// <summary>
	/// With the main menu open the diamond text is simply brought in. With it closed on non-iPad
	/// devices, it springs to the coin text's baked x plus 0.95, the same x shift HideCoinText
	/// applies. On iPad nothing happens in that case.
	/// </summary>
	private void ShowDiamondText(){
		if(isMainMenuOpen){
			GHTool.MoveIn(diamondText.gameObject);
		}else{
			if(!GameModel.IsIPad()){
				Vector3 coinLocalPos = GHTool.GetBakedPosition(coinText.gameObject, true);
				Vector3 diamondLocalPos = coinLocalPos;
				diamondLocalPos.x += 0.95f;
				diamondLocalPos.y = diamondText.transform.localPosition.y;
				diamondLocalPos.z = 0;
				GHTool.MoveTo(diamondText.gameObject, diamondLocalPos, EZAnimation.EASING_TYPE.Spring, 0.3f, 0);
			}
		}
	}
	
	private void HideDiamondText(){
		GHTool.MoveOut(diamondText.gameObject);
	}
	
	private void ShowDiamondTextBriefly(){
		// Stopping by name and then restarting means each new diamond update restarts the 2 s
		// timer instead of stacking timers. StopCoroutine by string only works because
		// StartCoroutine is also called by string.
		StopCoroutine("ShowDiamondTextBrieflyAction");
		StartCoroutine("ShowDiamondTextBrieflyAction");
	}
	
	private IEnumerator ShowDiamondTextBrieflyAction(){
		ShowDiamondText();
		yield return new WaitForSeconds(2f);
		// Hides only if the main menu is still closed, so a menu opened during the wait keeps its
		// diamond text.
		if(!isMainMenuOpen){
			HideDiamondText();
		}
	}
	
	public void ShowMultiplierBar(){
		// Below the unlock level this does nothing, while HideMultiplierBar always runs.
		if(GameModel.instance.playerModel.playerInfo.GetLevel() < GHConst.LEVEL_TO_BE_SHOWN_MULTIPLIER){
			return;
		}
		else{
			GHTool.MoveIn(multiplierBar);
		}
	}
	
	public void HideMultiplierBar(){
		GHTool.MoveOut(multiplierBar);
	}
	
	public void ShowHeartButton(){
		GHTool.MoveIn(heartMenuButton.gameObject);
	}
	
	public void HideHeartButton(){
		GHTool.MoveOut(heartMenuButton.gameObject);
	}
	
	private void HeartMenuButtonHandler(tk2dButton iButton){
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		// The heart button revives the boss; PlayScene decides what a revive costs.
		PlayScene.instance.ReviveBoss();
	}
	
	private void OptionButtonHandler(tk2dButton iButton){
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		
		// The prefab is loaded from a Resources path, so the asset must keep that path under a
		// Resources folder.
		GameObject optionPanel = (panelModel.CreatePanel(Resources.Load("HUD/OptionPanel") as GameObject));
	}
	
	public void ShowOptionButton(){
		GHTool.MoveIn(optionButton.gameObject);
	}
	
	public void HideOptionButton(){
		GHTool.MoveOut(optionButton.gameObject);
	}
	
	/// <summary>
	/// Subscribed in Start to ObjectiveInfo.completeObjectiveDelegate. The objective ID is not
	/// used, and the sound plays even when no icon is assigned.
	/// </summary>
	public void ShowCompleteIcon(ObjectiveID iObjectiveID){
		SoundManager.instance.PlaySound(SoundEnum.soundGetItem);
		// Unity's implicit bool test on the component is false for both unassigned and destroyed
		// objects.
		if(objectiveCompleteIcon){
			objectiveCompleteIcon.gameObject.transform.localPosition = OBJECTIVE_NEW_ICON_POS;
		}
	}
	
	public void HideCompleteIcon(){
		if(objectiveCompleteIcon){
			objectiveCompleteIcon.gameObject.transform.localPosition = GHConst.POS_OFF_SCREEN;
		}
	}
	
	private void ObjectiveButtonHandler(tk2dButton iButton){
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		
		GameObject objectivePanel = (panelModel.CreatePanel(Resources.Load("HUD/ObjectivePanel") as GameObject));
	}
	
	public void ShowObjectiveButton(){
		if(GameModel.instance.playerModel.playerInfo.GetLevel() >= GHConst.LEVEL_TO_UNLOCK_OBJECTIVES){
			// On iPad, placement is handed to UpdateButtonPositionForIpad, which applies the same
			// level rule itself.
			if(GameModel.IsIPad()){
				UpdateButtonPositionForIpad();
			}else{
				GHTool.MoveIn(objectiveButton.gameObject);
			}
		}
	}
	
	public void HideObjectiveButton(){
		// On iPad the button is not moved out here. UpdateButtonPositionForIpad re-applies the
		// level rule, so an unlocked button stays in and a locked one stays at (3000, 3000).
		if(GameModel.IsIPad()){
			UpdateButtonPositionForIpad();
		}else{
			GHTool.MoveOut(objectiveButton.gameObject);
		}
						
	}
	
	private void EveryplayButtonHandler(tk2dButton iButton){
	}
	
	private void OpenReplay(tk2dButton iButton){
	}
	
	public void ShowReplayButton(){
	}
	
	public void HideReplayButton(){
	}
	
	public void ShowEveryplayButton(){
	}
	
	public void HideEveryplayButton(){
	}
	
	public void OpenBuyBossPanel(){
		// Unlike the option and objective panels, this panel is instantiated directly rather than
		// through panelModel.
		GameObject newBossPanel = Instantiate(prefabNewBossPanel) as GameObject;
		newBossPanel.transform.parent = this.gameObject.transform;
		newBossPanel.transform.localPosition = OPTION_PANEL_IN_POS;
	}

	public void OpenLockedCustomizationPanel(int iLevel, float iDiamondCost){
		panelModel.CreateLockedCustomizationPanel(iLevel, iDiamondCost);
	}
	
//Instant Crown Boss
	public void ShowInstantCrownBossButton(){
		GHTool.MoveIn(instantCrownBossButton.gameObject);
	}
	
	public void HideInstantCrownBossButton(){
		GHTool.MoveOut(instantCrownBossButton.gameObject);
	}
	
	private void InstantCrownBossButtonHandler(tk2dButton iButton){
		// No click sound is played. The button hides itself after the instant battle is accepted.
		GameModel.instance.instantBattleModel.InstantBattleAccepted();
		HideInstantCrownBossButton();
	}

	
//Free Coin
	private bool isShowingFreeCoinVideo = false;

	public void ShowFreeCoinButton(){
		// The reward amount comes from the server variables at the moment the button is shown;
		// concatenation with an empty string turns the number into text.
		freeCoinAmountText.Text = GameModel.instance.serverVars.checkOutVideoReward + "";
		
		isShowingFreeCoinVideo = true;
		GHTool.MoveIn(freeCoinButton.gameObject);
	}
	
	public void HideAndIgnoreFreeCoinButton(){
		// AdsModel is told about an ignored reward only if the button was shown and not hidden
		// since, so a second call, or a call after HideFreeCoinButton, reports nothing.
		if(isShowingFreeCoinVideo){
			AdsModel.instance.IgnoreInGameFreeReward();
		}
		HideFreeCoinButton();
	}
	
	public void HideFreeCoinButton(){
		isShowingFreeCoinVideo = false;
		GHTool.MoveOut(freeCoinButton.gameObject);
	}
	
	/// <summary>
	/// The handler does not hide the button itself; AdsModel.FreeCoinButtonAction is left to decide
	/// what follows.
	/// </summary>
	private void FreeCoinButtonHandler(tk2dButton iButton){
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		AdsModel.instance.FreeCoinButtonAction();
		Debug.LogError("S");
	}

	private void MakeIPadLayout () {
		// The weapon, store and boss-edit canvases and frames are stretched by 1.3 in y, while the
		// boss and stage frames use 1.26. Every bottom frame moves to y -1.287, and the scroll
		// lists get taller viewable areas to fill the extra height.
		mainMenu.canvasWeaponPanel.gameObject.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		mainMenu.frameWeaponPanelLeft.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		mainMenu.frameWeaponPanelRight.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		Vector3 oldPos = mainMenu.frameWeaponPanelBottom.transform.localPosition;
		mainMenu.frameWeaponPanelBottom.transform.localPosition = new Vector3 (oldPos.x, -1.287f, oldPos.z); 
		foreach (UIScrollList weaponList in mainMenu.weaponScrollList)
			weaponList.viewableArea = new Vector2 (weaponList.viewableArea.x, 1.87f);
		
		// The shift is added to the current value, so this method must run only once per menu
		// instance or the list drifts another 0.1 down each time.
		mainMenu.SCROLL_WEAPON_LIST_IN_POS = mainMenu.SCROLL_WEAPON_LIST_IN_POS + new Vector3 (0, -0.1f, 0);
		mainMenu.resetButton.transform.localPosition = new Vector3 (mainMenu.resetButton.transform.localPosition.x, -1.32f, mainMenu.resetButton.transform.localPosition.z);
		mainMenu.upgradeWeaponButton.transform.localPosition = new Vector3 (mainMenu.upgradeWeaponButton.transform.localPosition.x, -1.32f, mainMenu.upgradeWeaponButton.transform.localPosition.z);
		mainMenu.XPBarGO.transform.localPosition = new Vector3 (mainMenu.XPBarGO.transform.localPosition.x, -0.423f, mainMenu.XPBarGO.transform.localPosition.z);

		mainMenu.canvasBossPanel.gameObject.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		mainMenu.frameBossPanelLeft.transform.localScale = new Vector3 (1.0f, 1.26f, 1.0f);
		mainMenu.frameBossPanelRight.transform.localScale = new Vector3 (1.0f, 1.26f, 1.0f);
		oldPos = mainMenu.frameBossPanelBottom.transform.localPosition;
		mainMenu.frameBossPanelBottom.transform.localPosition = new Vector3 (oldPos.x, -1.287f, oldPos.z); 
		mainMenu.bossScrollList.viewableArea = new Vector2 (mainMenu.bossScrollList.viewableArea.x, 2.1f);
		mainMenu.bossScrollList.transform.localPosition = new Vector3 (mainMenu.bossScrollList.transform.localPosition.x, -0.2555f, mainMenu.bossScrollList.transform.localPosition.z);
	
		mainMenu.canvasStagePanel.gameObject.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		mainMenu.frameStagePanelLeft.transform.localScale = new Vector3 (1.0f, 1.26f, 1.0f);
		mainMenu.frameStagePanelRight.transform.localScale = new Vector3 (1.0f, 1.26f, 1.0f);
		oldPos = mainMenu.frameStagePanelBottom.transform.localPosition;
		mainMenu.frameStagePanelBottom.transform.localPosition = new Vector3 (oldPos.x, -1.287f, oldPos.z); 
		mainMenu.stageScrollList.viewableArea = new Vector2 (mainMenu.stageScrollList.viewableArea.x, 2.1f);
		mainMenu.stageScrollList.transform.localPosition = new Vector3 (mainMenu.stageScrollList.transform.localPosition.x, -0.2555f, mainMenu.stageScrollList.transform.localPosition.z);
	
		mainMenu.canvasStorePanel.gameObject.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		mainMenu.frameStorePanelLeft.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		mainMenu.frameStorePanelRight.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		oldPos = mainMenu.frameStorePanelBottom.transform.localPosition;
		mainMenu.frameStorePanelBottom.transform.localPosition = new Vector3 (oldPos.x, -1.287f, oldPos.z); 
		mainMenu.bankScrollList.viewableArea = new Vector2 (mainMenu.bankScrollList.viewableArea.x, 1.87f);
		mainMenu.bankScrollList.transform.localPosition = new Vector3 (mainMenu.bankScrollList.transform.localPosition.x, -0.358f, mainMenu.bankScrollList.transform.localPosition.z);

		mainMenu.canvasBossEditPanel.gameObject.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		mainMenu.frameBossEditPanelLeft.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		mainMenu.frameBossEditPanelRight.transform.localScale = new Vector3 (1.0f, 1.3f, 1.0f);
		oldPos = mainMenu.frameBossEditPanelBottom.transform.localPosition;	
		mainMenu.frameBossEditPanelBottom.transform.localPosition = new Vector3 (oldPos.x, -1.287f, oldPos.z); 
		foreach (UIScrollList customBoss in mainMenu.customizeBossScrollList) {
			customBoss.viewableArea = new Vector2 (customBoss.viewableArea.x, 1.75f);
			customBoss.transform.localPosition = new Vector3 (customBoss.transform.localPosition.x, -0.22f, customBoss.transform.localPosition.z);
		}
		
		// These replace the phone values with lower y values. Awake applies the OUT positions
		// right after this method returns.
		WEAPON_CUSTOMIZATION_MENU_IN_POS  = new Vector3(-2.46f, -0.45f, 4f);
		WEAPON_CUSTOMIZATION_MENU_OUT_POS = new Vector3( 1.23f, -0.45f, 4f);		
		BOSS_CUSTOMIZATION_MENU_IN_POS  = new Vector3(-2.10f, -0.47f, 5f);
		BOSS_CUSTOMIZATION_MENU_OUT_POS = new Vector3( 1.23f, -0.47f, 5f);
		
		// Only the stats bar's z is changed, set 5 less than the main menu's z to fix its depth
		// against the menu.
		statsBarGO.transform.localPosition = new Vector3 (statsBarGO.transform.localPosition.x, statsBarGO.transform.localPosition.y, mainMenuGO.transform.localPosition.z - 5);
	}
//EVENT HANDLERS

	private void UpdateCoinsHandler(float iCoins){
		// The float is truncated toward zero before display. Example: 12.9 coins shows "12".
		coinText.Text = ((int)iCoins).ToString();
	}

	private void UpdateDiamondsHandler(float iDiamonds){
		diamondText.Text = ((int)iDiamonds).ToString();
		// Every diamond change, including the first call from Start, shows the diamond text for
		// about two seconds.
		ShowDiamondTextBriefly();
	}
	
	private void UpdateHeartsHandler(int iRevives){
		heartText.Text = iRevives.ToString();
	}

	private void UpdateXPHandler(float iXP, string oldRank, bool iHasLeveledUp, bool iHasNewRank){
		// The level-up panel opens only when a new rank is reached at or above the level set for
		// showing it. A level-up without a new rank only updates the objective button.
		if(iHasNewRank && GameModel.instance.playerModel.playerInfo.GetLevel() >= GHConst.LEVEL_TO_SHOW_LEVEL_UP_PANEL){
			HUD.instance.panelModel.CreateLevelUpPanel();
		}
		if(iHasLeveledUp)
		{
			UpdateButtonPositionForIpad();
		}
	}
	
	/// <summary>
	/// Only acts on iPad. From the unlock level on, the objective button is brought in; below it
	/// the button is pushed to local (3000, 3000) with z unchanged. A level-up can therefore reveal
	/// it during play.
	/// </summary>
	private void UpdateButtonPositionForIpad(){
		if(GameModel.IsIPad()){
			if(GameModel.instance.playerModel.playerInfo.GetLevel() >= GHConst.LEVEL_TO_UNLOCK_OBJECTIVES){
				GHTool.MoveIn(objectiveButton.gameObject);
			}else{
				Vector3 pos = objectiveButton.transform.localPosition;
				pos.x = 3000;
				pos.y = 3000;
				objectiveButton.transform.localPosition = pos;
			}
		}
	}
}
