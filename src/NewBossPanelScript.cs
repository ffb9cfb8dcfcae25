using UnityEngine;

/// <summary>
/// The HUD's prefabNewBossPanel, opened from the new-boss item of the boss list. Yes buys a new
/// boss profile for diamondCost diamonds and selects it.
/// </summary>
public class NewBossPanelScript : PanelScript {

	public float diamondCost;
	
	protected override void Start()
	{
		base.Start();
		
		GameModel.changedLanguageDelegate += UpdateLanguage;
		UpdateLanguage(GameModel.language);
	}
	
	protected override void YesButtonHandler(tk2dButton iButton)
	{
		// Too few diamonds: the funding panel opens and the panel stays.
		if(IAPModel.instance.CheckIfHaveEnoughToSpend(true, diamondCost, IAPConvertType.BossCustomization, "NewBoss"))
		{
			SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
			GameModel.instance.SpendDiamonds(diamondCost);
			BossCustomizationProfile newProfile = GameModel.instance.bossModel.AddNewCustomizationProfile(false);
			HUD.instance.mainMenu.SelectBoss(newProfile.bossIndex);
			Destroy(gameObject);
		}
	}
	
	void OnDestroy()
	{
		GameModel.changedLanguageDelegate -= UpdateLanguage;
	}
	
	private void UpdateLanguage(Language iLanguage)
	{
		title.Text = string.Empty;
		description.Text = string.Empty;
		
		FontModel fontModel = GameModel.instance.fontModel;
		fontModel.SetNewBossFont(title);
		fontModel.SetNewBossFont(description);
		
		SetTitle(Localization.GetLocalizedString(163)); //"New Boss"
		SetDescription(((int)diamondCost) + " " + Localization.GetLocalizedString(9));
		SetYesButtonText(Localization.GetLocalizedString(SID.WEAPONSHOP_BUY_UPPER_KEY)); //"BUY"
		SetNoButtonText(Localization.GetLocalizedString(92)); //"No"
	}
}
