/*
 * Mirrors the slingshot and each projectile it creates to face the aim direction, and clears
 * slowNextArrow every time the bow is loaded.
 */
using UnityEngine;

public class SlingshotWeaponManager : BowAndArrowWeaponManager {
    private float flipScale = 1f;

    protected override void RotateBow(Vector3 aimVector)
    {
        base.RotateBow(aimVector);

		// Aiming right or straight up faces +1, and aiming left faces −1.
		flipScale = aimVector.x > 0f ? 1 : -1;
        
		Vector3 localScale = theTransform.localScale;
        theTransform.localScale = new Vector3(flipScale * Mathf.Abs(localScale.x), localScale.y, localScale.z);
    	
	}

    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        WeaponScript weapon = base.CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
        Vector3 localScale = weapon.transform.localScale;
        // The projectile takes the facing of the latest RotateBow call.
        weapon.transform.localScale = new Vector3(flipScale * Mathf.Abs(localScale.x), localScale.y, localScale.z);
        
        return weapon;
    }
    
    protected override void LoadBow()
    {
        base.LoadBow();
        slowNextArrow = false;    
    }
}
