using System.Collections.Generic;
using UnityEngine;

/*
 * This is the whole weapon customization menu controller.
 */
public class WeaponCustomizationMenuScript : MonoBehaviour {

	public Transform weaponIconTran;
	public GameObject prefabSkinMenuItem;			// Prefab of an item inside the skinList
	public GameObject prefabSkinMenuItemNone;		// Prefab for a none button inside the skinList
	public GameObject currentItemIcon
	{ 
		get; 
		private set;
	}										// Keep track of the current skin icon
	private Vector3 APPLY_BUTTON_TEXT_POS = new Vector3(-0.288f, -0.0059f, -0.1f);
	private Vector3 SCROLL_LIST_IN_POS = new Vector3(0.25f, -0.075f, -0.3f);
	private Vector3 SCROLL_LIST_OUT_POS = new Vector3(2, -0.07f, -0.3f);

	public tk2dButton applyButton; // button that will apply the skin
	public SpriteText applyButtonText;
	public GameObject currentTabIcon; // icon behind the tab currently selected

	// this dictionary maps the skinID to the script that controls the item in the skin list that has that skin
	private Dictionary<SkinID, SkinMenuItemScript> skinIcons = new Dictionary<SkinID, SkinMenuItemScript>();
	public UIScrollList[] skinScrollList = new UIScrollList[ 4 ]; // 4 categories of skins, each has their scrollable UI list
	public tk2dButton[] skinCategoryButton = new tk2dButton[ 4 ]; // 4 tabs for the skin list scroll lists

	public GameObject[] skinCategoryButtonNewIcon = new GameObject[ 4 ]; // new icons that appear on tabs when a new skin is unlocked in catagory

	public SpriteText freeText;

	public SpriteText coinText;
	public tk2dSprite coinSprite;

	private SkinCategory currentSkinCategory;	// Current skin category chosen
	private SkinID currentSkinID;		// Keep track of the current skin chosen
	private WeaponID weaponIconID;				// Current WeaponID that is showing on screen
	private GameObject currentWeaponIcon;	// Keep track of the current weapon icon
	private WeaponCustomizationIconScript iconScript; // The script attached to the current weapon icon
	public GameObject weaponNotEditableGO;
	public SpriteText weaponNotEditableText;

	public tk2dButton closeButton;

	void Update()
	{

	}

	void Start()
	{
		skinCategoryButton[0].ButtonPressedEvent += SkinCategory1ButtonHandler;
		skinCategoryButton[1].ButtonPressedEvent += SkinCategory2ButtonHandler;
		skinCategoryButton[2].ButtonPressedEvent += SkinCategory3ButtonHandler;
		skinCategoryButton[3].ButtonPressedEvent += SkinCategory4ButtonHandler;

		skinCategoryButton[0].viewCamera = HUD.instance.hudCamera;
		skinCategoryButton[1].viewCamera = HUD.instance.hudCamera;
		skinCategoryButton[2].viewCamera = HUD.instance.hudCamera;
		skinCategoryButton[3].viewCamera = HUD.instance.hudCamera;

		skinCategoryButtonNewIcon[0].SetActive(false);
		skinCategoryButtonNewIcon[1].SetActive(false);
		skinCategoryButtonNewIcon[2].SetActive(false);
		skinCategoryButtonNewIcon[3].SetActive(false);

		closeButton.ButtonPressedEvent += CloseButtonHandler;
		closeButton.viewCamera = HUD.instance.hudCamera;

		applyButton.ButtonPressedEvent += ApplyButtonHandler;
		applyButton.viewCamera = HUD.instance.hudCamera;

		coinText.GetComponent<Renderer>().enabled = false;
		coinSprite.GetComponent<Renderer>().enabled = false;
		freeText.GetComponent<Renderer>().enabled = false;

		weaponNotEditableGO.transform.position = GHConst.POS_OFF_SCREEN;

		FillAllScrollLists(); // fill all scrollable UIs with skin containers
		// Must run after FillAllScrollLists so every list exists before one is moved on screen; the
		// tab highlight is not moved here, so it stays where the scene placed it.
		SelectSkinCategory(SkinCategory.Category0);
		GameModel.instance.skinModel.skinUnlockedDelegate += HandleSkinUnlock;

		GameModel.changedLanguageDelegate += UpdateLanguage;
		UpdateLanguage(GameModel.language);
	}

	/// <summary>
	/// Unlocks can arrive while the menu is closed; the tab badge is only raised for other
	/// categories because the current list already shows the item changing.
	/// </summary>
	private void HandleSkinUnlock(SkinID skinID)
	{
		SkinCategory category = GameModel.instance.skinModel.allSkinInfo[skinID].skinCategory;
		if (category != currentSkinCategory) // if skin unlock is not of current category, show new sign
		{
			skinCategoryButtonNewIcon[(int)category].SetActive(true);
		}
		// Seventeen-plus skins are never added to skinIcons when the game is not rated R, so an
		// unlock for one of them must be ignored here.
		if (skinIcons.ContainsKey(skinID)) // if ready menu item, then unlock it
		{
			skinIcons[skinID].UnlockCustomizationIcon();
		}
	}

	// Makes 4 scrollable UI lists, each with the correct skins they need
	private void FillAllScrollLists()
	{
		// add none skin
		GameObject itemSkinContainerNone = new GameObject().AddComponent<UIListItemContainer>().gameObject;
		itemSkinContainerNone.name = "SkinContainerNone";
		// Layer 8 is set on every container, presumably so the list camera draws it; keep it equal
		// to the other containers.
		itemSkinContainerNone.layer = 8;

		GameObject itemSkinGONone = (GameObject) Instantiate(prefabSkinMenuItemNone);
		itemSkinGONone.transform.parent = itemSkinContainerNone.transform;
		itemSkinGONone.transform.localPosition = new Vector3(-0f, 0f, 0f);
		SkinMenuItemScript itemSkinScriptNone = itemSkinGONone.GetComponent<SkinMenuItemScript>();
		itemSkinScriptNone.InitScript(SkinID.None, SkinMenuItemClickedHandler);

		skinScrollList[0].AddItem(itemSkinContainerNone);
		skinIcons.Add(SkinID.None, itemSkinScriptNone);

		GameModel gameModel = GameModel.instance; // for shortness in typing
		for (int categoryIndex = 0; categoryIndex < 4; ++categoryIndex)
		{
			SkinCategory category = (SkinCategory) categoryIndex;
			SkinInfo[] skinInfoArray = gameModel.skinModel.GetSkinList(category);
			if (skinInfoArray == null)
			{
				// A null list skips only that category; its tab then shows an empty scroll list.
				Debug.LogError("Skin List is fucked up. Delete Save File");
				continue;
			}
			for (int skinIndex = 0; skinIndex < skinInfoArray.Length; ++skinIndex)
			{
				if (skinInfoArray[skinIndex].isSeventeenPlus && !GameModel.isRatedR) {
					continue; //if the skin is rR and the game isn't rR, ignore that skin.
				}
				// create a GameObject to add as a UIListItem.
				GameObject itemSkinContainer = new GameObject().AddComponent<UIListItemContainer>().gameObject;
				itemSkinContainer.name = "SkinContainer" + skinIndex;
				itemSkinContainer.layer = 8;
				
				// add prefabSkinMenuItem to UIListItem
				GameObject itemSkinGO = (GameObject) Instantiate(prefabSkinMenuItem);
				itemSkinGO.transform.parent = itemSkinContainer.transform;
				itemSkinGO.transform.localPosition = new Vector3(-0f, 0f, 0f);
				SkinMenuItemScript itemSkinScript = itemSkinGO.GetComponent<SkinMenuItemScript>();
				itemSkinScript.InitScript(skinInfoArray[skinIndex].skinID, SkinMenuItemClickedHandler);
				
				// add the item to ScrollList
				skinScrollList[categoryIndex].AddItem(itemSkinContainer);

				// keep the script so that you can select the skin after buying it
				skinIcons.Add(skinInfoArray[skinIndex].skinID, itemSkinScript);
			}
		}
	}

	// When a skin is selected from the list and clicked
	void SkinMenuItemClickedHandler(SkinID iSkinID)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		// Clicks are ignored until a customizable weapon icon is loaded, so currentSkinID only
		// changes while an icon is shown.
		if ( currentWeaponIcon != null && iconScript != null )
		{
			// None is checked first because it has no entry in allSkinInfo to test for a lock.
			if (iSkinID != SkinID.None && GameModel.instance.skinModel.allSkinInfo[iSkinID].IsSkinLocked()) // if the skin is locked
			{
				return;
			}
			iconScript.SwitchSkin( iSkinID );
			// turn off select box from the old skin icon
			skinIcons[ currentSkinID ].ToggleSelectBox(false);
			currentSkinID = iSkinID;
			// turn on select box for the new skin icon
			skinIcons[ currentSkinID ].ToggleSelectBox(true);
			// Choosing the skin already on the weapon hides the price and disables the button, so
			// Apply never charges for the current skin.
			if ( GameModel.instance.weaponModel.GetWeaponInfo(weaponIconID).skinID == currentSkinID )
			{
				coinText.GetComponent<Renderer>().enabled = false;
				coinSprite.GetComponent<Renderer>().enabled = false;
				freeText.GetComponent<Renderer>().enabled = false;
				DisableApplyButton();
			}
			else if ( iSkinID == SkinID.None )
			{
				coinText.GetComponent<Renderer>().enabled = false;
				coinSprite.GetComponent<Renderer>().enabled = false;
				freeText.GetComponent<Renderer>().enabled = true;

				EnableApplyButtonWithFreeText();
			}
			else
			{
				coinText.GetComponent<Renderer>().enabled = true;
				coinSprite.GetComponent<Renderer>().enabled = true;
				freeText.GetComponent<Renderer>().enabled = false;
				EnableApplyButton();
				// The cost is a float shown as written, for example 250 shows "250" and 12.5 shows
				// "12.5".
				coinText.Text =""+ GameModel.instance.skinModel.GetSkinInfo(currentSkinID).skinCost;
			}
		}
	}

	// When the first tab is selected
	void SkinCategory1ButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		skinCategoryButtonNewIcon[(int)SkinCategory.Category0].SetActive(false);
		// The tab highlight keeps its own height and sits 0.1 behind the pressed tab in z, so it
		// is drawn under the tab.
		currentTabIcon.transform.position = new Vector3(iButton.transform.position.x, currentTabIcon.transform.position.y, iButton.transform.position.z + 0.1f);
		SelectSkinCategory(SkinCategory.Category0);
	}
	// When the second tab is selected
	void SkinCategory2ButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		skinCategoryButtonNewIcon[(int)SkinCategory.Category1].SetActive(false);
		currentTabIcon.transform.position = new Vector3(iButton.transform.position.x, currentTabIcon.transform.position.y, iButton.transform.position.z + 0.1f);
		SelectSkinCategory(SkinCategory.Category1);
	}
	// when the third tab is selected
	void SkinCategory3ButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		skinCategoryButtonNewIcon[(int)SkinCategory.Category2].SetActive(false);
		currentTabIcon.transform.position = new Vector3(iButton.transform.position.x, currentTabIcon.transform.position.y, iButton.transform.position.z + 0.1f);
		SelectSkinCategory(SkinCategory.Category2);
	}
	// when the fourth tab is selected
	void SkinCategory4ButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		skinCategoryButtonNewIcon[(int)SkinCategory.Category3].SetActive(false);
		currentTabIcon.transform.position = new Vector3(iButton.transform.position.x, currentTabIcon.transform.position.y, iButton.transform.position.z + 0.1f);
		SelectSkinCategory(SkinCategory.Category3);
	}

	// Selects the skin category, brings in the skin list for that category, and sends the other skin lists out the screen
	private void SelectSkinCategory(SkinCategory iCategory)
	{
		// make all skin lists move out of screen
		foreach (UIScrollList scrollList in skinScrollList)
		{
			scrollList.transform.localPosition = SCROLL_LIST_OUT_POS;
		}

		// bring in skin list 
		skinScrollList[(int)iCategory].transform.localPosition = SCROLL_LIST_IN_POS;

		// set current skin category
		this.currentSkinCategory = iCategory;
	}

	/// <summary>
	/// Returns early for the weapon already shown, so reopening on the same weapon keeps an
	/// unapplied skin choice.
	/// </summary>
	public void SwitchWeaponIconTo(WeaponID iWeaponID)
	{
		if (weaponIconID == iWeaponID)
		{
			return;
		}
		// The old icon is destroyed before weaponIconID changes, so a weapon with no icon never
		// keeps the previous weapon's icon.
		DestroyIcon();
		weaponIconID = iWeaponID;
		bool hasIcon = GameModel.instance.weaponModel.allWeaponInfo[ iWeaponID ].isCustomizable;
		if (hasIcon)
		{
			// The prefab path is built from the enum name, for example a weapon named Rifle loads
			// "WeaponCustomizationIcons/RifleIconPrefab".
			GameObject resourceGO = Resources.Load("WeaponCustomizationIcons/" + iWeaponID + "IconPrefab") as GameObject;
			if (resourceGO != null)
			{
				weaponNotEditableGO.transform.position = GHConst.POS_OFF_SCREEN;

				// The old selection box is cleared before currentSkinID is replaced with the
				// weapon's saved skin, so only one item is ever highlighted.
				skinIcons[currentSkinID].ToggleSelectBox(false);
				currentSkinID = GameModel.instance.weaponModel.allWeaponInfo[iWeaponID].skinID;
				skinIcons[currentSkinID].ToggleSelectBox(true);

				DisableApplyButton();
				coinText.GetComponent<Renderer>().enabled = false;
				coinSprite.GetComponent<Renderer>().enabled = false;
				freeText.GetComponent<Renderer>().enabled = false;

				// load the weapon icon
				GameObject newIconGO = (GameObject) Instantiate(resourceGO);
				newIconGO.transform.parent = weaponIconTran;
				newIconGO.transform.localPosition = Vector3.zero;
				iconScript = newIconGO.GetComponent<WeaponCustomizationIconScript>();

				currentWeaponIcon = newIconGO;
			}
			else
			{
				// A customizable weapon without a prefab falls through to the not-editable display
				// below.
				hasIcon = false;
			}
		}

		if (!hasIcon)
		{
			if (currentWeaponIcon != null)
			{
				Destroy(currentWeaponIcon);
			}

			weaponNotEditableGO.transform.parent = weaponIconTran;
			weaponNotEditableGO.transform.localPosition = Vector3.zero;


			if (GameModel.language == Language.English)
			{
				// Only English puts the weapon name in front of the phrase; other languages show a
				// fixed string, since word order varies.
				weaponNotEditableText.Text = GameModel.instance.weaponModel.allWeaponInfo[iWeaponID].GetWeaponName() + Localization.GetLocalizedString(" is not editable");
			}
			else
			{
				weaponNotEditableText.Text = Localization.GetLocalizedString(150); //"Not editable";
			}
			DisableApplyButton();
			coinText.GetComponent<Renderer>().enabled = false;
			coinSprite.GetComponent<Renderer>().enabled = false;
			freeText.GetComponent<Renderer>().enabled = false;
		}
	}

	// when the apply button is clicked, you can only select a skin that you have enough for
	void ApplyButtonHandler (tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
		WeaponInfo weaponInfo = GameModel.instance.weaponModel.allWeaponInfo[weaponIconID];
		// Reached when the confirm dialog calls this for a skin that was applied meanwhile;
		// nothing is charged.
		if ( weaponInfo.skinID == currentSkinID ) // redundency
		{
			Debug.Log (currentSkinID + " already applied");
		}
		else
		{
			float skinCost;
			if (currentSkinID == SkinID.None)
			{
				skinCost = 0;
			}
			else
			{
				skinCost = GameModel.instance.skinModel.allSkinInfo[ currentSkinID ].skinCost;
			}

			bool isValid = false;
			// Coins are spent only when this check passes; when it fails the menu stays open and
			// nothing changes.
			isValid = IAPModel.instance.CheckIfHaveEnoughToSpend(false, skinCost, IAPConvertType.Test, "skins");

			if ( isValid )
			{
				// The objective is counted before the coins are spent, and it is counted even for
				// the free None skin.
				GameModel.instance.objectiveModel.AddToWeaponCustomizationObjectives ();
				// subtract from gameModel's cash stuff
				GameModel.instance.playerModel.SpendCoins(skinCost);
				weaponInfo.SetSkinID(currentSkinID);
				// Clean up
				coinText.GetComponent<Renderer>().enabled = false;
				coinSprite.GetComponent<Renderer>().enabled = false;
				freeText.GetComponent<Renderer>().enabled = false;
				DisableApplyButton();
				HUD.instance.CloseMainMenu();
			}
		}
	}

	private void DisableApplyButton()
	{
		applyButton.enabled = false;
		applyButton.GetComponent<tk2dSlicedSprite>().color = new Color(0.3f, 0.3f, 0.3f, 0.3f);
		// The disabled label is centred at x 0, while the enabled label sits left of centre next
		// to the coin icon.
		applyButtonText.transform.localPosition = new Vector3(0, APPLY_BUTTON_TEXT_POS.y, APPLY_BUTTON_TEXT_POS.z);
		applyButtonText.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
		applyButtonText.Text = Localization.GetLocalizedString(176); //"Paint";
	}

	private void EnableApplyButton()
	{
		applyButton.enabled = true;
		applyButton.GetComponent<tk2dSlicedSprite>().color = Color.white;
		applyButtonText.transform.localPosition = APPLY_BUTTON_TEXT_POS;
		applyButtonText.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
		applyButtonText.Text = Localization.GetLocalizedString(151); //"Buy";
	}

	private void EnableApplyButtonWithFreeText()
	{
		applyButton.enabled = true;
		applyButton.GetComponent<tk2dSlicedSprite>().color = Color.white;
		applyButtonText.Text = Localization.GetLocalizedString(""); //"Free";
	}

	private void DestroyIcon()
	{
		if (iconScript != null)
		{
			iconScript = null;
		}
		if( currentWeaponIcon != null )
		{
			Destroy(currentWeaponIcon);
		}
	}

	private void CloseButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		FontModel fontModel = GameModel.instance.fontModel;
		// With None selected there is never anything to pay for, so the menu closes without a
		// prompt.
		if( currentSkinID != SkinID.None ) // if you have a skin on but it's not applied
		{
			WeaponInfo weaponInfo =  GameModel.instance.weaponModel.GetWeaponInfo(weaponIconID);
			// The cost is cut to int for the coin check and the prompt, for example 12.9 becomes
			// 12.
			int skinCost = (int) GameModel.instance.skinModel.GetSkinInfo(currentSkinID).skinCost;

			bool hasEnoughMoney = GameModel.instance.playerModel.HasEnoughCoins(skinCost);
			// The prompt appears only when the choice differs from the saved skin and the player
			// can pay; otherwise the unapplied choice is dropped by closing.
			if( weaponInfo.isCustomizable && weaponInfo.skinID != currentSkinID && hasEnoughMoney ) // if weapon is customizable and skin isn't applied, then you want to open confirmation Menu
			{
				// No is passed twice, so dismissing the panel in any other way also reverts the
				// choice.
				PanelScript panelScript = HUD.instance.panelModel.CreateConfirmationPanel( ConfirmApplyTextureYesHandler, ConfirmApplyTextureNoHandler, ConfirmApplyTextureNoHandler, "", "" );
				fontModel.SetDefaultMyriadFont(panelScript.title);
				fontModel.SetDefaultMyriadFont(panelScript.description);
				fontModel.SetDefaultMyriadFont(panelScript.yesButtonText);
				fontModel.SetDefaultMyriadFont(panelScript.noButtonText);

				string desc;
				// For a cost of 300 the description ends with "  [300 " plus the localized
				// currency word and "]".
				desc = Localization.GetLocalizedString(237) +"  [" + skinCost + " " + Localization.GetLocalizedString(7) + "]";
				panelScript.SetDescription( desc ); // do you still want to apply this skin?
				panelScript.SetTitle( Localization.GetLocalizedString(236) ); // apply skin?
				panelScript.SetYesButtonText( Localization.GetLocalizedString(91) ); // yes
				panelScript.SetNoButtonText( Localization.GetLocalizedString(92) ); // no
			}
			else
			{
				HUD.instance.CloseMainMenu();
			}
		}
		else // skin you have is none, so skin you have is applied
		{
			HUD.instance.CloseMainMenu();
		}
	}

	void ConfirmApplyTextureYesHandler ( PanelScript iPanelScript )
	{
		// Null is passed because ApplyButtonHandler never reads its button argument.
		ApplyButtonHandler( null );
		HUD.instance.CloseMainMenu();
	}
	void ConfirmApplyTextureNoHandler ( PanelScript iPanelScript )
	{
		// Reselecting the saved skin puts the icon and select box back before the menu closes.
		SkinMenuItemClickedHandler( GameModel.instance.weaponModel.GetWeaponInfo(weaponIconID).skinID );
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		HUD.instance.CloseMainMenu();
	}

	void OnDestroy()
	{
		GameModel.changedLanguageDelegate -= UpdateLanguage;
		GameModel.instance.skinModel.skinUnlockedDelegate -= HandleSkinUnlock;
	}

	void UpdateLanguage(Language iLanguage)
	{
		applyButtonText.Text = string.Empty;
		freeText.Text = string.Empty;
		weaponNotEditableText.Text = string.Empty;

		FontModel fm = GameModel.instance.fontModel;
		
		fm.SetWeaponCustomizationPaintFont(applyButtonText);
		fm.SetWeaponCustomizationFREEFont(freeText);
		fm.SetWeaponCustomizationWeaponNotEditableFont(weaponNotEditableText);

		freeText.Text = Localization.GetLocalizedString(126); //"FREE";
		weaponNotEditableText.Text = Localization.GetLocalizedString(150); //"Not editable";

		// If mainMenu is open when language is changed, change applyButton text and freeText.
		WeaponInfo weaponInfo = GameModel.instance.weaponModel.GetWeaponInfo(weaponIconID);
		// A weapon must be shown before the Buy or Paint label is chosen; at Start no weapon is
		// shown yet, so the label stays empty.
		if (weaponInfo != null && weaponInfo.weaponID != WeaponID.None)
		{
			if ( weaponInfo.skinID == currentSkinID )
			{
				applyButtonText.Text = Localization.GetLocalizedString(176);//"Paint";
			}
			else
			{
				applyButtonText.Text = Localization.GetLocalizedString(151);//"Buy";
			}
		}
	}

}
