using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The main menu that the HUD opens and closes. Its tabs (weapons, stages, bosses, store) each have
/// a panel; the boss edit panel takes the place of the tabs while the boss customization menu is
/// open, and lists the customizations of each category.
/// </summary>
public class MainMenuScript : MonoBehaviour {

	// === Tabs === //
	public tk2dButton weaponTabButton;
	public tk2dButton stageTabButton;
	public tk2dButton bossTabButton;
	public tk2dButton storeTabButton;
	public GameObject currentTabIcon;
	
	public GameObject weaponPanelGO;
	public GameObject stagePanelGO;
	public GameObject bossPanelGO;
	public GameObject storePanelGO;
	public GameObject bossEditPanelGO;
	
	// === Canvases and frames of the panels === //
	public tk2dSlicedSprite canvasWeaponPanel;
	public GameObject frameWeaponPanelLeft;
	public GameObject frameWeaponPanelRight;
	public GameObject frameWeaponPanelBottom;
	
	public tk2dSlicedSprite canvasStagePanel;
	public GameObject frameStagePanelLeft;
	public GameObject frameStagePanelRight;
	public GameObject frameStagePanelBottom;
	
	public tk2dSlicedSprite canvasBossPanel;
	public GameObject frameBossPanelLeft;
	public GameObject frameBossPanelRight;
	public GameObject frameBossPanelBottom;
	
	public tk2dSlicedSprite canvasStorePanel;
	public GameObject frameStorePanelLeft;
	public GameObject frameStorePanelRight;
	public GameObject frameStorePanelBottom;
	
	public tk2dSlicedSprite canvasBossEditPanel;
	public GameObject frameBossEditPanelLeft;
	public GameObject frameBossEditPanelRight;
	public GameObject frameBossEditPanelBottom;
	
	// === Weapon tab === //
	public UIScrollList[] weaponScrollList = new UIScrollList[5]; // one list for each WeaponCategory
	public tk2dButton[] weaponCategoryButton = new tk2dButton[5];
	public Vector3 SCROLL_WEAPON_LIST_IN_POS = new Vector3(0, -0.05f, -0.3f);
	private Vector3 SCROLL_WEAPON_LIST_OUT_POS = new Vector3(5, -0.05f, -0.3f);
	
	public tk2dButton upgradeWeaponButton;
	public tk2dButton resetButton;
	public tk2dButton levelUpButton;
	
	public GameObject XPBarGO;
	public SpriteText levelText;
	public SpriteText rankText;
	
	public bool isInUpgradeMode
	{
		get;
		private set;
	}
	
	// === Stage tab === //
	public UIScrollList stageScrollList;
	
	// === Boss tab === //
	public UIScrollList bossScrollList;
	
	// === Store tab === //
	public UIScrollList bankScrollList;
	public GameObject prefabBankMenuItem;
	public SpriteText salesTimerText;
	
	// === Boss edit panel === //
	// One list, category button and new icon for each of CUSTOMIZE_BOSS_CATEGORIES, in its order.
	public UIScrollList[] customizeBossScrollList = new UIScrollList[10];
	public tk2dButton[] customizeBossCategoryButton = new tk2dButton[10];
	public GameObject[] customizeBossCategoryNewIcon = new GameObject[10];
	private Vector3 SCROLL_CUSTOMIZE_BOSS_LIST_IN_POS = new Vector3(0, 0.35f, -0.3f);
	private Vector3 SCROLL_CUSTOMIZE_BOSS_LIST_OUT_POS = new Vector3(5, -0.05f, -0.3f);
	
	private static BossCustomizationCategory[] CUSTOMIZE_BOSS_CATEGORIES = {
		BossCustomizationCategory.BossBase,
		BossCustomizationCategory.Hair,
		BossCustomizationCategory.Eye,
		BossCustomizationCategory.Nose,
		BossCustomizationCategory.Mouth,
		BossCustomizationCategory.Beard,
		BossCustomizationCategory.Glasses,
		BossCustomizationCategory.Hat,
		BossCustomizationCategory.Clothing,
		BossCustomizationCategory.Shoe,
	};
	
	private Dictionary<WeaponID, WeaponMenuItemScript> weaponItems = new Dictionary<WeaponID, WeaponMenuItemScript>();
	private Dictionary<StageID, StageMenuItemScript> stageItems = new Dictionary<StageID, StageMenuItemScript>();
	private List<BossMenuItemScript> bossItems = new List<BossMenuItemScript>();
	private List<BankMenuItemScript> bankItems = new List<BankMenuItemScript>();
	private List<BossCustomizationMenuItemScript>[] customizeBossItems;
	
	private bool isLevelUpTrailPending = false;
	private bool isInBossEditPanel = false;
	private BossCustomizationProfile profileBeforeEdit;
	private BossCustomizationMenuItemScript selectedCustomizationItem;
	
//-----------------
// MONOBEHAVIOURS
//-----------------
	void Start()
	{
		Camera hudCamera = HUD.instance.hudCamera;
		tk2dButton[] buttons = gameObject.GetComponentsInChildren<tk2dButton>(true);
		for(int i = 0; i < buttons.Length; i++)
		{
			buttons[i].viewCamera = hudCamera;
		}
		
		weaponTabButton.ButtonPressedEvent += WeaponTabButtonHandler;
		stageTabButton.ButtonPressedEvent += StageTabButtonHandler;
		bossTabButton.ButtonPressedEvent += BossTabButtonHandler;
		storeTabButton.ButtonPressedEvent += StoreTabButtonHandler;
		
		for(int i = 0; i < weaponCategoryButton.Length; i++)
		{
			weaponCategoryButton[i].ButtonPressedEvent += WeaponCategoryButtonHandler;
		}
		for(int i = 0; i < customizeBossCategoryButton.Length; i++)
		{
			customizeBossCategoryButton[i].ButtonPressedEvent += CustomizeBossCategoryButtonHandler;
			customizeBossCategoryNewIcon[i].SetActive(false);
		}
		
		upgradeWeaponButton.ButtonPressedEvent += UpgradeWeaponButtonHandler;
		resetButton.ButtonPressedEvent += ResetButtonHandler;
		
		FillWeaponScrollLists();
		SelectWeaponCategory(WeaponCategory.Office);
		FillCustomizeBossScrollLists();
		UpdateScrollListBoss(GameModel.instance.bossModel.currentSelectedBoss);
		RefreshBossEditButton(GameModel.instance.bossModel.currentSelectedBoss.bossIndex);
		LoadStageTab();
		
		salesTimerText.Text = string.Empty;
		
		PlayerInfo.updateXPDelegate += UpdateXPHandler;
		GameModel.instance.stageModel.doneArrivingStageDelegate += DoneArrivingStageHandler;
		IAPModel.iAPLoadedDelegate += IAPLoadedHandler;
		IAPModel.iAPSalesStateChangedDelegate += IAPSalesStateChangedHandler;
		IAPModel.iAPSalesTickDelegate += IAPSalesTickHandler;
		GameModel.changedLanguageDelegate += UpdateLanguage;
		UpdateLanguage(GameModel.language);
		
		StartCoroutine(CheckWeaponAssemblingTimer());
	}
	
	void OnDestroy()
	{
		PlayerInfo.updateXPDelegate -= UpdateXPHandler;
		IAPModel.iAPLoadedDelegate -= IAPLoadedHandler;
		IAPModel.iAPSalesStateChangedDelegate -= IAPSalesStateChangedHandler;
		IAPModel.iAPSalesTickDelegate -= IAPSalesTickHandler;
		GameModel.changedLanguageDelegate -= UpdateLanguage;
	}
	
//-----------------
// OPEN, CLOSE AND TABS
//-----------------
	public void OpenMainMenu()
	{
		GHTool.MoveIn(gameObject);
		UpdateXPBar();
		RefreshWeaponItems();
		StartLevelUpTrail();
	}
	
	public void CloseMainMenu()
	{
		GHTool.MoveOut(gameObject);
	}
	
	/// <summary>
	/// Shows the panel of iHUDTab. Leaving the boss edit panel takes off what was tried on and not
	/// bought, and leaving the weapon tab leaves upgrade mode.
	/// </summary>
	public void SelectHUDTab(HUDTab iHUDTab)
	{
		if(isInBossEditPanel)
		{
			LeaveBossEditPanel();
		}
		if(isInUpgradeMode && iHUDTab != HUDTab.Weapon)
		{
			ExitUpgradeMode();
		}
		
		weaponPanelGO.SetActive(iHUDTab == HUDTab.Weapon);
		stagePanelGO.SetActive(iHUDTab == HUDTab.Stage);
		bossPanelGO.SetActive(iHUDTab == HUDTab.Boss);
		storePanelGO.SetActive(iHUDTab == HUDTab.Store);
		bossEditPanelGO.SetActive(false);
		
		tk2dButton tabButton = weaponTabButton;
		if(iHUDTab == HUDTab.Weapon)
		{
			StartLevelUpTrail();
		}
		else if(iHUDTab == HUDTab.Stage)
		{
			tabButton = stageTabButton;
			LoadStageTab();
		}
		else if(iHUDTab == HUDTab.Boss)
		{
			tabButton = bossTabButton;
		}
		else if(iHUDTab == HUDTab.Store)
		{
			tabButton = storeTabButton;
			LoadStoreTab();
		}
		// The tab highlight keeps its height and sits 0.1 behind the tab in z, as in the weapon
		// customization menu.
		currentTabIcon.transform.position = new Vector3(tabButton.transform.position.x, currentTabIcon.transform.position.y, tabButton.transform.position.z + 0.1f);
	}
	
	private void WeaponTabButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		SelectHUDTab(HUDTab.Weapon);
	}
	
	private void StageTabButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		SelectHUDTab(HUDTab.Stage);
	}
	
	private void BossTabButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		SelectHUDTab(HUDTab.Boss);
	}
	
	private void StoreTabButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		SelectHUDTab(HUDTab.Store);
	}
	
	private GameObject CreateListItem(UIScrollList iScrollList, GameObject iPrefab, string iName)
	{
		GameObject itemContainer = new GameObject().AddComponent<UIListItemContainer>().gameObject;
		itemContainer.name = iName;
		itemContainer.layer = Layer.HUD;
		
		GameObject itemGO = (GameObject) Instantiate(iPrefab);
		itemGO.transform.parent = itemContainer.transform;
		itemGO.transform.localPosition = Vector3.zero;
		
		iScrollList.AddItem(itemContainer);
		return itemGO;
	}
	
//-----------------
// WEAPON TAB
//-----------------
	private void FillWeaponScrollLists()
	{
		foreach(WeaponInfo info in GameModel.instance.weaponModel.allWeaponInfo.Values)
		{
			// Rated-R weapons are left out of the game that is not rated R.
			if(info.weaponID == WeaponID.None || info.weaponID == WeaponID.StageWeapon || (info.isRatedR && !GameModel.isRatedR))
			{
				continue;
			}
			
			GameObject itemGO = CreateListItem(weaponScrollList[(int)info.weaponCategory], HUD.instance.prefabWeaponMenuItem, "WeaponContainer" + info.weaponID);
			WeaponMenuItemScript item = itemGO.GetComponent<WeaponMenuItemScript>();
			item.InitScript(info.weaponID, WeaponMenuItemClickedHandler);
			weaponItems.Add(info.weaponID, item);
		}
	}
	
	private void WeaponCategoryButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		for(int i = 0; i < weaponCategoryButton.Length; i++)
		{
			if(weaponCategoryButton[i] == iButton)
			{
				SelectWeaponCategory((WeaponCategory)i);
			}
		}
	}
	
	private void SelectWeaponCategory(WeaponCategory iCategory)
	{
		foreach(UIScrollList scrollList in weaponScrollList)
		{
			scrollList.transform.localPosition = SCROLL_WEAPON_LIST_OUT_POS;
		}
		weaponScrollList[(int)iCategory].transform.localPosition = SCROLL_WEAPON_LIST_IN_POS;
	}
	
	private void RefreshWeaponItems()
	{
		WeaponID currentWeaponID = PlayScene.instance.GetCurrentWeaponID();
		foreach(WeaponMenuItemScript item in weaponItems.Values)
		{
			item.Refresh();
			item.SetSelected(item.weaponID == currentWeaponID);
		}
	}
	
	/// <summary>
	/// An owned weapon is selected, or upgraded in upgrade mode; a locked one is bought with coins,
	/// or assembled when it is made of parts. A weapon being assembled waits for its timer.
	/// </summary>
	private void WeaponMenuItemClickedHandler(WeaponID iWeaponID)
	{
		WeaponInfo info = GameModel.instance.GetWeaponInfo(iWeaponID);
		
		if(info.weaponLevel == WeaponLevel.Locked)
		{
			BuyWeapon(info);
		}
		else if(info.weaponLevel == WeaponLevel.Unlocked || info.weaponLevel == WeaponLevel.Maxed)
		{
			if(isInUpgradeMode)
			{
				UpgradeWeapon(info);
			}
			else
			{
				SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
				SelectWeapon(iWeaponID);
			}
		}
		else
		{
			SoundManager.instance.PlaySound(SoundEnum.soundFail);
		}
	}
	
	private void BuyWeapon(WeaponInfo iWeaponInfo)
	{
		if(iWeaponInfo.requiresParts)
		{
			if(AssembleWeapon(iWeaponInfo))
			{
				SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
				weaponItems[iWeaponInfo.weaponID].Refresh();
			}
			else
			{
				SoundManager.instance.PlaySound(SoundEnum.soundFail);
			}
		}
		else
		{
			// Too few coins: the funding panel opens and nothing is spent.
			if(IAPModel.instance.CheckIfHaveEnoughToSpend(false, iWeaponInfo.costCoin, IAPConvertType.WeaponCoinBuy, iWeaponInfo.weaponID.ToString()))
			{
				SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
				GameModel.instance.playerModel.SpendCoins(iWeaponInfo.costCoin);
				iWeaponInfo.UnlockWeapon();
				SelectWeapon(iWeaponInfo.weaponID);
			}
		}
	}
	
	/// <summary>
	/// With all the parts the weapon needs, they are taken and its assemble time starts now;
	/// without them nothing is taken.
	/// </summary>
	private bool AssembleWeapon(WeaponInfo iWeaponInfo)
	{
		WeaponModel weaponModel = GameModel.instance.weaponModel;
		WeaponPartID[] parts = iWeaponInfo.GetWeaponPartsID();
		int[] counts = iWeaponInfo.GetWeaponPartCounts();
		
		for(int i = 0; i < parts.Length; i++)
		{
			if(parts[i] != WeaponPartID.none && weaponModel.GetWeaponPartCount(parts[i]) < counts[i])
			{
				return false;
			}
		}
		for(int i = 0; i < parts.Length; i++)
		{
			if(parts[i] != WeaponPartID.none)
			{
				weaponModel.AddWeaponPart(parts[i], -counts[i]);
			}
		}
		
		iWeaponInfo.assembleStartTime = GameModel.instance.GetCurrentUTCDateTime();
		iWeaponInfo.StartAssembling();
		GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
		return true;
	}
	
	private void UpgradeWeapon(WeaponInfo iWeaponInfo)
	{
		if(iWeaponInfo.weaponLevel == WeaponLevel.Maxed)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundFail);
			return;
		}
		
		if(IAPModel.instance.CheckIfHaveEnoughToSpend(false, iWeaponInfo.costUpgrade, IAPConvertType.WeaponUpgrade, iWeaponInfo.weaponID.ToString()))
		{
			SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
			GameModel.instance.playerModel.SpendCoins(iWeaponInfo.costUpgrade);
			iWeaponInfo.UpgradeWeapon();
		}
	}
	
	private void SelectWeapon(WeaponID iWeaponID)
	{
		PlayScene.instance.SelectWeapon(iWeaponID);
		GameModel.instance.GetWeaponInfo(iWeaponID).ClearNewWeaponStatus();
		GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
		RefreshWeaponItems();
	}
	
	private void UpgradeWeaponButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		if(isInUpgradeMode)
		{
			ExitUpgradeMode();
		}
		else
		{
			EnterUpgradeMode();
		}
	}
	
	private void EnterUpgradeMode()
	{
		isInUpgradeMode = true;
		RefreshWeaponItems();
	}
	
	public void ExitUpgradeMode()
	{
		isInUpgradeMode = false;
		RefreshWeaponItems();
	}
	
	/// <summary>
	/// Clears the weapons left in the play scene.
	/// </summary>
	private void ResetButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		PlayScene.instance.ResetWeapons();
	}
	
	/// <summary>
	/// Once a second: a weapon whose assemble time is over is finished, the others show their time
	/// left.
	/// </summary>
	private IEnumerator CheckWeaponAssemblingTimer()
	{
		while(true)
		{
			foreach(WeaponMenuItemScript item in weaponItems.Values)
			{
				WeaponInfo info = GameModel.instance.GetWeaponInfo(item.weaponID);
				if(info.weaponLevel == WeaponLevel.Assembling)
				{
					if(info.IsAssemblingDone())
					{
						info.FinishAssembling();
						HUD.instance.narrator.PlayMessage(NarratorMessageID.NotificationWeaponAssembled);
					}
					else
					{
						item.SetTimer(GHTool.ShowTimeSpan(info.GetAssembleTimeLeft()));
					}
				}
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	private void UpdateXPBar()
	{
		PlayerInfo playerInfo = GameModel.instance.playerModel.playerInfo;
		levelText.Text = playerInfo.GetLevel() + string.Empty;
		rankText.Text = playerInfo.GetRankTitle();
	}
	
	private void UpdateXPHandler(float iXP, string iOldRank, bool iHasLeveledUp, bool iHasNewRank)
	{
		UpdateXPBar();
		if(iHasLeveledUp)
		{
			isLevelUpTrailPending = true;
			StartLevelUpTrail();
		}
	}
	
	/// <summary>
	/// After a level-up the star trail goes around the level-up button the next time the button is
	/// shown, and stays until the HUD closes the menu.
	/// </summary>
	private void StartLevelUpTrail()
	{
		if(isLevelUpTrailPending && levelUpButton.gameObject.activeInHierarchy)
		{
			isLevelUpTrailPending = false;
			StarTrailScript starTrail = levelUpButton.GetComponent<StarTrailScript>();
			starTrail.StopTrail();
			starTrail.StartTrail();
		}
	}
	
//-----------------
// STAGE TAB
//-----------------
	/// <summary>
	/// Rebuilds the stage list from the stage model; stages still unavailable are not listed.
	/// </summary>
	public void LoadStageTab()
	{
		stageScrollList.ClearList(true);
		stageItems.Clear();
		
		StageID currentStageID = PlayScene.instance.GetCurrentStageID();
		foreach(StageInfo info in GameModel.instance.stageModel.GetStageList())
		{
			if(info.stageState == StageState.Unavailable)
			{
				continue;
			}
			
			GameObject itemGO = CreateListItem(stageScrollList, HUD.instance.prefabStageMenuItem, "StageContainer" + info.stageID);
			StageMenuItemScript item = itemGO.GetComponent<StageMenuItemScript>();
			item.InitScript(info.stageID, StageMenuItemClickedHandler);
			item.SetSelected(info.stageID == currentStageID);
			stageItems.Add(info.stageID, item);
		}
	}
	
	/// <summary>
	/// An unlocked stage is selected; a locked one is bought with coins and starts arriving; an
	/// arriving one is sped up with diamonds. Too few coins or diamonds open the funding panel.
	/// </summary>
	private void StageMenuItemClickedHandler(StageID iStageID)
	{
		StageInfo info = GameModel.instance.GetStageInfo(iStageID);
		
		if(info.stageState == StageState.Unlocked)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			PlayScene.instance.SelectStage(iStageID);
			GameModel.instance.saveModel.SetNeedToSavePlayerModel();
			foreach(StageMenuItemScript item in stageItems.Values)
			{
				item.SetSelected(item.stageID == iStageID);
			}
		}
		else if(info.stageState == StageState.Locked)
		{
			if(GameModel.instance.stageModel.BuyStage(iStageID))
			{
				SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
				stageItems[iStageID].Refresh();
			}
		}
		else if(info.stageState == StageState.Constructing)
		{
			if(GameModel.instance.stageModel.SpeedUpStage(iStageID))
			{
				SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
				stageItems[iStageID].Refresh();
			}
		}
	}
	
	public void UpdateStageMenuIconTimer(StageID iStageID, string iTimer)
	{
		if(stageItems.ContainsKey(iStageID))
		{
			stageItems[iStageID].SetTimer(iTimer);
		}
	}
	
	private void DoneArrivingStageHandler(StageInfo iStageInfo)
	{
		if(stageItems.ContainsKey(iStageInfo.stageID))
		{
			stageItems[iStageInfo.stageID].Refresh();
		}
		HUD.instance.narrator.PlayMessage(NarratorMessageID.NotificationStageAssembled);
	}
	
//-----------------
// BOSS TAB
//-----------------
	/// <summary>
	/// Rebuilds the boss list: one item for each of the player's boss profiles, iSelectedBoss
	/// marked, and the new-boss item last.
	/// </summary>
	public void UpdateScrollListBoss(BossCustomizationProfile iSelectedBoss)
	{
		bossScrollList.ClearList(true);
		bossItems.Clear();
		
		BossModel bossModel = GameModel.instance.bossModel;
		for(int i = 0; i < bossModel.GetTotalBossCustomizationProfiles(); i++)
		{
			BossCustomizationProfile profile = bossModel.GetBossCustomizationProfile(i);
			GameObject itemGO = CreateListItem(bossScrollList, HUD.instance.prefabBossMenuItem, "BossContainer" + i);
			BossMenuItemScript item = itemGO.GetComponent<BossMenuItemScript>();
			item.InitScript(profile, BossMenuItemClickedHandler, BossMenuItemEditClickedHandler);
			item.SetSelected(profile == iSelectedBoss);
			bossItems.Add(item);
		}
		
		GameObject newItemGO = CreateListItem(bossScrollList, HUD.instance.prefabBossMenuItemNew, "BossContainerNew");
		newItemGO.name = "Boss_New";
		BossMenuItemNewScript newItem = newItemGO.GetComponent<BossMenuItemNewScript>();
		newItem.InitScript(BossMenuItemNewClickedHandler);
		newItem.SetNewBossButton();
	}
	
	/// <summary>
	/// Only the selected boss can be edited, so only its item shows the edit button.
	/// </summary>
	public void RefreshBossEditButton(int iBossIndex)
	{
		foreach(BossMenuItemScript item in bossItems)
		{
			item.ShowEditButton(item.bossIndex == iBossIndex);
		}
	}
	
	private void BossMenuItemClickedHandler(int iBossIndex)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		if(GameModel.instance.bossModel.currentSelectedBoss.bossIndex != iBossIndex)
		{
			SelectBoss(iBossIndex);
		}
	}
	
	/// <summary>
	/// Makes profile iBossIndex the current boss: the choice is kept in the player's info and the
	/// boss in the stage is switched to it. A dead boss stays dead, as when the customization menu
	/// closes.
	/// </summary>
	public void SelectBoss(int iBossIndex)
	{
		GameModel.instance.saveModel.SetNeedToSaveBossModel();
		GameModel.instance.bossModel.SetSelectedBossCustomizationProfile(iBossIndex);
		GameModel.instance.playerModel.playerInfo.lastSelectedBossIndex = iBossIndex;
		
		if(PlayScene.instance.GetCurrentBoss().IsBossDead())
		{
			PlayScene.instance.setInitExpression = false;
			PlayScene.instance.GetCurrentBoss().SetBossHealthTo(PlayScene.instance.GetBossMaxHP());
			PlayScene.instance.SwitchBoss();
			PlayScene.instance.SetBossStateToDead();
		}
		else
		{
			PlayScene.instance.SwitchBoss();
		}
		
		UpdateScrollListBoss(GameModel.instance.bossModel.currentSelectedBoss);
		RefreshBossEditButton(iBossIndex);
	}
	
	private void BossMenuItemNewClickedHandler()
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		HUD.instance.OpenBuyBossPanel();
	}
	
	private void BossMenuItemEditClickedHandler(int iBossIndex)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		ShowBossEditPanel();
		HUD.instance.OpenBossCustomizationMenu();
	}
	
	/// <summary>
	/// The HUD's boss customization button: the main menu opens on the Boss tab and the current boss
	/// is edited there, as his edit button does.
	/// </summary>
	private void EditCurrentBoss()
	{
		HUD.instance.OpenMainMenuToTab(HUDTab.Boss);
		BossMenuItemEditClickedHandler(GameModel.instance.bossModel.currentSelectedBoss.bossIndex);
	}
	
//-----------------
// BOSS EDIT PANEL
//-----------------
	private void FillCustomizeBossScrollLists()
	{
		customizeBossItems = new List<BossCustomizationMenuItemScript>[CUSTOMIZE_BOSS_CATEGORIES.Length];
		for(int listIndex = 0; listIndex < CUSTOMIZE_BOSS_CATEGORIES.Length; listIndex++)
		{
			BossCustomizationCategory category = CUSTOMIZE_BOSS_CATEGORIES[listIndex];
			customizeBossItems[listIndex] = new List<BossCustomizationMenuItemScript>();
			
			BossCustomizationInfo[] infoArray = GameModel.instance.bossModel.GetBossCustomizationList(category);
			for(int i = 0; i < infoArray.Length; i++)
			{
				if(infoArray[i].isRatedR && !GameModel.isRatedR)
				{
					continue;
				}
				
				GameObject itemGO = CreateListItem(customizeBossScrollList[listIndex], HUD.instance.prefabBossCustomizationMenuItem, "CustomizationContainer" + i);
				BossCustomizationMenuItemScript item = itemGO.GetComponent<BossCustomizationMenuItemScript>();
				// Items are numbered from 1 in the list, so the item's scrollIndex is its place in
				// customizeBossItems.
				int scrollIndex = customizeBossItems[listIndex].Count + 1;
				customizeBossItems[listIndex].Add(item);
				InitCustomizationItem(item, infoArray[i], scrollIndex);
				itemGO.name = category + "_" + GetCustomizationIDName(infoArray[i]);
			}
		}
	}
	
	private void InitCustomizationItem(BossCustomizationMenuItemScript iItem, BossCustomizationInfo iInfo, int iScrollIndex)
	{
		switch(iInfo.bossCustomizationCategory)
		{
		case BossCustomizationCategory.BossBase:
			iItem.InitScriptForBodyBase(iInfo.GetBossBaseID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Clothing:
			iItem.InitScriptForClothing(iInfo.GetClothingID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Shoe:
			iItem.InitScriptForShoe(iInfo.GetShoeID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Beard:
			iItem.InitScriptForBeard(iInfo.GetBeardID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Eye:
			iItem.InitScriptForEye(iInfo.GetEyeID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Glasses:
			iItem.InitScriptForGlasses(iInfo.GetGlassesID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Hair:
			iItem.InitScriptForHair(iInfo.GetHairID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Mouth:
			iItem.InitScriptForMouth(iInfo.GetMouthID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Nose:
			iItem.InitScriptForNose(iInfo.GetNoseID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		case BossCustomizationCategory.Hat:
			iItem.InitScriptForHat(iInfo.GetHatID(), iScrollIndex, BossCustomizationMenuItemClickedHandler);
			break;
		}
	}
	
	/// <summary>
	/// The name of the item's id in its own category, for example "JoeHair" for a hair item.
	/// </summary>
	private string GetCustomizationIDName(BossCustomizationInfo iInfo)
	{
		switch(iInfo.bossCustomizationCategory)
		{
		case BossCustomizationCategory.BossBase:
			return iInfo.GetBossBaseID().ToString();
		case BossCustomizationCategory.Clothing:
			return iInfo.GetClothingID().ToString();
		case BossCustomizationCategory.Shoe:
			return iInfo.GetShoeID().ToString();
		case BossCustomizationCategory.Beard:
			return iInfo.GetBeardID().ToString();
		case BossCustomizationCategory.Eye:
			return iInfo.GetEyeID().ToString();
		case BossCustomizationCategory.Glasses:
			return iInfo.GetGlassesID().ToString();
		case BossCustomizationCategory.Hair:
			return iInfo.GetHairID().ToString();
		case BossCustomizationCategory.Mouth:
			return iInfo.GetMouthID().ToString();
		case BossCustomizationCategory.Nose:
			return iInfo.GetNoseID().ToString();
		case BossCustomizationCategory.Hat:
			return iInfo.GetHatID().ToString();
		}
		return string.Empty;
	}
	
	private int GetCustomizeBossListIndex(BossCustomizationCategory iCategory)
	{
		return System.Array.IndexOf(CUSTOMIZE_BOSS_CATEGORIES, iCategory);
	}
	
	/// <summary>
	/// Takes the place of the tab panels while the boss customization menu is open. The profile
	/// is kept as it is now, so that what is only tried on can be taken off again.
	/// </summary>
	private void ShowBossEditPanel()
	{
		weaponPanelGO.SetActive(false);
		stagePanelGO.SetActive(false);
		bossPanelGO.SetActive(false);
		storePanelGO.SetActive(false);
		bossEditPanelGO.SetActive(true);
		isInBossEditPanel = true;
		
		BossCustomizationProfile p = GameModel.instance.bossModel.currentSelectedBoss;
		profileBeforeEdit = new BossCustomizationProfile(p.bossBaseID, p.bossVoiceID, p.clothingID, p.shoeID, p.beardID, p.eyeID,
		                                                 p.hairID, p.mouthID, p.noseID, p.hatID, p.glassesID, p.bossName, p.bossIndex);
		SelectCustomizeBossCategory(0);
	}
	
	/// <summary>
	/// What the boss wears and is not bought is put back to what he wore before the edit.
	/// </summary>
	private void LeaveBossEditPanel()
	{
		isInBossEditPanel = false;
		GameModel.instance.saveModel.SetNeedToSaveBossModel();
		if(selectedCustomizationItem != null)
		{
			selectedCustomizationItem.HideBuyIcon();
			selectedCustomizationItem = null;
		}
		
		BossModel bossModel = GameModel.instance.bossModel;
		BossCustomizationProfile p = bossModel.currentSelectedBoss;
		BossHandler bossHandler = PlayScene.instance.GetComponent<BossHandler>();
		
		if(!IsCustomizationBought(bossModel.allBossBaseInfo, p.bossBaseID)) bossHandler.SetBossBase(profileBeforeEdit.bossBaseID);
		if(!IsCustomizationBought(bossModel.allClothingInfo, p.clothingID)) bossHandler.SetBossClothing(profileBeforeEdit.clothingID);
		if(!IsCustomizationBought(bossModel.allShoeInfo, p.shoeID)) bossHandler.SetBossShoes(profileBeforeEdit.shoeID);
		if(!IsCustomizationBought(bossModel.allBeardInfo, p.beardID)) bossHandler.SetBossBeard(profileBeforeEdit.beardID);
		if(!IsCustomizationBought(bossModel.allEyeInfo, p.eyeID)) bossHandler.SetBossEye(profileBeforeEdit.eyeID);
		if(!IsCustomizationBought(bossModel.allHairInfo, p.hairID)) bossHandler.SetBossHair(profileBeforeEdit.hairID);
		if(!IsCustomizationBought(bossModel.allMouthInfo, p.mouthID)) bossHandler.SetBossMouth(profileBeforeEdit.mouthID);
		if(!IsCustomizationBought(bossModel.allNoseInfo, p.noseID)) bossHandler.SetBossNose(profileBeforeEdit.noseID);
		if(!IsCustomizationBought(bossModel.allHatInfo, p.hatID)) bossHandler.SetBossHat(profileBeforeEdit.hatID);
		if(!IsCustomizationBought(bossModel.allGlassesInfo, p.glassesID)) bossHandler.SetBossGlasses(profileBeforeEdit.glassesID);
	}
	
	/// <summary>
	/// What the boss wears where it is bought, and what he wore before the edit elsewhere.
	/// </summary>
	private BossCustomizationProfile KeptProfile()
	{
		BossModel bossModel = GameModel.instance.bossModel;
		BossCustomizationProfile p = bossModel.currentSelectedBoss, b = profileBeforeEdit;
		return new BossCustomizationProfile(
			IsCustomizationBought(bossModel.allBossBaseInfo, p.bossBaseID) ? p.bossBaseID : b.bossBaseID, b.bossVoiceID,
			IsCustomizationBought(bossModel.allClothingInfo, p.clothingID) ? p.clothingID : b.clothingID,
			IsCustomizationBought(bossModel.allShoeInfo, p.shoeID) ? p.shoeID : b.shoeID,
			IsCustomizationBought(bossModel.allBeardInfo, p.beardID) ? p.beardID : b.beardID,
			IsCustomizationBought(bossModel.allEyeInfo, p.eyeID) ? p.eyeID : b.eyeID,
			IsCustomizationBought(bossModel.allHairInfo, p.hairID) ? p.hairID : b.hairID,
			IsCustomizationBought(bossModel.allMouthInfo, p.mouthID) ? p.mouthID : b.mouthID,
			IsCustomizationBought(bossModel.allNoseInfo, p.noseID) ? p.noseID : b.noseID,
			IsCustomizationBought(bossModel.allHatInfo, p.hatID) ? p.hatID : b.hatID,
			IsCustomizationBought(bossModel.allGlassesInfo, p.glassesID) ? p.glassesID : b.glassesID,
			b.bossName, b.bossIndex);
	}
	
	/// <summary>
	/// An id without a row in the customization table, such as None, counts as bought.
	/// </summary>
	private bool IsCustomizationBought<T>(Dictionary<T, BossCustomizationInfo> iAllInfo, T iID)
	{
		return !iAllInfo.ContainsKey(iID) || iAllInfo[iID].isBought;
	}
	
	private void CustomizeBossCategoryButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		for(int i = 0; i < customizeBossCategoryButton.Length; i++)
		{
			if(customizeBossCategoryButton[i] == iButton)
			{
				SelectCustomizeBossCategory(i);
			}
		}
	}
	
	private void SelectCustomizeBossCategory(int iListIndex)
	{
		foreach(UIScrollList scrollList in customizeBossScrollList)
		{
			scrollList.transform.localPosition = SCROLL_CUSTOMIZE_BOSS_LIST_OUT_POS;
		}
		customizeBossScrollList[iListIndex].transform.localPosition = SCROLL_CUSTOMIZE_BOSS_LIST_IN_POS;
	}
	
	/// <summary>
	/// The boss wears the picked item at once. A locked item opens the locked customization panel,
	/// whose faster button buys it with diamonds; an unlocked one not yet bought shows the buy
	/// button of the boss customization menu.
	/// </summary>
	private void BossCustomizationMenuItemClickedHandler(BossCustomizationCategory iCategory, int iScrollIndex)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		
		if(selectedCustomizationItem != null)
		{
			selectedCustomizationItem.HideBuyIcon();
		}
		selectedCustomizationItem = customizeBossItems[GetCustomizeBossListIndex(iCategory)][iScrollIndex];
		BossCustomizationInfo info = selectedCustomizationItem.GetInfo();
		
		if(info.isNew)
		{
			info.IsNew(false);
			selectedCustomizationItem.HideNewIcon();
		}
		
		WearCustomization(info);
		
		BossCustomizationMenuScript bossCustomizationMenu = HUD.instance.bossCustomizationMenu;
		bossCustomizationMenu.bossIcon.InitScript(GameModel.instance.bossModel.currentSelectedBoss);
		
		if(!info.isUnlocked)
		{
			bossCustomizationMenu.HideBuyButton();
			bossCustomizationMenu.PlayLockedAnim();
			HUD.instance.OpenLockedCustomizationPanel(info.levelToUnlock, info.GetInstantDiamondBuyCost());
		}
		else if(!info.isBought)
		{
			selectedCustomizationItem.ShowBuyIcon();
			if(info.IsCostDiamonds())
			{
				bossCustomizationMenu.ShowBuyButton(false, info.costDiamond);
			}
			else
			{
				bossCustomizationMenu.ShowBuyButton(true, info.costCoin);
			}
		}
		else
		{
			bossCustomizationMenu.HideBuyButton();
		}
	}
	
	private void WearCustomization(BossCustomizationInfo iInfo)
	{
		BossHandler bossHandler = PlayScene.instance.GetComponent<BossHandler>();
		switch(iInfo.bossCustomizationCategory)
		{
		case BossCustomizationCategory.BossBase:
			bossHandler.SetBossBase(iInfo.GetBossBaseID());
			break;
		case BossCustomizationCategory.Clothing:
			bossHandler.SetBossClothing(iInfo.GetClothingID());
			break;
		case BossCustomizationCategory.Shoe:
			bossHandler.SetBossShoes(iInfo.GetShoeID());
			break;
		case BossCustomizationCategory.Beard:
			bossHandler.SetBossBeard(iInfo.GetBeardID());
			break;
		case BossCustomizationCategory.Eye:
			bossHandler.SetBossEye(iInfo.GetEyeID());
			break;
		case BossCustomizationCategory.Glasses:
			bossHandler.SetBossGlasses(iInfo.GetGlassesID());
			break;
		case BossCustomizationCategory.Hair:
			bossHandler.SetBossHair(iInfo.GetHairID());
			break;
		case BossCustomizationCategory.Mouth:
			bossHandler.SetBossMouth(iInfo.GetMouthID());
			break;
		case BossCustomizationCategory.Nose:
			bossHandler.SetBossNose(iInfo.GetNoseID());
			break;
		case BossCustomizationCategory.Hat:
			bossHandler.SetBossHat(iInfo.GetHatID());
			break;
		}
	}
	
	/// <summary>
	/// The price and currency come from the item itself (BossModel.PurchaseCustomization);
	/// iIsCoin is the currency the buy button shows.
	/// </summary>
	public void BuySelectedCustomization(bool iIsCoin)
	{
		PurchaseSelectedCustomization(false);
	}
	
	/// <summary>
	/// Buys the selected item at once for diamonds, whatever the player's level.
	/// </summary>
	public void BuySelectedCustomizationWithDiamond()
	{
		PurchaseSelectedCustomization(true);
	}
	
	private void PurchaseSelectedCustomization(bool iInstantDiamondBuy)
	{
		if(selectedCustomizationItem == null)
		{
			return;
		}
		
		// Too few coins or diamonds: the funding panel opens and nothing is spent.
		if(GameModel.instance.bossModel.PurchaseCustomization(selectedCustomizationItem.GetInfo(), iInstantDiamondBuy))
		{
			SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
			GameModel.instance.saveModel.SetNeedToSaveBossModel();
			// What is bought stays on when the edit panel is left.
			profileBeforeEdit = KeptProfile();
			selectedCustomizationItem.HideLockedIcon();
			selectedCustomizationItem.HideBuyIcon();
			selectedCustomizationItem.HideTag();
			HUD.instance.bossCustomizationMenu.HideBuyButton();
		}
	}
	
	public void ShowNewIconCustomizationCategory(BossCustomizationCategory iCategory)
	{
		customizeBossCategoryNewIcon[GetCustomizeBossListIndex(iCategory)].SetActive(true);
	}
	
	/// <summary>
	/// The category keeps its new icon while any of its items is still new.
	/// </summary>
	public void CheckNewIconCustomizationCategory(BossCustomizationCategory iCategory)
	{
		int listIndex = GetCustomizeBossListIndex(iCategory);
		bool hasNew = false;
		foreach(BossCustomizationMenuItemScript item in customizeBossItems[listIndex])
		{
			if(item.GetInfo().isNew)
			{
				hasNew = true;
			}
		}
		customizeBossCategoryNewIcon[listIndex].SetActive(hasNew);
	}
	
//-----------------
// STORE TAB
//-----------------
	/// <summary>
	/// The packs are listed the first time the store is shown, when the store's products are set
	/// up. Showing the store may start an IAP sale (IAPModel.SetBankHasBeenShown).
	/// </summary>
	private void LoadStoreTab()
	{
		if(bankItems.Count == 0)
		{
			for(int i = 0; i < GHConst.IAP_TYPE_COUNT; i++)
			{
				GameObject itemGO = CreateListItem(bankScrollList, prefabBankMenuItem, "BankContainer" + i);
				BankMenuItemScript item = itemGO.GetComponent<BankMenuItemScript>();
				item.InitScript((IAPItem)i, BankMenuItemClickedHandler);
				bankItems.Add(item);
			}
		}
		else
		{
			RefreshBankItems();
		}
		IAPModel.instance.SetBankHasBeenShown();
	}
	
	private void RefreshBankItems()
	{
		foreach(BankMenuItemScript item in bankItems)
		{
			item.Refresh();
		}
	}
	
	private void BankMenuItemClickedHandler(IAPItem iIAPItem)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		IAPModel.instance.PurchaseIAP(iIAPItem, IAPConvertType.IAPStore, "Bank");
	}
	
	private void IAPLoadedHandler()
	{
		RefreshBankItems();
	}
	
	private void IAPSalesStateChangedHandler(bool iIsIAPSalesOn, bool iIsFirstTimeBonus)
	{
		RefreshBankItems();
		if(!iIsIAPSalesOn)
		{
			salesTimerText.Text = string.Empty;
		}
	}
	
	private void IAPSalesTickHandler(System.TimeSpan iTimeLeft)
	{
		salesTimerText.Text = GHTool.ShowTimeSpan(iTimeLeft);
	}
	
//-----------------
// LANGUAGE
//-----------------
	private void UpdateLanguage(Language iLanguage)
	{
		rankText.Text = string.Empty;
		GameModel.instance.fontModel.SetDefaultMyriadFont(rankText);
		UpdateXPBar();
	}
}
