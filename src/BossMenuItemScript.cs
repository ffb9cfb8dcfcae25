/*
 * Shows one saved boss profile as a list entry. InitScript stores the profile, fills the icon and
 * name, and starts the entry unselected with the edit button hidden. It routes taps on the click
 * area and edit button to delegates that report the profile's boss index. The owning list drives
 * selection through SetSelected and ShowEditButton. The name is redrawn on each language change
 * until OnDestroy drops the static subscription.
 */
using UnityEngine;

/// <summary>
/// One of the player's boss profiles in the boss list of the main menu. The selected profile shows
/// the edit button that opens the boss customization menu.
/// </summary>
public class BossMenuItemScript : MonoBehaviour {

	public delegate void BossMenuItemClickedDelegate(int iBossIndex);
	public BossMenuItemClickedDelegate bossMenuItemClickedDelegate;
	public BossMenuItemClickedDelegate bossMenuItemEditClickedDelegate;

	public UIButton clickArea;
	public UIButton editButton;
	public CustomBossIconScript bossIcon;
	public SpriteText displayName;
	public GameObject selectedGO;
	
	private BossCustomizationProfile profile;
	
	public int bossIndex
	{
		get;
		private set;
	}
	
	public void InitScript(BossCustomizationProfile iBCP, BossMenuItemClickedDelegate iBossMenuItemClickedDelegate,
	                       BossMenuItemClickedDelegate iBossMenuItemEditClickedDelegate)
	{
		profile = iBCP;
		bossIndex = iBCP.bossIndex;
		// For example, boss index 3 names the object "Boss_3".
		gameObject.name = "Boss_" + bossIndex;
		
		bossIcon.InitScript(iBCP);
		SetSelected(false);
		ShowEditButton(false);
		
		bossMenuItemClickedDelegate += iBossMenuItemClickedDelegate;
		bossMenuItemEditClickedDelegate += iBossMenuItemEditClickedDelegate;
		clickArea.AddInputDelegate(BossMenuItemHandler);
		editButton.AddInputDelegate(EditButtonHandler);
		
		// A static delegate keeps this item reachable, so OnDestroy must unsubscribe. The direct
		// call sets the label for the current language at once.
		GameModel.changedLanguageDelegate += UpdateLanguage;
		UpdateLanguage(GameModel.language);
	}
	
	public void SetSelected(bool iIsSelected)
	{
		selectedGO.SetActive(iIsSelected);
	}
	
	public void ShowEditButton(bool iIsShown)
	{
		editButton.gameObject.SetActive(iIsShown);
	}
	
	private void BossMenuItemHandler(ref POINTER_INFO ptr)
	{
		// Only taps count; all other pointer events are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && bossMenuItemClickedDelegate != null)
		{
			bossMenuItemClickedDelegate(bossIndex);
		}
	}
	
	private void EditButtonHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && bossMenuItemEditClickedDelegate != null)
		{
			bossMenuItemEditClickedDelegate(bossIndex);
		}
	}
	
	void OnDestroy()
	{
		GameModel.changedLanguageDelegate -= UpdateLanguage;
	}
	
	private void UpdateLanguage(Language iLanguage)
	{
		displayName.Text = string.Empty;
		GameModel.instance.fontModel.SetHUDBossIconFont(displayName);
		displayName.Text = profile.bossName;
	}
}
