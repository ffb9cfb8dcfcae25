/*
 * A touch-controlled sardine gun. A touch places the gun a little toward the boss head and aims
 * it. Dragging fires on the auto-fire cooldown, and lifting fires once if manual firing is
 * allowed. An empty magazine triggers a reload instead of a shot. Launches hide the muzzle sprite;
 * reloads after the first nudge the loader, show the muzzle again and flap the sardine image ten
 * times.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SardineGunWeaponManager : GunWeaponManager {

	public ParticleSystem RPGBackPS = null;
	public Transform backPSCreatePos = null;
	protected GameObject RPGBack = null;
	private tk2dSprite muzzleSprite;
	private bool firstShot = true;

	public GameObject Muzzle;




	protected override void Start() {

		base.Start();
		muzzleSprite = muzzleTransform.gameObject.GetComponent<tk2dSprite>();

		Transform loader = gameObject.transform.Find("Loader");
		if (loader != null) {
			RPGBack = loader.gameObject;
			
		}
		if (Muzzle != null) {
			float rnd = UnityEngine.Random.value;
			// Picks the starting muzzle image in roughly equal thirds.
			if (rnd < 0.33f) {
				GHTool.SwitchImageTo(Muzzle, "Sardine_flap1");
			} else if (rnd < 0.66f) {
				GHTool.SwitchImageTo(Muzzle, "Sardine_flap2");
			} else {
				GHTool.SwitchImageTo(Muzzle, "Sardine");
			}
		}
	}

	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos,
											   TouchType iTouchType) {
		//grab weapon cool down (since it changes with weapon upgrade)
		float curCoolDownClick = coolDownClick[GetWeaponLevel()];
		float curCoolDownAutoFire = coolDownAutoFire[GetWeaponLevel()];
		
		//prepare things for re-assigning
		bool toFire = false;
		
		if (!boss) {
			boss = PlayScene.instance.GetBoss();
		}
		
		//if TOUCH BEGAN:
		if (iTouchType == TouchType.OnBegan) {
			weaponActive = true;
			
			//1: Auto-Tracking
			Vector3 directionTowardsBoss = Vector3.zero;
			if (boss != null) {
				directionTowardsBoss = (boss.head.transform.position - iBeganPos).normalized;
			}
			// Places the gun 0.3 units from the touch toward the boss head. A touch at (0,0) and a
			// head at (3,4) give direction (0.6,0.8) and a gun position of (0.18,0.24). With no
			// boss the gun stays on the touch.
			Vector3 newWeaponPos = iBeganPos + directionTowardsBoss * 0.3f;
			if (isGunInFrontOfBoss) {
				newWeaponPos.z = BOSS_Z_OFFSET;
			} else {
				newWeaponPos.z = -0.48f;
			}
			theTransform.position = newWeaponPos;
			
			//remember pos:
			recoilOrigin = theTransform.localPosition;
			
			//2: Rotate towards boss & flip
			if (boss != null) {
				// flipScale is -1 when the head is left of the gun; Abs keeps the size of the x
				// scale so a second touch sets the sign afresh.
				RotateLauncher(theTransform.position - boss.head.transform.position);
				flipScale = 1;
				if (boss.head.transform.position.x < theTransform.position.x) {
					flipScale = -1;
				}
				Vector3 tmp = theTransform.localScale;
				theTransform.localScale = new Vector3(flipScale * Mathf.Abs(tmp.x), tmp.y, tmp.z);
			}
			
			//3: Prepare auto-fire
			initialAutoFireTimer = coolDownInitialAutoFire;
			
		} else if (iTouchType == TouchType.OnMoved) {
			//1: Rotate towards position
			Vector3 directionTowards = iEndedPos - theTransform.position;
			RotateLauncher(directionTowards);

			//3. Check START shooting ( cdinitauto = 0 && cdtimer = 0 )
			if (initialAutoFireTimer <= 0 && coolDownTimer <= 0) {
				toFire = true;
				// Each auto-fire shot restarts the cooldown with the auto-fire value, pacing shots
				// while dragging.
				coolDownTimer = curCoolDownAutoFire;
			}
		} else if (iTouchType == TouchType.OnEnded) {
			//2: Check CONTINUE shooting ( cdtimer = 0 )
			if (allowManualFiring && coolDownTimer <= 0) {
				toFire = true;
				coolDownTimer = curCoolDownClick;
			}
		}
		
		//check if gun have to reload
		if (ammoRemain <= 0) {
			ReloadGun();
			toFire = false;
			
			if (WeaponTrigger != null && TriggerRotated) {
				WeaponTrigger.transform.Rotate(0, 0, flipScale*Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
		}
		
		if (toFire) {
			// Ammo is spent before CreateWeapon and given back when it makes nothing; the OnEnded
			// cleanup below runs either way.
			ammoRemain--;
			
			//rotate trigger
			if (WeaponTrigger != null && !TriggerRotated) {
				WeaponTrigger.transform.Rotate(0, 0, -flipScale*Mathf.Abs(TriggerRotation));
				TriggerRotated = true;
			}
			
			WeaponScript ws = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
			if (ws == null) {
				ammoRemain++;
			}
			
			//recoil!
			if (ws != null && recoilDist.Length > 0 && recoilTime.Length > 0) {
				DoRecoil(iEndedPos - theTransform.position);
			}
			
			//pop bullet shell?
			if (ws != null && bulletShellPrefab != null && bulletShellPopTransform != null) {
				PopBulletShell(bulletShellPopTransform.position);
			}
		}
		if (iTouchType == TouchType.OnEnded) {
			// Lifting the finger hides the gun off-screen and resets a rotated trigger, whether or
			// not a shot was fired.
			recoilStart = -1;
			//keep hidden
			theTransform.position = GHConst.POS_OFF_SCREEN;
			
			//rotate trigger if we didnt do it earlier
			if (WeaponTrigger != null && TriggerRotated) {
				WeaponTrigger.transform.Rotate(0, 0, flipScale*Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
			
			weaponActive = false;
		}
	}
		
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {

		if (muzzleSprite != null) {
			muzzleSprite.GetComponent<Renderer>().enabled = false;
		}
		base.LaunchWeapon(iWeaponScript, iLaunchVector, iLaunchForce, iTapToAutoAim);
	}

	protected override void ReloadGun() {
		base.ReloadGun();

		// The first ReloadGun call after Start only clears firstShot; later calls play the cock
		// animation.
		if (!firstShot) {
			CockRPG();
		} else {
			firstShot = false;
		}
	}

	private void CockRPG() {
		StartCoroutine(CockRPGHelper());
	}

	IEnumerator CockRPGHelper() {
		if (RPGBack == null) {
			Debug.LogWarning("RPGBack is null");
			Transform loader = gameObject.transform.Find("RPGBack");
			if (loader != null) {
				RPGBack = loader.gameObject;
			}
		}
		if (RPGBack != null) {
			Vector3 pos = RPGBack.transform.localPosition;
			Vector3 RPG_BACK_POS = new Vector3(pos.x, pos.y, pos.z);
			Vector3 MOVE_AMOUNT = new Vector3(0, -0.1f, 0);

			GHTool.MoveTo(RPGBack, RPG_BACK_POS - MOVE_AMOUNT, 0.02f);
			yield return new WaitForSeconds(0.01f);
			GHTool.MoveTo(RPGBack, RPG_BACK_POS, 0.02f);
		}

		// The muzzle stays hidden for a 25th of the level's reload time, 0.04 s when that time is
		// 1 s.
		yield return new WaitForSeconds(reloadTime[GetWeaponLevel()] / 25f);

		if (muzzleSprite != null) {
			muzzleSprite.GetComponent<Renderer>().enabled = true;
		}

		int countTmp = 0;
		// Ten flap cycles, each waiting MIN_SWIPE_SPEED before each of its two image switches.
		while (countTmp != 10) {
			yield return new WaitForSeconds(MIN_SWIPE_SPEED);
			GHTool.SwitchImageTo(Muzzle, "Sardine_flap1");
			yield return new WaitForSeconds(MIN_SWIPE_SPEED);
			GHTool.SwitchImageTo(Muzzle, "Sardine_flap2");
			countTmp++;
		}
			
	}

}
