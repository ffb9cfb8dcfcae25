/*
 * Moves a launcher to the player's touch, flips its image to face the boss and turns it toward the
 * boss body; lifting the touch parks it off screen. Each created tadpole starts at the mouth. It
 * is launched toward a random point on the line from boss body to head, either straight or swung
 * by arcAngle up or down. The chosen punch type and a sideways steering direction are passed to
 * the TadPoleWeaponScript, which uses them to curve the flight.
 */
using UnityEngine;

public class TadPoleWeaponManager : WeaponManager {
	public GameObject image;
	public Transform mouth;
	public float maxArcableDistance = 15f;
	public float arcAngle = 55f;
	protected BossScript boss;
	
	protected override void Start(){
		base.Start();
		boss = PlayScene.instance.GetBoss();
	}
	
	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType){
		base.WeaponManagerAction (iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		if (boss == null){
			boss = PlayScene.instance.GetBoss();
		}
		if((iTouchType == TouchType.OnBegan || iTouchType == TouchType.OnMoved) && boss != null){
			gameObject.gameObject.transform.position = iEndedPos;
			// Right of the boss the image's y scale is kept positive, and left of it negative. The
			// sign is flipped only when it disagrees, so repeated move events don't toggle it back
			// and forth.
			if ((transform.position.x > boss.bodyTransform.position.x)){
				if (image.transform.localScale.y < 0){
					Vector3 newScale = image.transform.localScale;
					newScale.y *= -1;
					image.transform.localScale = newScale;
				}
			}else{
				if (image.transform.localScale.y > 0){
					Vector3 newScale = image.transform.localScale;
					newScale.y *= -1;
					image.transform.localScale = newScale;
				}
			}
            Quaternion lookAt = Quaternion.LookRotation(boss.body.transform.position - gameObject.transform.position,new Vector3(0,0,-1));
            lookAt.x = 0;
            lookAt.y = 0;
            // Slerp by deltaTime times 8 eases the turn over several touch events instead of
            // snapping. Zeroing x and y keeps only the z part of the look rotation.
            gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, lookAt, Time.deltaTime * 8f);
		}else if (iTouchType == TouchType.OnEnded){
			gameObject.gameObject.transform.position = GHConst.POS_OFF_SCREEN;
		}
	}
	
	protected override WeaponScript CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
		WeaponScript weaponScript = null;
		int tmpWeaponLevel = GetWeaponLevel();
		
		GameObject tmpGO = null;
		if (registerWeapon){
			tmpGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		}else{
			tmpGO = (GameObject) Instantiate(weaponPrefab);
		}
		
		if (tmpGO != null){
			weaponScript = tmpGO.GetComponent<WeaponScript>();
			weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
			
			// The count goes up before the boss check; without a boss the weapon is destroyed,
			// which takes the count back down.
			currentWeaponCount ++;
			
			if (boss == null){
				boss = PlayScene.instance.GetBoss();
			}
			
			if (boss == null){
				Destroy(tmpGO);
				return null;
			}
			
			Vector3 endPos = boss.head.transform.position;
			Vector3 mouthPos = mouth.position;
			
			//create weapon
			weaponScript.InitWeaponScript(mouthPos, tmpWeaponLevel);
			
			if (isCustomizable){
				weaponScript.InitializeCustomization(currentSkin);
			}
			
			// iEndedPos is passed as the launch vector, but LaunchWeapon doesn't read it and aims
			// at the boss instead.
			LaunchWeapon(weaponScript, iEndedPos, iLaunchForce, tapToAutoAim);
		}
		
		return weaponScript;
	}
	
	protected override void LaunchWeapon (WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim){
		Vector3 launchVector = Vector3.zero;
		Vector3 adjustedLaunchVector = Vector3.zero;
		
		if (boss == null){
			boss = PlayScene.instance.GetBoss();
		}
		
		if (boss == null){
			return;
		}
		
		// Random.value picks a point between body and head. For example, 0.5 with the body at
		// (0,0) and the head at (0,2) aims at (0,1).
		Vector3 targetVector = ((boss.head.transform.position - boss.body.transform.position) * Random.value) + boss.body.transform.position;
		Vector3 origin = iWeaponScript.transform.position;
		launchVector = (targetVector - origin);
		
		// Range(0, 3) returns 0, 1 or 2 with equal odds, so each branch below is taken a third of
		// the time.
		int hit = Random.Range(0, 3);
		
		if (hit == 0) {
			adjustedLaunchVector = Quaternion.Euler(0f, 0f, arcAngle) * launchVector;
			 ((TadPoleWeaponScript)iWeaponScript).setPunchType(TadPoleWeaponScript.PunchType.Up);
		}else if (hit == 1) {
			adjustedLaunchVector = launchVector;
			((TadPoleWeaponScript)iWeaponScript).setPunchType(TadPoleWeaponScript.PunchType.Straight);
		}else if (hit == 2){
			adjustedLaunchVector = Quaternion.Euler(0f, 0f, arcAngle * -1f) * launchVector;
			((TadPoleWeaponScript)iWeaponScript).setPunchType(TadPoleWeaponScript.PunchType.Down);
		}
		
		((TadPoleWeaponScript)iWeaponScript).setAdjustmentDirection(launchVector, adjustedLaunchVector);

		// The direction is normalized, so the impulse depends on iLaunchForce alone, not on the
		// distance to the boss.
		iWeaponScript.GetComponent<Rigidbody>().AddForce(adjustedLaunchVector.normalized * iLaunchForce, ForceMode.Impulse);
		
		Quaternion lookAt = Quaternion.LookRotation(adjustedLaunchVector, new Vector3(0, 0, -1));
		lookAt.x = 0;
		lookAt.y = 0;
		iWeaponScript.transform.rotation = lookAt;
	}
}
