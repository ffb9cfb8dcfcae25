/*
 * Reskins this fire-weapon chunk through the first customization sprite found on it or its
 * children, logging an error when none exists.
 */
using UnityEngine;

public class MeteorChunkWeaponScript : MolotovFireScript {

	WeaponCustomizationSprite weaponCustomizationSprite;
	
	public void SetSkin(SkinID skinID) {
		weaponCustomizationSprite = GetComponentInChildren<WeaponCustomizationSprite>();

		if(weaponCustomizationSprite == null) {
			Debug.LogError("WeaponCustomizationSprite not found!!");
			return;
		}

		weaponCustomizationSprite.SetSkin(skinID);
	}
}
