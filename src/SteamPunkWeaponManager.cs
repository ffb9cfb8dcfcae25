/*
 * Runs a gun launcher that plays its top particle effect on start, spawns a back-blast particle
 * child on each launch and jitters its sprite for as long as it exists. The shake coroutine is
 * started by name in Start and stopped by name in OnDestroy, so both must use the same string.
 */
using UnityEngine;
using System.Collections;

public class SteamPunkWeaponManager : GunWeaponManager {
	public ParticleSystem backPS;
	public ParticleSystem topPS;
	public Transform backPSCreatePos;
	public Transform topPSCreatePos;
	
	public GameObject sprite;
	
	protected override void Start () {
		base.Start();
		if (topPS != null){
			topPS.Play();
		}
		StartCoroutine("ShakeGun");
	}

	protected override void LaunchWeapon (WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim){
		GameObject tmpGO = (GameObject) Instantiate(backPS.gameObject, Vector3.zero, transform.rotation);
		if (tmpGO != null){
			tmpGO.transform.parent = gameObject.transform;
			// The copy is made at the origin and only then parented, so its place comes from the
			// local x and y of backPSCreatePos, with z fixed at 0.5 in local space.
			tmpGO.transform.localPosition = new Vector3(backPSCreatePos.localPosition.x,backPSCreatePos.localPosition.y,0.5f);
			ParticleSystem ParticleScript = tmpGO.GetComponent<ParticleSystem>();
			ParticleScript.Play();
		}
		base.LaunchWeapon(iWeaponScript, iLaunchVector, iLaunchForce, iTapToAutoAim);
	}
	
	protected override void ReloadGun () {
		base.ReloadGun();
	}
	
    IEnumerator ShakeGun() {
        // MIN_SWIPE_SPEED is reused as the seconds each jittered pose and each rest pose is held,
        // so one shake cycle lasts twice that.
        float twitchDur = MIN_SWIPE_SPEED;
        Vector3 origin = sprite.transform.localPosition;
        while (true) {
            Vector3 next = origin;
            next.y += Random.Range(-0.02f, 0.02f);
            next.x += Random.Range(-0.02f, 0.02f);
            sprite.transform.localPosition = next;
            yield return new WaitForSeconds(twitchDur);
            sprite.transform.localPosition = origin;
            yield return new WaitForSeconds(twitchDur);
        }

    }

	protected override void OnDestroy () {
        StopCoroutine("ShakeGun");
		base.OnDestroy();
	}
}
