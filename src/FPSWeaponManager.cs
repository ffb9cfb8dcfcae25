/*
 * Drives a first-person weapon view: on start it moves to a device-dependent start position and
 * turns on the FPS camera, and each touch action moves and turns it toward the touch point in the
 * chosen movement style. Creating a weapon spawns a projectile aimed at the touch end point, gives
 * it the collider under that point as its target, and moves it to where the muzzle shows on the
 * main camera. Muzzle particles for the current weapon level follow. The weapon count rises in
 * CreateWeapon and is handed back through DestroyWeaponHandler, which also checks whether the
 * manager can go.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Picks which branch WeaponManagerAction runs; sticky matches no branch, so the weapon neither
/// moves nor turns on touch.
/// </summary>
public enum FPSWeaponMovementType {
	sticky=0,
	rotateFromCenter=1,
	slideAcrossScreen=2,
	slideAcrossScreenInverted=3
}

public class FPSWeaponManager : WeaponManager {
	
	
	public float	moveToSpeed = 0.1f;
	public float	rotateToSpeed = 0.1f;
	
	public Transform muzzleTransform;
	public FPSWeaponMovementType movement = FPSWeaponMovementType.sticky;
	public bool	trackMovement = false;
	protected Camera	maincamera;
	protected Camera	fpscamera;
	public GameObject[] 	shotPSOnBulletCreationPrefab = new GameObject[2];
	/// <summary>
	/// Used as the start position on non-iPad devices, and as the base height for both slide
	/// styles.
	/// </summary>
	public Vector3			initialPosition = GHConst.POS_OFF_SCREEN;
	public Vector3			initialPositionIpad = GHConst.POS_OFF_SCREEN;

	protected override void Start () {
		base.Start();
		transform.position = GetInitialPosition();
		fpscamera = PlayScene.instance.FPSCamera;
		fpscamera.enabled = true;
		maincamera = PlayScene.instance.mainCamera;
	}

	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim){
		// The launch point goes through the main camera to screen space to pick a collider; the
		// result may be null, and a null target is still handed to AttackOnObject.
		GameObject lTouchedCollider = PlayScene.instance.PickGameObject((Vector2)PlayScene.instance.mainCamera.WorldToScreenPoint(iLaunchVector));
		if (lTouchedCollider != null) {
			Debug.Log("FPS Attack: " + lTouchedCollider.name);
		}
		if(iWeaponScript.gameObject.GetComponent<FPSWeaponScript>() != null){
			iWeaponScript.gameObject.GetComponent<FPSWeaponScript>().AttackOnObject(lTouchedCollider);
		}
		if (muzzleTransform != null && fpscamera != null) {
			// The muzzle goes through the FPS camera to screen coordinates and back out through
			// the main camera, so the projectile starts where the gun appears on screen even
			// though another camera draws it.
			iWeaponScript.transform.position = PlayScene.instance.mainCamera.ScreenToWorldPoint(fpscamera.WorldToScreenPoint(muzzleTransform.position));
		}
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType){
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);

		//Make the weapon face the touch/click point
		iEndedPos -= maincamera.transform.position;
		if (movement == FPSWeaponMovementType.rotateFromCenter) {
			Vector3 lDiff = iEndedPos - transform.position;
			Quaternion lRotation = Quaternion.LookRotation(lDiff, new Vector3(0, 0, -1));
			// Zeroing the x and y quaternion parts keeps only the twist about z, so the weapon
			// only rolls in the screen plane.
			lRotation.x = 0;
			lRotation.y = 0;
			GHTool.RotateTo(gameObject, lRotation.eulerAngles, rotateToSpeed);
		}
		if (movement == FPSWeaponMovementType.slideAcrossScreen) {
			// The touch x is mirrored, so the weapon slides the opposite way from the finger.
			float lXPosition = iEndedPos.x * -1;
			Vector3 lNewPos = transform.position; 
			lNewPos.x = lXPosition;
			// The height rises with the square of the slide offset and with the tilt folded into
			// 0–180; for x = -10 and a z rotation of 20 (or 340), y = start y + 100 × 0.002 × 20 =
			// start y + 4.
			float lCalculatedYPosition = GetInitialPosition().y + (lXPosition * lXPosition * 0.002f * (transform.rotation.eulerAngles.z <= 180 ? transform.rotation.eulerAngles.z : 360-transform.rotation.eulerAngles.z));
			lNewPos.y = lCalculatedYPosition;
			GHTool.MoveTo(gameObject, lNewPos, moveToSpeed);
			
			// The aim is measured from the current position, not from lNewPos.
			Vector3 lDiff = iEndedPos - transform.position;
			Quaternion lRotation = Quaternion.LookRotation(lDiff, new Vector3(0, 0, -1));
			lRotation.x = 0;
			lRotation.y = 0;
			GHTool.RotateTo(gameObject, lRotation.eulerAngles, rotateToSpeed);
		}
		if (movement == FPSWeaponMovementType.slideAcrossScreenInverted) {
			// Here the weapon follows the finger on the same side, at 60% of its offset.
			float lXPosition = iEndedPos.x * 0.6f;
			Vector3 lNewPos = transform.position; 
			lNewPos.x = lXPosition;
			float lCalculatedYPosition = GetInitialPosition().y + (lXPosition * lXPosition * 0.002f * (transform.rotation.eulerAngles.z <= 180 ? transform.rotation.eulerAngles.z : 360-transform.rotation.eulerAngles.z));
			lNewPos.y = lCalculatedYPosition;
			GHTool.MoveTo(gameObject, lNewPos, moveToSpeed);
			
			Vector3 lDiff = iEndedPos - transform.position;
			Quaternion lRotation = Quaternion.LookRotation(lDiff, new Vector3(0, 0, -1));
			lRotation.x = 0;
			lRotation.y = 0;
			GHTool.RotateTo(gameObject, lRotation.eulerAngles, rotateToSpeed);
		}
	}

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript lWeaponScript = null;
		int lWeaponLevel = GetWeaponLevel();

		bool lCanCreateWeapon = false;
		// Creation is allowed below the per-level cap, or at any count when the cap does not block
		// creation.
		if(currentWeaponCount < maximumCount[lWeaponLevel] || !maxCountPreventsCreation)
			lCanCreateWeapon = true;
		// A drag that began on an object never fires.
		if(lCanCreateWeapon && iTouchedGO != null && iTouchType == TouchType.OnMoved)
			lCanCreateWeapon = false;
		// At the cap with blocking off, an old weapon is removed first; with a cap of 3 and a
		// count of 3 the count drops to 2, then returns to 3 after creation.
		if(lCanCreateWeapon && currentWeaponCount >= maximumCount[lWeaponLevel] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null){
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
			currentWeaponCount--;
		}
		if (lCanCreateWeapon) {
			GameObject lWeaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			if(lWeaponGO != null)
			{
				lWeaponScript = lWeaponGO.GetComponent<WeaponScript>();
				lWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;
				// The touch end point becomes the projectile's flight target in InitWeaponScript,
				// and LaunchWeapon then moves it to the muzzle, so it flies from the muzzle to the
				// touch.
				Vector3 lWeaponSpawnPosition = iEndedPos;
				lWeaponScript.InitWeaponScript(lWeaponSpawnPosition, GetWeaponLevel());
				LaunchWeapon(lWeaponScript, iEndedPos, iLaunchForce, tapToAutoAim);
			}
			GameObject lShotPSGO = null;
			// Indexed by weapon level, so the array needs one entry for each level in use.
			lShotPSGO = shotPSOnBulletCreationPrefab[GetWeaponLevel()];
			if (lShotPSGO != null) {
				//create the shot particles for the muzzle
				Vector3 lMuzzlePosition = muzzleTransform.position;
				lMuzzlePosition.z = -0.7f;
				Quaternion lMuzzleRotation;
				// The inverted slide keeps the muzzle's own rotation; the other styles look along
				// the muzzle position vector, and both are then reduced to a z roll.
				if (movement == FPSWeaponMovementType.slideAcrossScreenInverted)
					lMuzzleRotation = muzzleTransform.rotation;
				else
					lMuzzleRotation = Quaternion.LookRotation(muzzleTransform.position, new Vector3(0, 0, 1));
				lMuzzleRotation.x = 0;
				lMuzzleRotation.y = 0;
				PlayScene.instance.InstantiateManagedGO(lShotPSGO, lMuzzlePosition, lMuzzleRotation);
			}
		}
		// Customization is applied only when a projectile was actually created.
		if (isCustomizable && lWeaponScript != null)
			lWeaponScript.InitializeCustomization(currentSkin);
		return lWeaponScript;
	}
	
	public override void ReselectWeaponManager() {
		base.ReselectWeaponManager();
		fpscamera.enabled = true;
		// Reselection shows the FPS camera again and returns the weapon to its start position.
		theTransform.position = GetInitialPosition();
	}
	
	protected Vector3 GetInitialPosition() {
		if (GameModel.IsIPad()) {
			return initialPositionIpad;
		}
		else {
			return initialPosition;
		}
	}
	
	protected override IEnumerator DestroyManagerSoon() {
		yield return new WaitForSeconds(0.001f);
		// After a brief wait the manager is moved off screen unless its weapon is the one now
		// selected, then waits the default time before trying to destroy itself.
		if (PlayScene.instance.GetCurrentWeaponID() != weaponID)
			theTransform.position =  GHConst.POS_OFF_SCREEN;
		yield return new WaitForSeconds(DEFAULT_WEAPON_MANAGER_DESTROY_TIME);
		if(gameObject != null)
			CheckAndDestroyWeaponManager();
	}

	protected override void DestroyWeaponHandler(WeaponScript iWeaponScript){
		// Removes the subscription made in CreateWeapon before the base handling and the destroy
		// check.
		iWeaponScript.destroyWeaponDelegate -= DestroyWeaponHandler;
		base.DestroyWeaponHandler(iWeaponScript);
		CheckAndDestroyWeaponManager();
	}
}
