using UnityEngine;

/// <summary>
/// One weapon in a weapon list of the main menu. It shows the weapon's state: its price while
/// locked (or the parts it still needs), the time left while it is assembled, its upgrade price in
/// upgrade mode, and whether it is the selected or a new weapon.
/// </summary>
public class WeaponMenuItemScript : MonoBehaviour {

	public delegate void WeaponMenuItemClickedDelegate(WeaponID iWeaponID);
	public WeaponMenuItemClickedDelegate weaponMenuItemClickedDelegate;

	public UIButton clickArea;
	public tk2dSprite weaponIcon;
	public SpriteText nameText;
	public GameObject lockedGO;
	public GameObject costGO;
	public tk2dSprite costIcon;
	public SpriteText costText;
	public SpriteText timerText;
	public GameObject selectedGO;
	public GameObject newIconGO;
	
	private WeaponInfo info;
	private string COIN_ICON = "menuCoinIcon";
	
	public WeaponID weaponID
	{
		get;
		private set;
	}
	
	public void InitScript(WeaponID iWeaponID, WeaponMenuItemClickedDelegate iWeaponMenuItemClickedDelegate)
	{
		weaponID = iWeaponID;
		info = GameModel.instance.GetWeaponInfo(iWeaponID);
		gameObject.name = "Weapon_" + iWeaponID;
		
		// Weapon icons are named after the weapon, for example "AK47Icon".
		GHTool.ChangeSprite(weaponIcon, iWeaponID + "Icon");
		SetSelected(false);
		Refresh();
		
		weaponMenuItemClickedDelegate += iWeaponMenuItemClickedDelegate;
		clickArea.AddInputDelegate(WeaponMenuItemHandler);
		
		info.updatedWeaponLevelDelegate += UpdatedWeaponLevelHandler;
		GameModel.changedLanguageDelegate += UpdateLanguage;
		UpdateLanguage(GameModel.language);
	}
	
	public void Refresh()
	{
		bool isInUpgradeMode = HUD.instance.mainMenu.isInUpgradeMode;
		
		newIconGO.SetActive(info.isWeaponNew);
		timerText.Text = string.Empty;
		
		if(info.weaponLevel == WeaponLevel.Locked)
		{
			lockedGO.SetActive(true);
			costGO.SetActive(true);
			if(info.requiresParts)
			{
				costText.Text = GetPartsText();
			}
			else
			{
				GHTool.ChangeSprite(costIcon, COIN_ICON);
				costText.Text = info.costCoin + string.Empty;
			}
		}
		else if(info.weaponLevel == WeaponLevel.Assembling || info.weaponLevel == WeaponLevel.ToBeCollected)
		{
			lockedGO.SetActive(true);
			costGO.SetActive(false);
			timerText.Text = GHTool.ShowTimeSpan(info.GetAssembleTimeLeft());
		}
		else
		{
			lockedGO.SetActive(false);
			// In upgrade mode an unlocked weapon shows what its upgrade costs; a maxed one shows
			// nothing more to buy.
			if(isInUpgradeMode && info.weaponLevel == WeaponLevel.Unlocked)
			{
				costGO.SetActive(true);
				GHTool.ChangeSprite(costIcon, COIN_ICON);
				costText.Text = info.costUpgrade + string.Empty;
			}
			else
			{
				costGO.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// For example "2/3 0/1" for a weapon made of two kinds of parts.
	/// </summary>
	private string GetPartsText()
	{
		string result = string.Empty;
		WeaponPartID[] parts = info.GetWeaponPartsID();
		int[] counts = info.GetWeaponPartCounts();
		for(int i = 0; i < parts.Length; i++)
		{
			if(parts[i] != WeaponPartID.none)
			{
				if(result != string.Empty)
				{
					result += " ";
				}
				result += GameModel.instance.weaponModel.GetWeaponPartCount(parts[i]) + "/" + counts[i];
			}
		}
		return result;
	}
	
	public void SetTimer(string iTimer)
	{
		timerText.Text = iTimer;
	}
	
	public void SetSelected(bool iIsSelected)
	{
		selectedGO.SetActive(iIsSelected);
	}
	
	private void WeaponMenuItemHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && weaponMenuItemClickedDelegate != null)
		{
			weaponMenuItemClickedDelegate(weaponID);
		}
	}
	
	private void UpdatedWeaponLevelHandler(WeaponLevel iWeaponLevel)
	{
		Refresh();
	}
	
	void OnDestroy()
	{
		info.updatedWeaponLevelDelegate -= UpdatedWeaponLevelHandler;
		GameModel.changedLanguageDelegate -= UpdateLanguage;
	}
	
	private void UpdateLanguage(Language iLanguage)
	{
		nameText.Text = string.Empty;
		GameModel.instance.fontModel.SetDefaultMyriadFont(nameText);
		nameText.Text = info.GetWeaponName();
	}
}
