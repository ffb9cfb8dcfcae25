using UnityEngine;

public class StickyBombWeaponManager : WeaponManager {
	/// <summary>
	/// Fires up to three bombs per gesture, limited by the room left under maximumCount for the
	/// current level.
	/// </summary>
	protected override WeaponScript CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		WeaponScript tmpWeaponScript = null;
		int tmpWeaponLevel = GetWeaponLevel();
		
		int bombsToCreate = 0;
		bool create = false;
		
		// When maxCountPreventsCreation is false, creation is allowed even at the cap, and the
		// oldest unlaunched one is removed below.
		if(currentWeaponCount < maximumCount[tmpWeaponLevel] || !maxCountPreventsCreation){
			create = true;
		}
		
		// Example: cap 5, 4 active gives 1 bomb; cap 10, 2 active gives 3. At or over the cap this
		// is zero or negative, so the loop creates nothing unless a slot is freed below.
		bombsToCreate = maximumCount[tmpWeaponLevel] - currentWeaponCount;
		if ((bombsToCreate) > 3){
			bombsToCreate = 3;
		}
		
		if (create && currentWeaponCount >= maximumCount[tmpWeaponLevel] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null){
			//turn off the last orbator not launched
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);	
			// Keeps the count in step with the removed weapon before new ones are added, and the
			// freed slot is filled.
			currentWeaponCount --;
			bombsToCreate ++;
		}
		
		if (create){
			for (int i = 0; i < bombsToCreate; i++){
				//instantiate new scene object
				GameObject tmpGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
				if (tmpGO != null){
					tmpWeaponScript = tmpGO.GetComponent<WeaponScript>();
					tmpWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
					
					currentWeaponCount ++;
					
					Vector3 endPos = iEndedPos;
				
					//create weapon
					tmpWeaponScript.InitWeaponScript(endPos + Vector3.right * 0.2f * (i - 1), GetWeaponLevel());
					
					if (isCustomizable && tmpWeaponScript != null){
						tmpWeaponScript.InitializeCustomization(currentSkin);
					}
					
					Vector3 launchVector = iEndedPos - iBeganPos;
					// A tap with almost no drag drops the bombs downward, spread sideways; a drag
					// fans them at +25, 0 and -25 degrees around the drag direction.
					if (launchVector.sqrMagnitude < 0.001f){
						LaunchWeapon(tmpWeaponScript, Vector3.down + Vector3.right * 2f * (i - 1), iLaunchForce, tapToAutoAim);
					}else{
						LaunchWeapon(tmpWeaponScript, Quaternion.AngleAxis(-25 * (i - 1), Vector3.forward) * launchVector.normalized, iLaunchForce, tapToAutoAim);
					}
				}
			}
		}
		// Only the last created bomb is returned, or null if none were made.
		return tmpWeaponScript;
	}
	
	protected override void LaunchWeapon (WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim){
		Vector3 rocketLaunchVector = iLaunchVector;
		
		Vector3 rocketLaunchVectorForce = rocketLaunchVector.normalized * iLaunchForce;
		// Exact equality means only an unspread straight-down vector (i = 1 on a tap) gets half
		// force.
		if(rocketLaunchVector == Vector3.down){
			rocketLaunchVectorForce *= .5f;
		}
		
		iWeaponScript.GetComponent<Rigidbody>().AddForce(rocketLaunchVectorForce, ForceMode.Impulse);
		Quaternion lookAt = Quaternion.LookRotation(rocketLaunchVector,new Vector3(0,0,-1));
		lookAt.x = 0;
		lookAt.y = 0;
		iWeaponScript.transform.rotation = lookAt;
	}
}
