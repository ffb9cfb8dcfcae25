/*
 * Runs a touch-driven gun. On touch start it places the gun just off the touch point toward the
 * boss head, aims it and mirrors it; dragging re-aims and auto-fires, and release may fire once
 * before the gun is sent off screen. Each shot spends a round from ammoRemain; an empty magazine
 * makes ReloadGun refill it, block firing for the reload time and play a clip-eject or delayed
 * sound. Shots go through CreateWeapon, which applies the per-level cap and random spread, then
 * DoRecoil and PopBulletShell run, and Update animates the recoil each frame. The per-level arrays
 * are indexed by GetWeaponLevel(), so each needs an entry for every level.
 */
using UnityEngine;
using System.Collections;

public class GunWeaponManager: WeaponManager
{
	/// <summary>
	/// Rounds per magazine for each weapon level.
	/// </summary>
	public int[] ammoCount = new int[2];
	/// <summary>
	/// Seconds per reload for each level; it becomes the cooldown, the clip is ejected at 20% of it
	/// and shown again at 70%, or the reload sound plays at 50% when there is no clip.
	/// </summary>
	public float[] reloadTime = new float[2];
	public AudioClip clipEjectSound;
	public AudioClip clipReloadSound;
	
	protected float ammoReloadTimer;
	/// <summary>
	/// Stays -1 until InitWeaponManager runs; any value at or below zero makes the next
	/// WeaponManagerAction reload instead of firing.
	/// </summary>
	protected int ammoRemain = -1;
	
	public GameObject ammoClip;
	public float clipEjectForce = 100.0f;
	public float clipDestroyTime = 10.0f;
	public GameObject bulletShellPrefab;
	public Transform muzzleTransform;
	public Transform bulletShellPopTransform;
	public bool allowManualFiring;
	public bool popBulletShellsInfrontOfGun;
	public GameObject WeaponTrigger;
	public float TriggerRotation;
	
	public GameObject[] shotPSOnBulletCreationPrefab = new GameObject[2];
	public float bulletShellPopForce = 200.0f;
	public float[] accuracyAngle = new float[2];
	public bool isGunInFrontOfBoss = true;
	/// <summary>
	/// Tracks whether the trigger is shown pulled, so the pull rotation
	/// (-flipScale*|TriggerRotation|) is applied once and undone once by the opposite turn.
	/// </summary>
	protected bool TriggerRotated;
	
	protected BossScript boss;
	
	protected bool weaponActive;
	
	/// <summary>
	/// -1 when the boss head is left of the gun, else 1; it mirrors the scale, the trigger turn and
	/// the shell and clip eject directions.
	/// </summary>
	protected float flipScale = 1.0f;
	
	public float[] recoilDist = new float[2];
	public float[] recoilTime = new float[2];
	
	/// <summary>
	/// Time.time when the current recoil began, or -1 when none runs; Update animates only while it
	/// is positive.
	/// </summary>
	protected float recoilStart = -1;
	protected Vector3 recoilDir;
	protected Vector3 recoilOrigin;
	protected float recoilTimer;
	
	public bool followCamera;
	protected Vector3 lastCameraPos = Vector3.zero;
	
	protected override void Update()
	{
		base.Update();
		
		//do recoil
		if(recoilStart > 0)
		{
			ExecuteRecoil();
		}
		
		// Adds the camera's movement since the last frame so the gun keeps its place on screen.
		if(followCamera)
		{
			Vector3 camDelta = PlayScene.instance.mainCamera.transform.position - lastCameraPos;
			lastCameraPos = PlayScene.instance.mainCamera.transform.position;
			transform.position += camDelta;
		}
	}
	
	public override void InitWeaponManager(WeaponID iWeaponID)
	{
		base.InitWeaponManager(iWeaponID);
		
		//init ammo
		ammoRemain = ammoCount[GetWeaponLevel ()];
		
		//register for weapon level updates
		WeaponInfo lWeaponInfo = GameModel.instance.GetWeaponInfo(iWeaponID);
		if(lWeaponInfo != null)
		{
			// Subscribing makes every level change refill the magazine through UpgradeGunHandler.
			lWeaponInfo.updatedWeaponLevelDelegate += UpgradeGunHandler;
		}
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		// Release shots use coolDownClick, drag shots use coolDownAutoFire, both at the current
		// level.
		float lCoolDown = coolDownClick[GetWeaponLevel ()];
		float lCoolDownAutoFire = coolDownAutoFire[GetWeaponLevel ()];
		
		bool launchBullet = false;
		
		//get boss
		if(!boss)
		{
			boss = PlayScene.instance.GetBoss();
		}
		
		if(iTouchType == TouchType.OnBegan)
		{
			weaponActive = true;
			
			//set launcher position
			//initial
			Vector3 deltaUnitVector = Vector3.zero;
			if(boss != null)
			{
				deltaUnitVector = (boss.head.transform.position - iBeganPos).normalized;
			}
			// Puts the gun 0.3 units from the touch toward the head: touch (0,0) and head (3,4)
			// give unit vector (0.6,0.8) and a gun at (0.18,0.24).
			Vector3 tempLoc = iBeganPos + deltaUnitVector * .3f;
			if(isGunInFrontOfBoss)
			{
				tempLoc.z = BOSS_Z_OFFSET;
			}
			else
			{
				tempLoc.z = -0.48f;
			}
			theTransform.position = tempLoc;
			
			// Taken after placement, so recoil starts from and returns to this spot.
			recoilOrigin = theTransform.localPosition;
			
			if(boss != null)
			{
				//set launcher rotation
				RotateLauncher(theTransform.position - boss.head.transform.position);
				
				//flip gun if necessary
				flipScale = 1.0f;
				if(boss.head.transform.position.x < theTransform.position.x)
				{
					flipScale = -1.0f;
				}
				Vector3 localScale = theTransform.localScale;
				theTransform.localScale = new Vector3(flipScale * Mathf.Abs(localScale.x),localScale.y,localScale.z);
			}
			
			// Dragging fires only after this timer and coolDownTimer are both at or below zero.
			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if(iTouchType == TouchType.OnMoved)
		{
			//just rotate don't launch
			Vector3 tempVect = iEndedPos - theTransform.position;
			RotateLauncher(tempVect);
			
			if(initialAutoFireTimer <= 0 && coolDownTimer <= 0)
			{
				launchBullet = true;
				coolDownTimer = lCoolDownAutoFire;
			}
		}
		else if(iTouchType == TouchType.OnEnded)
		{
			//launch ball only if manual firing is allowed
			if(allowManualFiring && coolDownTimer <= 0)
			{
				launchBullet = true;
				coolDownTimer = lCoolDown;
			}
		}
		
		//reload gun if necessary
		if(ammoRemain <= 0)
		{
			ReloadGun();
			launchBullet = false;
			
			if(WeaponTrigger != null && TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, flipScale * Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
		}
		
		if(launchBullet)
		{
			//launch only when ammo available
			ammoRemain--;
			
			if(WeaponTrigger != null && !TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, -flipScale * Mathf.Abs(TriggerRotation));
				TriggerRotated = true;
			}
			
			WeaponScript lWeapon = CreateWeapon(iTouchedGO,theTransform.position,iEndedPos,launchForce, iTouchType);
			if(lWeapon == null)
			{
				//weapon cap reached; nothing is fired, so the round is not spent
				ammoRemain++;
			}
			if(lWeapon != null && recoilDist.Length > 0 && recoilTime.Length > 0)
			{
				DoRecoil(iEndedPos - theTransform.position);
			}
			if(lWeapon != null && bulletShellPrefab != null && bulletShellPopTransform != null)
			{
				PopBulletShell(bulletShellPopTransform.position);
			}
		}
		
		// Release hides the gun and resets the trigger whether or not a shot fired.
		if(iTouchType == TouchType.OnEnded)
		{
			//stop recoil
			recoilStart = -1;
			theTransform.position = GHConst.POS_OFF_SCREEN;
			
			if(WeaponTrigger != null && TriggerRotated)
			{
				WeaponTrigger.transform.Rotate(0, 0, flipScale * Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
			
			weaponActive = false;
		}
	}
	
	protected virtual void RotateLauncher(Vector3 aimPosition)
	{
		if(aimPosition != Vector3.zero)
		{
			// Zeroing the x and y parts keeps only the turn about z, so the gun rotates in the
			// screen plane; a zero vector leaves the rotation unchanged.
			Quaternion lookRot = Quaternion.LookRotation(aimPosition, Vector3.forward);
			lookRot.x = 0;
			lookRot.y = 0;
			
			gameObject.transform.rotation = lookRot;
		}
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{	
		WeaponScript lWeapon = null;
		int weaponLevel = GetWeaponLevel();
		
		bool allowCreation = false;
		
		// Creation is allowed under the cap, with a negative cap meaning no limit, or whenever the
		// cap does not block creation.
		if(currentWeaponCount < maximumCount[weaponLevel] || maximumCount[weaponLevel] < 0 || !maxCountPreventsCreation)
		{
			//allow creation if max weapon count has not exceeded
			allowCreation = true;
		}
		
		// When a positive cap is reached but does not block, the handler removes an existing
		// weapon of this ID using the prefab's destroyTime.
		if(allowCreation && maximumCount[weaponLevel] > 0 && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null)
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		
		if(allowCreation)
		{
			GameObject lWeaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			
			if(lWeaponGO != null)//weapon created
			{
				lWeapon = lWeaponGO.GetComponent<WeaponScript>();
				lWeapon.destroyWeaponDelegate +=  DestroyWeaponHandler;
				// Counted here; the destroy delegate is hooked to DestroyWeaponHandler just above.
				currentWeaponCount++;
				
				//initialize weapon
				lWeapon.InitWeaponScript(muzzleTransform.position, GetWeaponLevel ());
				
				//apply force
				Vector3 tempLaunchVector = iBeganPos - iEndedPos;
				// The launch vector runs from the touch end point to the gun position, with z
				// dropped so the push stays in the screen plane.
				tempLaunchVector.z = 0;
				
				if(accuracyAngle[weaponLevel] == 0)
				{
					LaunchWeapon(lWeapon,tempLaunchVector,iLaunchForce, tapToAutoAim);
				}
				else
				{
					// Spread is centered on the aim: accuracyAngle 10 turns the vector by a random
					// angle from -5 to 5 degrees about z.
					float randomAngle = Random.Range(-accuracyAngle[weaponLevel]*.5f,accuracyAngle[weaponLevel]*.5f);
					tempLaunchVector = Quaternion.Euler(0,0,randomAngle) * tempLaunchVector;
					
					LaunchWeapon(lWeapon,tempLaunchVector,iLaunchForce, tapToAutoAim);
				}
				
				//shot particle effect
				GameObject shotPSPrefab = shotPSOnBulletCreationPrefab[weaponLevel];
				if(shotPSPrefab != null)
				{
					Vector3 shotLocation = muzzleTransform.position;
					shotLocation.z = -0.7f;
					
					Quaternion lookRot = Quaternion.LookRotation(tempLaunchVector, Vector3.forward);
					lookRot.x = 0;
					lookRot.y = 0;
					
					PlayScene.instance.InstantiateManagedGO(shotPSPrefab, shotLocation, lookRot);
				}
			}
		}
		
		if(isCustomizable && lWeapon != null)
		{
			lWeapon.InitializeCustomization(currentSkin);
		}
		
		return lWeapon;
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		if(iWeaponScript == null || iWeaponScript.GetComponent<Rigidbody>() == null)
		{
			return;
		}
		
		// ForceMode.Acceleration ignores mass, and the normalized vector makes only iLaunchForce
		// set the size of the push.
		iWeaponScript.GetComponent<Rigidbody>().AddForce(iLaunchVector.normalized * iLaunchForce, ForceMode.Acceleration);
		
		Quaternion lookRot = Quaternion.LookRotation(iLaunchVector, Vector3.back);
		lookRot.x = 0;
		lookRot.y = 0;
		
		iWeaponScript.transform.rotation = lookRot;
	}
	
	/// <summary>
	/// Refills the magazine at once and sets coolDownTimer to the reload time, and firing needs
	/// coolDownTimer at or below zero.
	/// </summary>
	protected virtual void ReloadGun()
	{
		//set ammo
		ammoRemain = ammoCount[GetWeaponLevel ()];
		
		//wait until gun is reloaded
		coolDownTimer = reloadTime[GetWeaponLevel ()];
		
		if(ammoClip)
		{
			StartCoroutine(executeReloadAnimation(reloadTime[GetWeaponLevel ()]));
		}
		else
		{
			StartCoroutine(WaitAndPlayReloadSound(reloadTime[GetWeaponLevel ()]/2));
		}
	}
	
	protected virtual void DoRecoil(Vector3 direction)
	{
		// Nothing happens unless both the distance and the time for this level are positive.
		if(recoilDist[GetWeaponLevel ()] > 0 && recoilTime[GetWeaponLevel ()] > 0)
		{
			// Restarting from recoilOrigin keeps quick shots from adding up drift; recoilDir
			// points from the gun toward the touch end point at length recoilDist, so (0,-2) with
			// 0.1 gives (0,-0.1).
			theTransform.localPosition = recoilOrigin;
			recoilStart = Time.time;
			recoilDir = direction.normalized;
			recoilDir *= recoilDist[GetWeaponLevel()];
			recoilDir.z = 0;
		}
	}
	
	protected virtual void ExecuteRecoil()
	{
		int weaponLevel = GetWeaponLevel ();
		
		// The first 20% of recoilTime moves away from the origin and the rest moves back; the
		// elapsed time and span are scaled by MIN_SWIPE_SPEED and 0.9.
		if (Time.time <= recoilStart + recoilTime [weaponLevel] * 0.2f)
		{
			theTransform.localPosition = Animate (recoilOrigin, recoilOrigin + recoilDir, Time.time - recoilStart, recoilTime [weaponLevel] * MIN_SWIPE_SPEED);
		} else if (Time.time <= recoilStart + recoilTime [weaponLevel]) {
			theTransform.localPosition = Animate (recoilOrigin + recoilDir, recoilOrigin, Time.time - (recoilStart + recoilTime [weaponLevel] * MIN_SWIPE_SPEED), recoilTime [weaponLevel] * 0.9f);
		} else if (Time.time > recoilStart + recoilTime [weaponLevel]) {
			// After the recoil the gun goes off screen if the touch is no longer active, otherwise
			// back to the origin.
			if(!weaponActive)
			{
				theTransform.position = GHConst.POS_OFF_SCREEN;
			}
			else
			{
				theTransform.localPosition = recoilOrigin;
			}
			
			recoilStart = -1;
		}
	}
	
	protected Vector3 Animate(Vector3 startPos, Vector3 endPos, float currentTime, float endTime)
	{
		// Straight-line blend with no clamping; a time ratio of 0.5 gives the midpoint and ratios
		// above 1 go past endPos.
		return startPos + (endPos - startPos) * (currentTime/endTime);
	}
	
	public GameObject PopBulletShell(Vector3 launcherPosition)
	{
		if(bulletShellPrefab == null)
		{
			return null;
		}
		
		//get angle of barrel
		float currentRotationInDegrees = theTransform.rotation.eulerAngles.z;
		float angle = (currentRotationInDegrees) * Mathf.PI / 180.0f;
		
		// Direction comes from the barrel angle, mirrored by flipScale, plus up to 0.2 of random
		// jitter per axis; at angle 0 with flipScale 1 it points about (-1,0).
		float x = Mathf.Cos (angle) * -flipScale + Random.Range(-.2f, .2f);
		float y = Mathf.Sin (angle) * -flipScale + Random.Range(-.2f, .2f);
		
		Vector3 force = new Vector3(x,y,0);
		
		//create shell
		Vector3 startSpawn = launcherPosition;
		if(popBulletShellsInfrontOfGun)
		{
			// popBulletShellsInfrontOfGun picks the shell's z.
			startSpawn.z = -0.541f;
		}
		else
		{
			startSpawn.z = -0.539f;
		}
		GameObject shell = WeaponManagerHandler.InstantiateWeapon(bulletShellPrefab,false);
		shell.transform.position = startSpawn;
		
		//rotate it to travel direction
		shell.transform.Rotate (0, 0, currentRotationInDegrees);
		
		//pop it out of gun
		shell.GetComponent<Rigidbody>().AddForce(force * bulletShellPopForce * shell.GetComponent<Rigidbody>().mass);
		shell.transform.parent = theTransform;
		// A second push of 2*|bulletShellPopForce| goes along the shell's local -y.
		shell.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0,-2,0) * Mathf.Abs(bulletShellPopForce));
		shell.transform.parent = null;
		
		return shell;
	}
	
	protected IEnumerator WaitAndPlayReloadSound(float waitSeconds)
	{
		yield return new WaitForSeconds(waitSeconds);
		
		SoundManager.instance.PlaySound(clipReloadSound, transform.position);
	}
	
	protected IEnumerator executeReloadAnimation(float waitSeconds) {
		//instantiate dummy clip
		GameObject oldClip = Instantiate(ammoClip) as GameObject;
		
		//move actual clip out of screen
		Transform clipT = ammoClip.transform;
		Transform oldClipT = oldClip.transform;
		
		Vector3 originalPos = clipT.localPosition;
		clipT.position = GHConst.POS_OFF_SCREEN;
		
		//parent dummy clip to gun
		oldClipT.parent = theTransform;
		oldClipT.localScale = clipT.localScale;
		oldClipT.localPosition = originalPos;
		oldClipT.rotation = clipT.rotation;
		
		//Set WeaponCustomizationSprite skin
		WeaponCustomizationSprite clipSprite = oldClip.GetComponent<WeaponCustomizationSprite>();
		if(clipSprite != null)
		{
			clipSprite.SetSkin(currentSkin);
		}
		
		WeaponCustomizationSprite[] clipCustomSprites = oldClip.GetComponentsInChildren<WeaponCustomizationSprite>();
		for (int i = 0; i < clipCustomSprites.Length; i++) 
		{
			clipCustomSprites[i].SetSkin(currentSkin);
		}
		
		yield return new WaitForSeconds(waitSeconds * 0.2f);
		
		//play sound
		if(clipEjectSound != null)
		{
			SoundManager.instance.PlaySound(clipEjectSound,theTransform.position);
		}
		
		//add physics
		oldClip.AddComponent<Rigidbody>();
		oldClip.AddComponent<CapsuleCollider>();
		oldClip.AddComponent<SoundOnImpact>();
		// Frozen z and x/y rotation keep the clip falling in the screen plane.
		oldClip.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		oldClip.GetComponent<Collider>().material.bounciness = 1.0f;
		oldClip.GetComponent<Rigidbody>().mass = 2;
		
		//add destroy script
		AutoDestroyObject script = oldClip.AddComponent<AutoDestroyObject>();
		script.destroyTime = clipDestroyTime;
		
		//detach old clip
		oldClipT.parent = null;
		//eject it
		
		float angle = (theTransform.rotation.eulerAngles.z) * Mathf.PI / 180.0f;
		float x = Mathf.Cos (angle) * -flipScale + Random.Range(-.2f, .2f);
		float y = Mathf.Sin (angle) * -flipScale + Random.Range(-.2f, .2f);
		Vector3 aimVector = new Vector3(x,y,0);
		// The negated aim vector sends the clip opposite to the shell pop direction.
		oldClip.GetComponent<Rigidbody>().AddForce(aimVector * -clipEjectForce);
		
		yield return new WaitForSeconds(waitSeconds * 0.5f);
		
		//show actual clip
		clipT.localPosition = originalPos;
		
		//play sound
		if(clipReloadSound != null)
		{
			SoundManager.instance.PlaySound(clipReloadSound,theTransform.position);
		}
	}
	
	protected void UpgradeGunHandler(WeaponLevel iWeaponLevel)
	{
		//refill ammo on upgrade
		ammoRemain = ammoCount[GetWeaponLevel ()];
	}
}
