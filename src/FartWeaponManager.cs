/*
 * Runs one reusable slash weapon from touch phases. On the first touch begin it creates the weapon
 * off screen. On later begins it plays the creation sound and moves the weapon to the touch point.
 * Moves slash with it, and an end parks it off screen again.
 */
using UnityEngine;

public class FartWeaponManager : WeaponManager 
{	
	/// <summary>
	/// Cached across touches; the "as" cast leaves it null if the created weapon is not a
	/// SlashWeaponScript, so creation is tried again on the next begin.
	/// </summary>
	protected SlashWeaponScript slashWeaponScript;
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, 
        Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType){
		
        WeaponScript weaponScript = null;
		int weaponLevel = GetWeaponLevel();

		GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
        if(weaponGO != null){
            weaponScript = weaponGO.GetComponent<WeaponScript>();
        }
		
		if(weaponScript != null)
			weaponScript.InitWeaponScript(GHConst.POS_OFF_SCREEN, weaponLevel);
			
		if(isCustomizable && weaponScript != null)
			weaponScript.InitializeCustomization(currentSkin);
			
        return weaponScript;
    }
	
    public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, 
        Vector3 iEndedPos, TouchType iTouchType){
		
		if(iTouchType == TouchType.OnBegan){
            if(slashWeaponScript == null)
            {
                slashWeaponScript = CreateWeapon( iTouchedGO, iBeganPos, iEndedPos, 
                    launchForce, iTouchType ) as SlashWeaponScript;
            }
            else if(slashWeaponScript != null)
            {
                if (slashWeaponScript.creationSounds != null)
                {
                    SoundManager.instance.PlaySound(slashWeaponScript.creationSounds, iEndedPos);
                }

                slashWeaponScript.gameObject.transform.position = iEndedPos;
            }
		}
        else if(iTouchType == TouchType.OnMoved)
        {
            if(slashWeaponScript != null)
            {
                slashWeaponScript.DoSlash(iTouchedGO, iBeganPos, iEndedPos);
            }
        }
        else if(iTouchType == TouchType.OnEnded)
        {
            if(slashWeaponScript != null)
            {
                // The weapon is parked rather than destroyed so the next begin reuses it.
                slashWeaponScript.gameObject.transform.position = GHConst.POS_OFF_SCREEN;
            }
        }
    }
}
