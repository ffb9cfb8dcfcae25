using UnityEngine;

/// <summary>
/// One skin in a skin list of the weapon customization menu. The None item has no skin sprite and
/// no lock.
/// </summary>
public class SkinMenuItemScript : MonoBehaviour {

	public delegate void SkinMenuItemClickedDelegate(SkinID iSkinID);
	public SkinMenuItemClickedDelegate skinMenuItemClickedDelegate;

	public UIButton clickArea;
	public tk2dSprite skinSprite;
	public GameObject selectBox;
	public GameObject lockedGO;
	public SpriteText lockedLevel;
	
	private SkinID skinID;
	
	public void InitScript(SkinID iSkinID, SkinMenuItemClickedDelegate iSkinMenuItemClickedDelegate)
	{
		skinID = iSkinID;
		gameObject.name = "Skin_" + iSkinID;
		
		if(skinID != SkinID.None)
		{
			SkinInfo info = GameModel.instance.skinModel.GetSkinInfo(skinID);
			// Skin preview sprites are named after the skin, for example "Camo1".
			GHTool.ChangeSprite(skinSprite, skinID.ToString());
			
			if(info.IsSkinLocked())
			{
				lockedGO.SetActive(true);
				lockedLevel.Text = info.levelToUnlock + string.Empty;
			}
			else
			{
				lockedGO.SetActive(false);
			}
		}
		
		ToggleSelectBox(false);
		
		skinMenuItemClickedDelegate += iSkinMenuItemClickedDelegate;
		clickArea.AddInputDelegate(SkinMenuItemHandler);
	}
	
	public void ToggleSelectBox(bool iIsOn)
	{
		selectBox.SetActive(iIsOn);
	}
	
	public void UnlockCustomizationIcon()
	{
		lockedGO.SetActive(false);
	}
	
	private void SkinMenuItemHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && skinMenuItemClickedDelegate != null)
		{
			skinMenuItemClickedDelegate(skinID);
		}
	}
}
