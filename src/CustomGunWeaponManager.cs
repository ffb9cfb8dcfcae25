/*
 * Shows the weapon's skin texture on shaderGO's material through "_MainTex2". The skin is read
 * from the weapon model at Start and checked again after every WeaponManagerAction, which updates
 * the material and the model when the skin has changed.
 */
using UnityEngine;


public class CustomGunWeaponManager : GunWeaponManager {


	public GameObject shaderGO; 


	private Texture texture;
	private Material mat;
	private SkinID currentSkin;




	protected override void Start () 
	{
		// Renderer.material gives this renderer its own material instance, so the texture change
		// does not touch other objects that share the material.
		mat = shaderGO.GetComponent<Renderer>().material;

		currentSkin = GameModel.instance.weaponModel.allWeaponInfo[weaponID].skinID;

		texture = GHTool.GetSkinFrom(currentSkin);

		mat.SetTexture("_MainTex2", texture);

		base.Start();
	}

	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);

		SkinID newSkin = GameModel.instance.GetWeaponInfo(weaponID).skinID;

		if(newSkin != currentSkin)
		{
			UpdateSkin(newSkin);
		}
	}

	public void UpdateSkin (SkinID iSkin) {
		currentSkin = iSkin;
		texture = GHTool.GetSkinFrom(iSkin);
		mat.SetTexture("_MainTex2", texture);

		// Writes the skin back to the model, so direct callers of UpdateSkin also persist the
		// choice.
		GameModel.instance.weaponModel.allWeaponInfo[weaponID].SetSkinID(iSkin);
	}

}
