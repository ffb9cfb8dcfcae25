using UnityEngine;

/// <summary>
/// A customization zone of a weapon sprite: the skin texture goes into the second texture slot of
/// this sprite's own material, as CustomGunWeaponManager does for the whole gun.
/// </summary>
public class WeaponCustomizationSprite : MonoBehaviour {

	private Material mat;
	
	public void SetSkin(SkinID iSkinID)
	{
		if(mat == null)
		{
			mat = GetComponent<Renderer>().material;
		}
		mat.SetTexture("_MainTex2", GHTool.GetSkinFrom(iSkinID));
	}
}
