using System;
using UnityEngine;

public class KamikazeWeaponManager : WeaponManager 
{
	public float torqueMultiplier = 0.1f;
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		if (iTouchedGO != null)
		{
			Debug.Log(iTouchedGO.gameObject.name);
		}
		
		WeaponScript weapon = null;
		// get the current level
		int tempWeaponLevel = GetWeaponLevel();
		
		// bool to determine whether to create another instance of the weapon
		bool shouldCreateWeapon = false;
		
		// Creation is allowed under the level's cap, when the cap is negative meaning unlimited,
		// or when the cap is not enforced.
		if (currentWeaponCount < maximumCount[tempWeaponLevel] ||
			maximumCount[tempWeaponLevel] < 0 || !maxCountPreventsCreation)
		{
			shouldCreateWeapon = true;
		}
		
		// Over a positive unenforced cap, an older bomb is scheduled for removal after the
		// prefab's destroyTime.
		if (shouldCreateWeapon && maximumCount[tempWeaponLevel] > 0 &&
			currentWeaponCount >= maximumCount[tempWeaponLevel] &&
			!maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null)
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		
		if (shouldCreateWeapon)
		{
			GameObject temp_go = null;
			if (registerWeapon) 
			{
				temp_go = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			}
			else 
			{
				temp_go = Instantiate(weaponPrefab) as GameObject;
			}
			
			if (temp_go != null)
			{
				weapon = temp_go.GetComponent<WeaponScript>();
				weapon.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;
				
				//The instantiation point of the weapon
				Vector3 instantiatePoint = Vector3.zero;
				Vector3 launchVector = Vector3.zero;
				// The spawn corner sits 1.5 orthographic half-heights up and the matching
				// aspect-scaled width across, just beyond the visible edge.
				float topOfScreen = PlayScene.instance.mainCamera.orthographicSize * 1.5f;
				float rightOfScreen = topOfScreen * PlayScene.instance.mainCamera.aspect;
				Vector3 topOfScreenPoint = new Vector3(rightOfScreen, topOfScreen, 0.0f);
				// Touching right of centre mirrors the corner to the left, so bombs come from the
				// opposite side.
				if(iEndedPos.x > 0)
				{
					//flip the top of screen point if in the other side of screen
					topOfScreenPoint.x = -topOfScreenPoint.x;
				}
				// Launch direction is corner-to-touch; e.g. touch (2,0) with corner (−6,7.5) gives
				// (8,−7.5).
				launchVector = iEndedPos - topOfScreenPoint;
				instantiatePoint = topOfScreenPoint;
				weapon.InitWeaponScript(instantiatePoint, GetWeaponLevel());
				
				LaunchWeapon(weapon, launchVector, launchForce, tapToAutoAim);
			}
		}
		
		if (isCustomizable && weapon != null) 
		{
			weapon.InitializeCustomization(currentSkin);
		}
		
		return weapon;
	}
	
	//
	//this launches the weapon
	//
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		Vector3 finalLaunchVector = iLaunchVector;
		
		//if the launch is on the right side, flip the gameobject
		if (finalLaunchVector.x > 0f)
		{
			// A zero-duration scale by (−1,1,1) mirrors the sprite right away.
			GHTool.ScaleBy(iWeaponScript.gameObject, new Vector3(-1, 1, 1), 0f);
		}
		
		// At level 1 a quarter of launches become the hamster variant, thrown with two thirds of
		// the force.
		if (GetWeaponLevel() == 1 && UnityEngine.Random.value < 0.25)
		{
			KamikazeWeaponScript kws = iWeaponScript.gameObject.GetComponent<KamikazeWeaponScript>();
			kws.sendHamster();
			// Launch a little less hard if we send the spinning hamster.
			iLaunchForce /= 1.5f;
		}
		
		iWeaponScript.GetComponent<Rigidbody>().AddForce(finalLaunchVector.normalized * iLaunchForce, ForceMode.Acceleration);
		// Torque scales with launch force so harder throws spin faster.
		iWeaponScript.GetComponent<Rigidbody>().AddTorque(Vector3.forward * iLaunchForce * torqueMultiplier, ForceMode.Acceleration);
		
		// Make the bomb have the right rotation
		Quaternion tempRot = Quaternion.LookRotation(iLaunchVector, new Vector3(0,0,-1));
		// Zeroing x and y leaves a non-normalised quaternion; the intent is a roll about Z only.
		tempRot.x = 0;
		tempRot.y = 0;
		iWeaponScript.transform.rotation = tempRot;
	}
}
