/*
 * Creates seed bombs that start at an upper corner of the view on the side away from the boss,
 * launches them with an impulse and orients them along the launch direction.
 */
using UnityEngine;

public class SeedBombWeaponManager : WeaponManager
{
    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		if( iTouchedGO != null )
		{
			Debug.Log( iTouchedGO.gameObject.name );
		}
		WeaponScript createdWeaponScript = null;
		int weaponLevel =  GetWeaponLevel();
		bool createWeapon = false;
		
		// Creation is allowed below the level's maximum, when the maximum is negative (no limit),
		// or whenever maxCountPreventsCreation is off.
		if( (currentWeaponCount < maximumCount[weaponLevel])  ||  maximumCount[weaponLevel] < 0  ||  !maxCountPreventsCreation )
		{
			createWeapon = true;
		}
		
		// At or over a positive maximum with creation still allowed, WeaponManagerHandler is asked
		// to remove a weapon of this weaponID using the prefab's destroyTime.
		if( (createWeapon)  &&  maximumCount[weaponLevel] > 0  &&  currentWeaponCount >= maximumCount[weaponLevel]  &&  !maxCountPreventsCreation )
		{
			
			if( weaponPrefab.GetComponent<WeaponScript>() != null )
			{
				// force remove an added weapon when max count is reached and max count is not supposed to prevent weapon creation
				WeaponManagerHandler.RemoveWeaponGO( weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime );
			}
		}
		
		if( createWeapon )
		{
			GameObject weaponGO = null;
			
			if( registerWeapon )
			{
				
				weaponGO = WeaponManagerHandler.InstantiateWeapon( weaponPrefab );
				
			}
			else
			{
				weaponGO = (GameObject)GameObject.Instantiate( weaponPrefab );
			}
			
			if( weaponGO != null )
			{
				createdWeaponScript = weaponGO.GetComponent<WeaponScript>();
				// Each created bomb is counted and reports its destruction through
				// DestroyWeaponHandler.
				createdWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount ++;
				
				
				Vector3 launchVector = Vector3.zero;
				Vector3 targetPosition = Vector3.zero;
				
				BossScript boss = PlayScene.instance.GetBoss();
				
				Vector3 bossPos = Vector3.zero;
				if( boss != null )
				{
					bossPos = boss.head.transform.position;
				}
				
				float cameraHeight = PlayScene.instance.mainCamera.orthographicSize;
				float cameraWidth = cameraHeight * PlayScene.instance.mainCamera.aspect;
				
				Vector3 lineToCorner = iEndedPos - bossPos;
				float yOfCameraHeight = lineToCorner.x * (cameraHeight / lineToCorner.y) + bossPos.x;
				
				if( yOfCameraHeight > cameraWidth )
				{
					yOfCameraHeight = cameraWidth;
				}
				else if( yOfCameraHeight < -cameraWidth )
				{
					yOfCameraHeight = -cameraWidth;
				}
				yOfCameraHeight = cameraWidth;
				cameraHeight *= 0.8f;
				
				// The corner lies at x = orthographicSize × aspect and y = 0.8 × orthographicSize;
				// with size 5 and aspect 1.6 that is (8, 4), flipped to (−8, 4) when the boss head
				// is right of centre.
				Vector3 cameraCornerPos = new Vector3( yOfCameraHeight, cameraHeight, 0 );
				
				if( bossPos.x > 0)
				{
					cameraCornerPos.x *= -1;
				}
				
				// In the Aquarium stage the bomb is aimed from the corner at the boss head;
				// elsewhere it is pushed straight sideways, right when the boss is right of centre
				// and left otherwise.
				if( PlayScene.instance.GetCurrentStageID() == StageID.Aquarium )
				{
					launchVector = bossPos - cameraCornerPos;
				}
				else
				{
					launchVector = Vector3.right;
					
					if( bossPos.x <= 0f )
					{
						launchVector = Vector3.left;
					}
				}
				
				targetPosition = cameraCornerPos;
				
				// The corner point is the position handed to InitWeaponScript.
				createdWeaponScript.InitWeaponScript( targetPosition, GetWeaponLevel() );
				
				LaunchWeapon( createdWeaponScript, launchVector, launchForce, tapToAutoAim );
			}
		}
		
		if( isCustomizable  && createdWeaponScript != null )
		{
			createdWeaponScript.InitializeCustomization( currentSkin );
		}
		return createdWeaponScript;
	}
	
    protected override void LaunchWeapon( WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim )
	{
		// this could be made a lot better by calculating the time it takes for a bullet to reach the target
		// based on the weapon speed and the boss's speed.
		// this basic implementation will not predict on the weapon flight time.
		
		Vector3 launchVector = iLaunchVector;
		
		// An impulse of launchForce along the normalised direction; the rotation then keeps only
		// its turn about z.
		iWeaponScript.GetComponent<Rigidbody>().AddForce( launchVector.normalized * iLaunchForce, ForceMode.Impulse );
		Quaternion r = Quaternion.LookRotation(iLaunchVector, new Vector3(0,0,-1));
		r.x =0;
		r.y =0;
		iWeaponScript.transform.rotation = r;
	}
}
