/*
 * Runs the panel where a player edits a custom boss profile's name and voice and buys it. Start
 * wires the buttons, the name field and the language callback, and OnDestroy removes that
 * callback. InitWhenOpen must hand in a profile first, because the voice and name handlers write
 * straight into currentBCP. Buying goes to the HUD's main menu, while outside callers use
 * ShowBuyButton, HideBuyButton and PlayLockedAnim to show purchase state.
 */
using System.Collections;

using UnityEngine;

public class BossCustomizationMenuScript : MonoBehaviour 
{
	public tk2dButton buyButton; // Buys the current customization
	public tk2dButton voiceButton;
	public tk2dButton closeButton;

	public tk2dSprite buyIcon;
	public SpriteText buyText;
	public SpriteText costText;

	public CustomBossIconScript bossIcon;

	public InputField inputField;
	public SpriteText nameText;

	public GameObject lockedTag;
	public SpriteText lockedText;

	private bool playingAnim;

	private BossCustomizationProfile currentBCP;

	private SpriteText voiceText;
	private BossVoiceID currentVoice;

	private GameModel gm;
	private HUD hud;

	private string DIAMOND_ICON = "menuDiamondIcon";
	private string COIN_ICON = "menuCoinIcon";

	// Use this for initialization
	void Start () 
	{
		gm = GameModel.instance;
		hud = HUD.instance;

		voiceButton.ButtonPressedEvent += VoiceButtonHandler;
		voiceText = voiceButton.GetComponentInChildren<SpriteText>();

		buyButton.ButtonPressedEvent += BuyButtonHandler;
		closeButton.ButtonPressedEvent += CloseButtonHandler;

		inputField.inputFieldOnDoneDelegate += DoneNameChange;

		voiceButton.viewCamera = hud.hudCamera;
		buyButton.viewCamera = hud.hudCamera;
		closeButton.viewCamera = hud.hudCamera;


		// The buy button stays hidden until a caller runs ShowBuyButton.
		HideBuyButton();

		lockedTag.SetActive(false);

		GameModel.changedLanguageDelegate += UpdateLanguage;

	}
	
	public void InitWhenOpen ( BossCustomizationProfile iBCP ) 
	{

		currentBCP = iBCP;

		bossIcon.InitScript( currentBCP );

		currentVoice = currentBCP.bossVoiceID;
		// The voice number shown is one higher than the enum value, so value 0 displays as "1".
		voiceText.Text = (int)(currentVoice + 1) + "";

		nameText.Text = currentBCP.bossName;

	}

	public void DoneNameChange(bool canceled) 
	{
		// On cancel the profile keeps its old name; otherwise whatever nameText holds is saved.
		if( canceled ) { return; }

		currentBCP.UpdateName( nameText.Text );
	}

	private void VoiceButtonHandler( tk2dButton iButton )
	{
		// At index BOSS_VOICE_COUNT - 1 the voice wraps to Default instead of stepping past the
		// last voice.
		if( (int)currentVoice == GHConst.BOSS_VOICE_COUNT - 1 )
		{
			currentVoice = BossVoiceID.Default;
		}
		else
		{
			currentVoice = currentVoice + 1;
		}

		string s = currentVoice + "VoiceClip";
		print( s );

		// The clip is found by enum name; when no member matches, nothing plays but the voice
		// still changes.
		object o = GHTool.GetEnum( typeof(SoundEnum), s );
		if( o != null )
		{
			SoundEnum sound = (SoundEnum) o;
			SoundManager.instance.PlaySound( sound );
		}

		// Stored directly on the profile, so no separate commit step is needed here.
		currentBCP.bossVoiceID = currentVoice;
		voiceText.Text = (int)(currentVoice + 1) + "";
	}

	private void BuyButtonHandler( tk2dButton iButton )
	{
		bool isCoin = false; // this will always be false since custom boss doesn't cost coins.
		hud.mainMenu.BuySelectedCustomization(isCoin);
	}

	private void CloseButtonHandler( tk2dButton iButton )
	{
		hud.CloseBossCustomizationMenu();
	}

	public void ShowBuyButton( bool iIsCoin, float iCost )
	{
		buyButton.gameObject.SetActive( true );

		if( iIsCoin ) { GHTool.ChangeSprite( buyIcon, COIN_ICON ) ;}
		else { GHTool.ChangeSprite( buyIcon, DIAMOND_ICON ); }

		costText.Text = iCost.ToString();

	}

	public void HideBuyButton( )
	{
		buyButton.gameObject.SetActive(false);
	}
	public void PlayLockedAnim()
	{
		// Below code is there to prevent locked tag from being spam
		if( playingAnim ) { return; }
		
		// The flag clears only when the coroutine ends, so presses during the 1.25 s animation are
		// ignored.
		playingAnim = true;
		StartCoroutine( PlayLockedAnimEnum() );
	}
	private IEnumerator PlayLockedAnimEnum()
	{	
		lockedTag.SetActive(true);
		// The tag grows from 0.1 to 1.5 scale in 0.25 s, then shrinks back over 1 s; each wait
		// matches its tween length.
		lockedTag.transform.localScale = Vector3.one * 0.1f;
		GHTool.ScaleTo( lockedTag, ( Vector3.one * 1.5f ), 0.25f );
		yield return new WaitForSeconds(0.25f);
		GHTool.ScaleTo( lockedTag, ( Vector3.one * 0.1f ), 1.0f );
		yield return new WaitForSeconds(1.0f);
		lockedTag.SetActive(false);
		
		playingAnim = false;
	}
	
	void OnDestroy()
	{
		GameModel.changedLanguageDelegate -= UpdateLanguage;
	}
	
	void UpdateLanguage(Language iLanguage)
	{
		// Texts are emptied before the fonts change, then refilled; the name is restored only once
		// a profile is loaded.
		buyText.Text = string.Empty;
		lockedText.Text = string.Empty;
		nameText.Text = string.Empty;

		FontModel fm = GameModel.instance.fontModel;
		
		fm.SetBossCustomizationBuyFont(buyText);
		fm.SetBossCustomizationLockedFont(lockedText);	
		fm.SetBossCustomizationNameFont(nameText);

		buyText.Text = Localization.GetLocalizedString(SID.WEAPONSHOP_BUY_UPPER_KEY); //"Buy"
		lockedText.Text = Localization.GetLocalizedString(SID.CUSTOMIZEMENU_LOCKED); //"Locked"
		if(currentBCP != null)
		{
			nameText.Text = currentBCP.bossName;
		}
	}

}
