/*
 * Runs the options panel. Each setting toggle (mute, boss voice, boss talk bubble, push
 * notifications) reads the current value from GameModel, writes back the opposite, and shows an
 * "off" overlay sprite by switching it between COLOR_REGULAR and COLOR_HIDDEN. Other buttons open
 * external links, slide the language sub-panel in and out along z, change language, or start a
 * delete-account confirmation. Holding the evtaZo button for GHID_HOLD_TIME seconds sends a
 * customer-service request whose returned code is shown in an alert, and that long press
 * suppresses the button's normal press action. Start points the buttons at the HUD camera and
 * registers every handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionPanelScript : MonoBehaviour { 
	
	public SpriteText	panelTitle;
	
	public tk2dButton	soundOnOffButton;
	public tk2dButton   bossVoiceOnOffButton;
	public tk2dButton   bossTalkBubbleOnOffButton;
	public tk2dButton   rateButton;
	public tk2dButton   evtaZoButton;
	public tk2dButton   languageButton;
	public tk2dButton  	closeOptionButton;
	public tk2dButton   darkScreen;
	
	public tk2dButton   pushNotificationButton;
	public tk2dButton   moreGamesButton;
	public tk2dButton   deleteAccountButton;
	
	public tk2dSprite  	soundOffSprite;
	public tk2dSprite  	bossVoiceOffSprite;
	public tk2dSprite  	bossTalkBubbleOffSprite;
	public tk2dSprite 	pushNotificationOffSprite;
	
	
	public SpriteText	rateButtonText;
	public SpriteText	rateButtonText2;
	public SpriteText	pushButtonText;
	public SpriteText	pushButtonText2;
	
	public GameObject	languagePanel;
	
	public tk2dButton   closeLanguageButton;
	public tk2dButton   flagUSAButton;
	public tk2dButton	flagChinaButton;
	public tk2dButton	flagHongKongButton;
	public tk2dButton	flagFranceButton;
	public tk2dButton	flagJapanButton;
	public tk2dButton	flagKoreaButton;
	public tk2dButton   flagSpainButton;
	public tk2dButton   flagGermanyButton;
	public tk2dButton   flagSwedenButton;
	
	
	public tk2dButton   flagTurkeyButton;
	public tk2dButton   flagRussiaButton;
	public tk2dButton   flagDutchButton;
	public tk2dButton   flagItalyButton;
	public tk2dButton   flagNorwayButton;
	public tk2dButton   flagDenmarkButton;
	
	
	public SpriteText	versionText;
	
	/// <summary>
	/// Seconds the evtaZo button must be held; Update counts heldDownTimer down from this value.
	/// </summary>
	private const float 	GHID_HOLD_TIME = 2;
	private float 			heldDownTimer;
	private bool isHeldDown;
	/// <summary>
	/// Set once a long press fires so the press event that follows the release doesn't also open
	/// the website.
	/// </summary>
	private bool isShowingGHIDPanel;
	
	
	public GameObject	testButtonsPrefab;
	
	/// <summary>
	/// The language panel sits at z -1 while open and is pushed back to z 100 while closed.
	/// </summary>
	private static Vector3 LANGUAGE_PANEL_IN_POS = new Vector3(0, 0, -1);
	private static Vector3 LANGUAGE_PANEL_OUT_POS = new Vector3(0, 0, 100);

	
	
    // Use this for initialization
   	void Start () 
	{ 
	
		// set viewcamera
		Camera viewCamera = HUD.instance.hudCamera;
		// Without includeInactive, GetComponentsInChildren returns only buttons on active objects,
		// so any button inactive at Start gets no camera here.
		tk2dButton[] buttons = gameObject.GetComponentsInChildren<tk2dButton>();
		for(int i =0; i<buttons.Length; i++) {
			buttons[i].viewCamera = viewCamera;	
		}
		
		soundOnOffButton.ButtonPressedEvent += SoundOnOffHandler;
		bossVoiceOnOffButton.ButtonPressedEvent += BossVoiceOnOffHandler;
		bossTalkBubbleOnOffButton.ButtonPressedEvent += BossTalkBubbleOnOffHandler;
		rateButton.ButtonPressedEvent += RateButtonHandler;
		
		evtaZoButton.ButtonPressedEvent += EvtaZoButtonHandler;
		evtaZoButton.ButtonDownEvent += EvtaZoButtonDownHandler;
		evtaZoButton.ButtonUpEvent += EvtaZoButtonUpHandler;
		
    	languageButton.ButtonPressedEvent += LanguageButtonHandler;
		
		pushNotificationButton.ButtonPressedEvent += PushNotificationButtonHandler;
		moreGamesButton.ButtonPressedEvent += MoreGamesButtonHandler;
		deleteAccountButton.ButtonPressedEvent += DeleteAccountButtonHandler;
		
		closeOptionButton.ButtonPressedEvent += CloseOptionButtonHandler;
		closeLanguageButton.ButtonPressedEvent += CloseLanguageButtonHandler;
		darkScreen.ButtonPressedEvent += CloseOptionDarkScreenHandler;
		
		flagUSAButton.ButtonPressedEvent +=FlagButtonHandler;
		flagChinaButton.ButtonPressedEvent +=FlagButtonHandler;
		flagHongKongButton.ButtonPressedEvent +=FlagButtonHandler;
		flagFranceButton.ButtonPressedEvent +=FlagButtonHandler;
		flagJapanButton.ButtonPressedEvent +=FlagButtonHandler;
		flagKoreaButton.ButtonPressedEvent +=FlagButtonHandler;
		flagSpainButton.ButtonPressedEvent +=FlagButtonHandler;
		flagGermanyButton.ButtonPressedEvent +=FlagButtonHandler;
		flagSwedenButton.ButtonPressedEvent +=FlagButtonHandler;
		
		flagTurkeyButton.ButtonPressedEvent +=FlagButtonHandler;
		flagRussiaButton.ButtonPressedEvent +=FlagButtonHandler;
		flagDenmarkButton.ButtonPressedEvent +=FlagButtonHandler;
		flagNorwayButton.ButtonPressedEvent +=FlagButtonHandler;
		flagItalyButton.ButtonPressedEvent +=FlagButtonHandler;
		flagDutchButton.ButtonPressedEvent +=FlagButtonHandler;
		
		GameModel.changedLanguageDelegate += UpdateLanguage;
		languagePanel.transform.localPosition = new Vector3(languagePanel.transform.localPosition.x,
			languagePanel.transform.localPosition.y,
			11);
		
    	UpdateLanguage(GameModel.language);
		
		
		// The overlay sprite is shown while a feature is off and hidden while it is on.
		if(!GameModel.gameMuted){
			soundOffSprite.color = GHConst.COLOR_HIDDEN;
		}else{
			soundOffSprite.color = GHConst.COLOR_REGULAR;
		}
		
		// Boss voice counts as on at 0.25 or above; the toggle switches between 0 and 0.25.
		if(GameModel.bossVoiceVolume >= 0.25f){
			bossVoiceOffSprite.color = GHConst.COLOR_HIDDEN;
		}else{
			bossVoiceOffSprite.color = GHConst.COLOR_REGULAR;
		}
		
		if(GameModel.bossTalkBubbleIsOn){
			bossTalkBubbleOffSprite.color = GHConst.COLOR_HIDDEN;
		}else{
			bossTalkBubbleOffSprite.color = GHConst.COLOR_REGULAR;
		}
		
		if(GameModel.allowNotification){
			pushNotificationOffSprite.color = GHConst.COLOR_HIDDEN;
		}else{
			pushNotificationOffSprite.color = GHConst.COLOR_REGULAR;
		}
		
		
		
		languagePanel.transform.localPosition = LANGUAGE_PANEL_OUT_POS;
		
		if(versionText != null){
			
			if(GameModel.isRatedR){
				versionText.Text = "v" + GameModel.appVersion+"(R)";
			}else{
				versionText.Text = "v" + GameModel.appVersion;
			}
		}
		
		// Test mode adds the test button set as a child centered on the panel.
		if(GameModel.isTestMode){
			
			GameObject testingButtons = Instantiate(testButtonsPrefab) as GameObject;
			testingButtons.transform.parent = transform;
			testingButtons.transform.localPosition = Vector3.zero;
		}

    }
	
	
	/// <summary>
	/// The countdown runs only while the button is held. Once the timer reaches zero the request is
	/// sent once and holding ends; releasing sets the timer to -1 and clears the held flag, so a
	/// press shorter than 2 seconds never fires.
	/// </summary>
	void Update()
	{
		// holding down the studio icon in the options panel for 2 seconds
		if(isHeldDown){
			if(heldDownTimer > 0){
				heldDownTimer -= Time.deltaTime;
			}else{
				RequestForCustomerService();
				isHeldDown = false;
				
				isShowingGHIDPanel = true;
			}
		}
	}

	/// <summary>
	/// Keeps a second request from starting while one is in flight; both the success and the
	/// failure callback clear it.
	/// </summary>
	bool isRequestingForCustomerService = false;
	void RequestForCustomerService(){
		if(!isRequestingForCustomerService){
			isRequestingForCustomerService = true;
			WebModel.instance.LogCustomerService(LogCustomerServiceSuccessfulHandler, LogCustomerServiceFailedHandler);
			
		}
	}
	
	/// <summary>
	/// Shows the support code from the result in a centered alert titled GHID, and only when the
	/// code is longer than one character.
	/// </summary>
	void LogCustomerServiceSuccessfulHandler(Dictionary<string,object> iResult,object iSenderID)
	{
		Debug.Log("GH: RequestRewardSuccessfulHander:" + MiniJSON.Json.Serialize(iResult));
		
		string desc = GHTool.GetStringFromDict("support_code", iResult);
		if(desc.Length>1){
			PanelScript error =	HUD.instance.panelModel.CreateAlertPanel("GHID",desc);
			error.SetTitleAlignCenter(); error.SetDescriptionAlignCenter();
		}
		
		isRequestingForCustomerService = false;
	
	}
	
	/// <summary>
	/// Failure only logs and releases the request guard, so the next long press can try again.
	/// </summary>
	void LogCustomerServiceFailedHandler(string iErrorCode, string iErrorMessage, Dictionary<string,object> iResult,object iSenderID)
	{
		Debug.Log("GH: RequestRewardFailedfulHander(" +iErrorCode + ")" + iErrorMessage);	
		isRequestingForCustomerService = false;
	
	}
	
	void SoundOnOffHandler(tk2dButton iButton)
	{
		bool isMuted = GameModel.gameMuted; 
		if(!isMuted){
			GameModel.SetGameMuted(true);
			soundOffSprite.color = GHConst.COLOR_REGULAR;
		}else{
			GameModel.SetGameMuted(false);
			soundOffSprite.color = GHConst.COLOR_HIDDEN;
		}
		
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
	}
	
	
	/// <summary>
	/// Any volume below 0.25, including values between 0 and 0.25 set elsewhere, is treated as off
	/// and restored to 0.25.
	/// </summary>
	void BossVoiceOnOffHandler(tk2dButton iButton)
	{
		float bossVoiceVolume = GameModel.bossVoiceVolume; 

		if(bossVoiceVolume >= 0.25f){
			GameModel.SetBossVoiceVolume(0);
			bossVoiceOffSprite.color = GHConst.COLOR_REGULAR;
		}else{
			GameModel.SetBossVoiceVolume(0.25f);
			bossVoiceOffSprite.color = GHConst.COLOR_HIDDEN;
		}
		
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
	}
	
	void BossTalkBubbleOnOffHandler(tk2dButton iButton)
	{
		bool talkBubbleIsOn = GameModel.bossTalkBubbleIsOn; 
		if(talkBubbleIsOn){
			GameModel.SetBossTalkBubble(false);
			bossTalkBubbleOffSprite.color = GHConst.COLOR_REGULAR;
		}else{
			GameModel.SetBossTalkBubble(true);
			bossTalkBubbleOffSprite.color = GHConst.COLOR_HIDDEN;
		}
		
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
	}
	
	
	void RateButtonHandler(tk2dButton iButton)
	{
		Application.OpenURL(AdsModel.instance.GetRateGameURL());
		
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
	}
	
	/// <summary>
	/// Skipped when the preceding hold already triggered the customer-service request.
	/// </summary>
	void EvtaZoButtonHandler(tk2dButton iButton)
	{
		if(!isShowingGHIDPanel){
			AdsModel.instance.ShowEvtaZoWebsite();
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		}
	}
	
	/// <summary>
	/// Each new press clears the long-press flag and restarts the full hold countdown.
	/// </summary>
	void EvtaZoButtonDownHandler(tk2dButton iButton)
	{
		isShowingGHIDPanel = false;
		
		isHeldDown = true;
		heldDownTimer = GHID_HOLD_TIME;
	}
	
	void EvtaZoButtonUpHandler(tk2dButton iButton)
	{
		isHeldDown = false;
		heldDownTimer = -1;
	}
	
	
	void CloseOptionButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		Destroy(gameObject);	
	}
	
	void CloseOptionDarkScreenHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		Destroy(gameObject);	
	}
	
	/// <summary>
	/// Brings the language panel forward; CloseLanguageButtonHandler pushes it back.
	/// </summary>
	void LanguageButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		languagePanel.transform.localPosition = LANGUAGE_PANEL_IN_POS;
	}
	
	
	void PushNotificationButtonHandler(tk2dButton iButton)
	{
		bool allowNotif = GameModel.allowNotification; 
		if(allowNotif){
			GameModel.SetAllowNotifications(false);
			pushNotificationOffSprite.color = GHConst.COLOR_REGULAR;
		}else{
			GameModel.SetAllowNotifications(true);
			pushNotificationOffSprite.color = GHConst.COLOR_HIDDEN;
		}
		
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
	}
	
	void MoreGamesButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		AdsModel.instance.OpenMoreGamesLink();
		
	}
	
	void CloseLanguageButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		languagePanel.transform.localPosition = LANGUAGE_PANEL_OUT_POS;
	}
	
	
	
	
	/// <summary>
	/// Each flag button carries an EnumLanguage component naming its language. After ChangeLanguage
	/// the whole options panel is destroyed, not just the language sub-panel.
	/// </summary>
	void FlagButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		
		EnumLanguage script = iButton.GetComponent<EnumLanguage>();
		GameModel.instance.ChangeLanguage(script.language);
		
		
		CloseOptionButtonHandler(null);	
	}
	
	/// <summary>
	/// The first panel asks for confirmation; confirming opens a second alert with deletion
	/// instructions that include the device advertising ID. The bracketed color tags style parts of
	/// that text.
	/// </summary>
	void DeleteAccountButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		
		string desc = "Are you sure you want to delete this account permanently? You cannot undo this action.";
		
		
		
		
		string desc2 = "Please email us at " +
			"[#ce905d]accountdeletion@studio.example" +
				"[#852a2a] with the following information to delete your account.\n\n"+
				"AD ID: " +
					"[#ce905d]\n" + GHTool.GetAdvertisingID();
		
		HUD.instance.panelModel.CreateConfirmationPanel(
		(PanelScript ps)=>{ 
			HUD.instance.panelModel.CreateAlertPanel("Delete Account",desc2);
		}
		,
		null,null,
			"Delete Account",desc);
		
		
		
	}
	
	
	
    void OnDestroy()
	{
		GameModel.changedLanguageDelegate -= UpdateLanguage;
	}
	
	/// <summary>
	/// Both rate labels get the same string. pushButtonText is filled only for English and stays
	/// blank in every other language after being cleared.
	/// </summary>
	void UpdateLanguage(Language iLanguage)
	{
		panelTitle.Text = string.Empty;
		rateButtonText.Text = string.Empty;
		rateButtonText2.Text = string.Empty;
		pushButtonText.Text = string.Empty;
		pushButtonText2.Text = string.Empty;
		
		FontModel fontModel =  GameModel.instance.fontModel;
		fontModel.SetOptionPanelTitleFont(panelTitle);

		fontModel.SetOptionPanelRateTextFont(rateButtonText);
		fontModel.SetOptionPanelRateTextFont(rateButtonText2);
		
		fontModel.SetOptionPanelPushNotificationTextFont(pushButtonText2);
		
		panelTitle.Text = Localization.GetLocalizedString(111);
		rateButtonText.Text = Localization.GetLocalizedString(128);
		rateButtonText2.Text = Localization.GetLocalizedString(128);
		pushButtonText2.Text = Localization.GetLocalizedString(159);
		
		if(GameModel.language == Language.English){
			pushButtonText.Text = "PUSH";
		}
		
	}
}
