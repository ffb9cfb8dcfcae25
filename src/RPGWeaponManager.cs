/*
 * Runs the RPG launcher. Each launch hides the muzzle sprite. Every reload after the first plays a
 * cocking coroutine: it nudges the loader, spawns back-blast smoke and shows the muzzle again.
 * Bazooka rockets feed drone kills into a timed objective streak. Start must run first so
 * muzzleSprite and RPGBack are found before LaunchWeapon or ReloadGun use them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RPGWeaponManager : GunWeaponManager {
	public ParticleSystem RPGBackPS = null;
	public Transform backPSCreatePos = null;
	protected GameObject RPGBack = null;
	private tk2dSprite muzzleSprite;
	/// <summary>
	/// Cleared by the first ReloadGun call, so that first reload skips the cocking animation.
	/// </summary>
	private bool firstShot = true;

	private int DroneDestroyed = 0;
	private const int OBJECTIVE_DRONE_DESTROY_NUMBER = 5;
	private const float OBJECTIVE_DRONE_DESTROY_TIME_LIMIT = 10;

	protected override void Start() {
		base.Start();
		muzzleSprite = muzzleTransform.gameObject.GetComponent<tk2dSprite>();

		Transform loader = gameObject.transform.Find("Loader");
		if (loader != null) {
			RPGBack = loader.gameObject;
			
		}
	}

	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {

		if (muzzleSprite != null) {
			muzzleSprite.GetComponent<Renderer>().enabled = false;
		}
		if(weaponID == WeaponID.Bazooka){
			RPGWeaponScript rpgWeaponScript = (RPGWeaponScript)iWeaponScript;
			rpgWeaponScript.destroyDroneDelegate += DestroyDroneHandler;
		}
		base.LaunchWeapon(iWeaponScript, iLaunchVector, iLaunchForce, iTapToAutoAim);
	}
		
				
	/// <summary>
	/// Each kill restarts the 10 s reset timer, so every kill must come within 10 s of the previous
	/// one. With kills at t=0,4,8,12,16 the count reaches 5 and the objective gets 1. A kill at
	/// t=20 adds 1 again, since the count is only cleared by the timer.
	/// </summary>
	private void DestroyDroneHandler(){
		CancelInvoke("ResetDestroyDroneTimer");
		Invoke("ResetDestroyDroneTimer", OBJECTIVE_DRONE_DESTROY_TIME_LIMIT);
		DroneDestroyed ++;
		if(GameModel.isTestMode)
			Debug.Log("DroneDestroyed: "+ DroneDestroyed);
		if (DroneDestroyed >= OBJECTIVE_DRONE_DESTROY_NUMBER){
			if(GameModel.isTestMode)
				Debug.Log("Objective Complete: Destroy 5 drones with bazooka within 10 seconds.");
			ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia5, 1);
		}
	}

	private void ResetDestroyDroneTimer(){
		DroneDestroyed = 0;
	}

	protected override void ReloadGun() {
		base.ReloadGun();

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

			// The target is the stored local position with y raised by 0.1, because a negative
			// offset is subtracted; 0.01 s later it moves back.
			GHTool.MoveTo(RPGBack, RPG_BACK_POS - MOVE_AMOUNT, 0.02f);
			yield return new WaitForSeconds(0.01f);
			GHTool.MoveTo(RPGBack, RPG_BACK_POS, 0.02f);
		}

		GameObject smokeGO = (GameObject)Instantiate(RPGBackPS.gameObject, Vector3.zero, Quaternion.identity);
		if (smokeGO != null) {
			smokeGO.transform.parent = gameObject.transform;
			if (backPSCreatePos) {
				smokeGO.transform.localPosition = new Vector3(backPSCreatePos.localPosition.x, backPSCreatePos.localPosition.y, 1);
			} else {
				smokeGO.transform.localPosition = new Vector3(0, -0.48f, 1);
			}
			smokeGO.transform.localScale = new Vector3(MIN_SWIPE_SPEED, MIN_SWIPE_SPEED, MIN_SWIPE_SPEED);
			Quaternion tmp = Quaternion.LookRotation(new Vector3(90, 0, 0), new Vector3(0, 0, 1));
			tmp.y = 0;
			tmp.z = 0;
			smokeGO.transform.localRotation = tmp;
			ParticleSystem PS = smokeGO.GetComponent<ParticleSystem>();
			PS.Play();
		}

		// The muzzle, hidden by LaunchWeapon, stays hidden for half of the current level's reload
		// time.
		yield return new WaitForSeconds(reloadTime[GetWeaponLevel()] / 2f);

		if (muzzleSprite != null) {
			muzzleSprite.GetComponent<Renderer>().enabled = true;
		}
	}

}
