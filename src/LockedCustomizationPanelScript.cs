/*
 * Shows a popup for a locked customization that can close, be declined, or buy the item with
 * diamonds, and relocalizes its texts whenever the game language changes. InitScript stores the
 * required level, which UpdateLanguage reuses when it rebuilds the description.
 */
using UnityEngine;

public class LockedCustomizationPanelScript : MonoBehaviour 
{
	public tk2dButton 	closeButton;
	public tk2dButton	blackButton;
	public tk2dButton	fasterButton;
	public tk2dButton   neverButton;
	
	public SpriteText	titleText;
	public SpriteText	descriptionText;
	public SpriteText	fasterTest;
	public SpriteText   diamondText;
	public SpriteText	neverTest;
	
	/// <summary>
	/// Set by InitScript and read by UpdateLanguage; stays 0 until InitScript runs.
	/// </summary>
	private int			levelToUnlock;
	
	// Use this for initialization
	void Start () 
	{
		Camera hudCamera			= HUD.instance.hudCamera;
		// Every child tk2dButton gets the HUD camera, including buttons not held in fields.
		tk2dButton[] tButtonArray = gameObject.GetComponentsInChildren<tk2dButton>();
		for(int i=0;i<tButtonArray.Length;i++)
		{
			tButtonArray[i].viewCamera = hudCamera;
		}
		
		closeButton.ButtonPressedEvent		+= CloseHandler;
		// Both close and black buttons dismiss the panel through CloseHandler.
		blackButton.ButtonPressedEvent		+= CloseHandler;
		fasterButton.ButtonPressedEvent		+= FasterHandler;
		neverButton.ButtonPressedEvent		+= NeverHandler;
		
		GameModel.changedLanguageDelegate	+= UpdateLanguage;
		UpdateLanguage(GameModel.language);
	}
	
	private void OnDestroy()
	{
		// Unsubscribe from the static delegate so a language change never calls into a destroyed
		// panel.
		GameModel.changedLanguageDelegate	-= UpdateLanguage;
	}
	
	public void InitScript(int iLevel, float iDiamondCost)
	{
		levelToUnlock						= iLevel;
		titleText.Text						= Localization.GetLocalizedString(SID.CUSTOMIZEMENU_LOCKED);
		// The literal "10" in the localized text is replaced by the required level.
		descriptionText.Text				= GHTool.ReplaceStringInString(Localization.GetLocalizedString(211), "10", iLevel+"");
		fasterTest.Text						= Localization.GetLocalizedString(106);
		// The cost is truncated toward zero, so 12.9 shows as "12".
		diamondText.Text					= ((int)iDiamondCost)+"";
	}

	
	private void CloseHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		Destroy(gameObject);
	}
	
	private void FasterHandler(tk2dButton iButton)
	{
		// Buys the main menu's currently selected customization, then closes the panel.
		HUD.instance.mainMenu.BuySelectedCustomizationWithDiamond();
		CloseHandler(null);
	}
	
	private void NeverHandler(tk2dButton iButton)
	{
		CloseHandler(null);
	}
	
	private void UpdateLanguage(Language iLanguage)
	{
		// Texts are cleared, then refilled after the fonts are set for the new language.
		titleText.Text				= "";
		descriptionText.Text		= "";
		fasterTest.Text				= "";
		neverTest.Text				= "";
		
		FontModel tFontModel		= GameModel.instance.fontModel;
		tFontModel.SetNewBossFont(titleText);
		tFontModel.SetNewBossFont(descriptionText);
		tFontModel.SetNewBossFont(fasterTest);
		tFontModel.SetNewBossFont(neverTest);
		
		titleText.Text				= Localization.GetLocalizedString(SID.CUSTOMIZEMENU_LOCKED);
		descriptionText.Text		= GHTool.ReplaceStringInString(Localization.GetLocalizedString(211), "10", levelToUnlock+"");
		fasterTest.Text				= Localization.GetLocalizedString(106);
		neverTest.Text				= Localization.GetLocalizedString(92);
	}
}
