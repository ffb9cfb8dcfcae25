using UnityEngine;

/// <summary>
/// One coin or diamond pack in the store list of the main menu, with the store's title and price
/// and a tag while an IAP sale is on.
/// </summary>
public class BankMenuItemScript : MonoBehaviour {

	public delegate void BankMenuItemClickedDelegate(IAPItem iIAPItem);
	public BankMenuItemClickedDelegate bankMenuItemClickedDelegate;

	public UIButton clickArea;
	public tk2dSprite itemIcon;
	public SpriteText titleText;
	public SpriteText priceText;
	public GameObject salesTagGO;
	
	public IAPItem iapItem
	{
		get;
		private set;
	}
	
	public void InitScript(IAPItem iIAPItem, BankMenuItemClickedDelegate iBankMenuItemClickedDelegate)
	{
		iapItem = iIAPItem;
		gameObject.name = "Bank_" + iIAPItem;
		
		// Pack icons are named after the pack, for example "coins1Icon".
		GHTool.ChangeSprite(itemIcon, iIAPItem + "Icon");
		Refresh();
		
		bankMenuItemClickedDelegate += iBankMenuItemClickedDelegate;
		clickArea.AddInputDelegate(BankMenuItemHandler);
	}
	
	public void Refresh()
	{
		titleText.Text = IAPModel.instance.GetIAPTitle(iapItem);
		priceText.Text = IAPModel.instance.GetIAPFormattedPrice(iapItem);
		salesTagGO.SetActive(IAPModel.instance.isIAPSalesOn);
	}
	
	private void BankMenuItemHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && bankMenuItemClickedDelegate != null)
		{
			bankMenuItemClickedDelegate(iapItem);
		}
	}
}
