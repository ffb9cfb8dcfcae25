using UnityEngine;

/// <summary>
/// Opened by IAPModel.CheckIfHaveEnoughToSpend when the player is short of coins or diamonds. It
/// offers two packs that cover what is missing: the cheapest one and a better-value one.
/// </summary>
public class FundingPanelScript : PanelScript {

	public tk2dButton cheapItemButton;
	public SpriteText cheapItemTitleText;
	public SpriteText cheapItemPriceText;
	public tk2dButton valueItemButton;
	public SpriteText valueItemTitleText;
	public SpriteText valueItemPriceText;
	
	private IAPItem cheapItem;
	private IAPItem valueItem;
	private IAPConvertType iapConvertType;
	private string convertNote;
	
	protected override void Start()
	{
		base.Start();
		
		cheapItemButton.ButtonPressedEvent += CheapItemButtonHandler;
		valueItemButton.ButtonPressedEvent += ValueItemButtonHandler;
	}
	
	public void InitPanel(bool iIsDiamond, float iNeedMore, IAPConvertType iIAPConvertType, string iConversionNote)
	{
		iapConvertType = iIAPConvertType;
		convertNote = iConversionNote;
		
		// The missing amount is rounded up, so 12.5 missing coins ask for 13.
		int needMore = Mathf.CeilToInt(iNeedMore);
		cheapItem = IAPModel.instance.GetCheapItem(!iIsDiamond, needMore);
		valueItem = IAPModel.instance.GetValueItem(!iIsDiamond, needMore);
		
		string currency;
		if(iIsDiamond)
		{
			currency = Localization.GetLocalizedString(9); //"Diamonds"
		}
		else
		{
			currency = Localization.GetLocalizedString(7); //"Coins"
		}
		
		FontModel fontModel = GameModel.instance.fontModel;
		fontModel.SetAlertPanelTitleFont(title);
		fontModel.SetAlertPanelDescriptionFont(description);
		
		SetTitle(Localization.GetLocalizedString("Not enough") + " " + currency);
		SetDescription(Localization.GetLocalizedString("You need") + " " + needMore + " " + currency);
		
		cheapItemTitleText.Text = IAPModel.instance.GetIAPTitle(cheapItem);
		cheapItemPriceText.Text = IAPModel.instance.GetIAPFormattedPrice(cheapItem);
		valueItemTitleText.Text = IAPModel.instance.GetIAPTitle(valueItem);
		valueItemPriceText.Text = IAPModel.instance.GetIAPFormattedPrice(valueItem);
	}
	
	/// <summary>
	/// The panel stays open while the store answers; IAPModel removes it when the pack is granted.
	/// </summary>
	private void CheapItemButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		IAPModel.instance.PurchaseIAP(cheapItem, iapConvertType, convertNote);
	}
	
	private void ValueItemButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		IAPModel.instance.PurchaseIAP(valueItem, iapConvertType, convertNote);
	}
}
