/*
 * Fires a launcher in which each launched weapon is treated as a C4 bomb that a separately spawned
 * bullet flies to and detonates. Meanwhile the launcher model recoils and a scope camera follows
 * the boss head. LaunchWeapon registers a destroy callback and starts the bullet and recoil
 * coroutines, both delayed by launcherHoldTime. It also sets exploding, which stops the scope from
 * tracking the head, and increments bombCount. Each destroyed bomb decrements the count, and at
 * zero ResetCamera clears exploding after postExplosionTime unless a new bomb has arrived. Start
 * places the manager for the device and aligns the bullet path points with the bullet origin.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class JavelinLauncherWeaponManager : WeaponManager
{

	public Camera 		scopeCamera;
	public GameObject   scope;
	public GameObject	launcher;
	public GameObject	javelinBulletPrefab;
	public GameObject   javelinShotPS;
	public AudioClip	soundLauncherFire;
	public Transform	bulletPosition;
	public Transform	launcherPSPosition;
	public AudioClip[]  bulletSound;
		
	public Vector3 initialPosition = new Vector3(1.2f, -0.8f, -5f);
	public Vector3 initialPositionIpad = new Vector3(1.2f, -1.1f, -5f);
	
	public float   explosionGap = 0.3f;
	public float   launcherHoldTime = 0.2f;
	public float   launcherShotDist = 0.1f;
	public float   launcherShotTime = 0.05f;
	public float   postExplosionTime = 0.2f;
		
	public Vector3 relaunchPos = Vector3.zero;
	public float    relaunchTime = 0.1f;
	public Vector3 midPos = Vector3.zero;
	public float    midTime = 0.2f;
	public float   holdTime = 1f;
	public float   endScale = 0.5f;
	
	protected int bombCount;
	protected BossScript boss;
	
	private 	bool  exploding;
	
	protected override void Start() {
		base.Start();
		boss = PlayScene.instance.GetBoss();
				
		Vector3 pos = GetInitialPosition();
		transform.position = pos;
		
		// The relaunch and mid points take the origin's x and depth, so the bullet rises straight
		// up in one plane; their y values stay as set on the fields.
		if (bulletPosition != null)
		{
			relaunchPos.z = bulletPosition.position.z;
			midPos.z = bulletPosition.position.z;
			relaunchPos.x = bulletPosition.position.x;
			midPos.x = bulletPosition.position.x;
		}
		else
		{
			relaunchPos.z = BOSS_Z_OFFSET;
			midPos.z = BOSS_Z_OFFSET;
		}
	}

	protected override void Update() {
		base.Update();

		// Start's lookup can return null, so it is retried every frame until a boss is found.
		if (boss == null)
			boss = PlayScene.instance.GetBoss();
		
		if (scopeCamera != null && boss != null && !exploding)
		{
			scopeCamera.transform.position = boss.head.transform.position;
		}
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weapon = base.CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
		
		if (weapon != null && scopeCamera != null) 
		{
			// Snaps the scope to the release point; Update moves it back to the boss head whenever
			// exploding is not set.
			scopeCamera.transform.position = iEndedPos;
		}		
		
		return weapon;
	
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		// Pairs with the bombCount increment below; the callback undoes it when the weapon is
		// destroyed.
		iWeaponScript.destroyWeaponDelegate += RemoveBombFromSet;
		
		StartCoroutine(LaunchBomb(iWeaponScript as C4WeaponScript));
		
		StartCoroutine(ActivateLauncher());
		
		exploding = true;
		
		bombCount++;
	}
	
	private void RemoveBombFromSet(WeaponScript iWeaponScript)
	{
		// Pre-decrement: with one bomb left the count goes from 1 to 0, and the reset is
		// scheduled.
		if(--bombCount <= 0)
		{
			StartCoroutine(ResetCamera());
		}			
	}
	
	protected virtual IEnumerator ResetCamera()
	{
		yield return new WaitForSeconds(postExplosionTime);
		// Re-checked after the delay so that a bomb launched in the meantime keeps the scope off
		// the head.
		if (bombCount == 0)
		{
			exploding = false;
		}
	}
	
	protected virtual IEnumerator LaunchBomb(C4WeaponScript bomb)
	{
		yield return new WaitForSeconds(launcherHoldTime);

		GameObject javelinBullet = Instantiate(javelinBulletPrefab) as GameObject;
		
		if (javelinBullet != null)
		{
			JavelinLauncherBulletScript jlbs = javelinBullet.GetComponent<JavelinLauncherBulletScript>();
			if (jlbs != null)
			{
				// The bullet aims at the bomb's x and y at spawn time, but at the bullet origin's
				// depth.
				Vector3 bombPos = bomb.transform.position;
				bombPos.z = bulletPosition.position.z;
 				jlbs.InitializeCustomization(currentSkin);
				// The end stage gets whatever remains of explosionGap after the relaunch, mid and
				// hold stages. The bullet's full flight to detonation therefore lasts explosionGap
				// seconds, after the launcherHoldTime wait.
				StartCoroutine(jlbs.LaunchBullet(bulletPosition.position,
				                                        relaunchPos, midPos, bombPos, relaunchTime,
						midTime, holdTime, explosionGap - relaunchTime - midTime - holdTime, endScale, bomb));	
			}
		}
	}
	
	protected virtual IEnumerator ActivateLauncher()
	{
		yield return new WaitForSeconds(launcherHoldTime);
		
		SoundManager.instance.PlaySound(soundLauncherFire);
		
		if (javelinShotPS != null && launcherPSPosition != null)
		{
			PlayScene.instance.InstantiateManagedGO(javelinShotPS, launcherPSPosition.position, Quaternion.identity);
		}
		if (launcher != null)
		{
			// Recoil drops the launcher by launcherShotDist over launcherShotTime, and 0.05 s
			// later raises it by the same distance over 0.05 s.
			GHTool.MoveBy(launcher, new Vector3(0f,-1f*launcherShotDist,0f), launcherShotTime);
		}
		
		yield return new WaitForSeconds(0.05f);
		
		if (launcher != null)
		{
			GHTool.MoveBy(launcher, new Vector3(0f,launcherShotDist,0f), 0.05f);
		}
	}
	
	protected override IEnumerator DestroyManagerSoon()
	{
		yield return new WaitForSeconds(0.001f);
		
		//If this isn't the current weapon move it off immediately
		if (PlayScene.instance.GetCurrentWeaponID() != weaponID)
		{
			theTransform.position = GHConst.POS_OFF_SCREEN;
		}
		
		// After the standard destroy delay, CheckAndDestroyWeaponManager decides whether the
		// manager is removed.
		yield return new WaitForSeconds(DEFAULT_WEAPON_MANAGER_DESTROY_TIME);
		
		if (this.gameObject != null)
		{
			CheckAndDestroyWeaponManager();
		}
	}
	
	protected Vector3 GetInitialPosition()
	{
		// iPad layouts use their own start position, lower by default (y -1.1 instead of -0.8).
		if (GameModel.IsIPad())
		{
			return initialPositionIpad;
		}
		return initialPosition;
	} 
}
