/*
 * Weapon manager for a multi-prefab weapon that, on selection, moves the scene's white light
 * controller back and calls SetAlpha with 0.7, and calls it with 0 on deselection.
 */
using UnityEngine;

public class GlowingDiscWeaponManager : MultiPrefabWeaponManager 
{
	public GlowingDiscWeaponManager()
	{
	}
	public override void InitWeaponManager(WeaponID iWeaponID)
	{
		base.InitWeaponManager (iWeaponID);
		// Initialization goes through the selection path, so the light is set up the same way as
		// on a later reselect.
		ReselectWeaponManager ();
	}
	public override void ReselectWeaponManager()
	{
		base.ReselectWeaponManager ();
		PlayScene.instance.whiteLightController.SetPositionBack ();
		PlayScene.instance.whiteLightController.SetAlpha (0.7f, 1f, Color.black);
	}
	public override void DeselectWeaponManager()
	{	
		base.DeselectWeaponManager();
		PlayScene.instance.whiteLightController.SetAlpha (0f, 1f, Color.gray);
	}
}
