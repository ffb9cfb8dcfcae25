using UnityEngine;

/// <summary>
/// Sits on the root of a weapon icon prefab in the weapon customization menu; every customization
/// zone under it takes the skin picked in the menu.
/// </summary>
public class WeaponCustomizationIconScript : MonoBehaviour {

	public void SwitchSkin(SkinID iSkinID)
	{
		WeaponCustomizationSprite[] sprites = GetComponentsInChildren<WeaponCustomizationSprite>(true);
		foreach(WeaponCustomizationSprite wcs in sprites)
		{
			wcs.SetSkin(iSkinID);
		}
	}
}
