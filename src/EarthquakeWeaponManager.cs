/*
 * Drives a held-touch earthquake weapon. A touch that begins captures a 3 by 2 area around the
 * camera, starts a looping sound and a camera shake, and schedules EarthQuake to repeat. Each
 * EarthQuake call spawns a weapon at a random point in that area, may burst a wall effect on one
 * of its edges and may drop a boulder. Ending the touch cancels the repeats, fades the sound out
 * and hands the shake a decay. The isQuaking flag makes the end step run only after a begin.
 */
using UnityEngine;
using System.Collections;

public class EarthquakeWeaponManager : WeaponManager {

	public float ScreenShakeIntensity = 0.1f;
	public float ScreenShakeDecayRate = 0.01f;
	public GameObject WallExplosionPS;
	public GameObject BoulderPrefab;
	public float[] BoulderChance = new float[] {0.2f, 0.4f};
	public AudioClip EarthquakeSound;

	/// <summary>
	/// Looping source for the current quake; the fade coroutine reads it after release.
	/// </summary>
	private AudioSource quakeSound;
	/// <summary>
	/// Captured once per touch from the camera position; every spawn position in EarthQuake is
	/// drawn from it.
	/// </summary>
	private Bounds cameraBounds;
	private bool isQuaking;

	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if (iTouchType == TouchType.OnBegan)
		{
			// Bounds takes a center and a full size. With the camera at (0,0), x spans -1.5 to 1.5
			// and y spans -1 to 1.
			cameraBounds = new Bounds(PlayScene.instance.mainCamera.transform.position, new Vector3(3, 2, 0));
			// The first call comes after coolDownInitialAutoFire seconds, then one every
			// coolDownAutoFire[level] seconds until CancelInvoke.
			InvokeRepeating("EarthQuake", coolDownInitialAutoFire, coolDownAutoFire[GetWeaponLevel()]);
			// Decay is passed as zero here, while release passes intensity times decay rate: 0.1 *
			// 0.01 = 0.001 by default.
			PlayScene.instance.mainCameraScript.shakeCamera(ScreenShakeIntensity, 0);
			isQuaking = true;
			// Stops a fade left over from an earlier release, so it cannot lower or stop the sound
			// that starts next.
			StopCoroutine("FadeEarthquakeSound");
			// Stops the previous source before its reference is replaced, so an old loop is not
			// left playing.
			if (quakeSound != null)
				quakeSound.Stop();
			quakeSound = SoundManager.instance.PlaySound(EarthquakeSound);
			if (quakeSound != null)
				quakeSound.loop = true;
		}
		else if (iTouchType == TouchType.OnEnded && isQuaking)
		{
			// Stops new EarthQuake calls; spawned weapons and boulders remain.
			CancelInvoke("EarthQuake");
			StartCoroutine("FadeEarthquakeSound");
			PlayScene.instance.mainCameraScript.shakeCamera(ScreenShakeIntensity, ScreenShakeIntensity * ScreenShakeDecayRate);
			isQuaking = false;
		}
	}

	void EarthQuake()
	{
		// Picks a uniform random point inside the captured bounds, at the boss depth offset.
		Vector3 position = new Vector3(Random.Range(cameraBounds.min.x, cameraBounds.max.x), Random.Range(cameraBounds.min.y, cameraBounds.max.y),
			BOSS_Z_OFFSET);
		GameObject weaponGO = Instantiate(weaponPrefab) as GameObject;
		WeaponScript weaponScript = null;
		if (weaponGO != null)
		{
			weaponScript = weaponGO.GetComponent<WeaponScript>();
			weaponScript.destroyWeaponDelegate += this.DestroyWeaponHandler;
			weaponScript.InitWeaponScript(position, GetWeaponLevel());
		}

		if (WallExplosionPS != null)
		{
			Vector3 wallPosition = Vector3.zero;
			Quaternion wallRotation = Quaternion.identity;

			// Even odds between a top or bottom edge (this branch) and a left or right edge (the
			// else branch).
			if (Random.value < 0.5f)
			{
				float randomValue = Random.value;
				wallPosition = new Vector3(Random.Range(cameraBounds.min.x, cameraBounds.max.x), randomValue < 0.5f ? cameraBounds.min.y : cameraBounds.max.y, 
					-0.7f);
			}
			else
			{
				float randomValue = Random.value;
				wallPosition = new Vector3(randomValue < 0.5f ? cameraBounds.min.x : cameraBounds.max.x, Random.Range(cameraBounds.min.y, cameraBounds.max.y), 
					-0.7f);
				// Side effects are turned 90 degrees: -90 on the left edge, +90 on the right.
				wallRotation = Quaternion.Euler(0, 0, 90 * (randomValue < 0.5f ? -1: 1));

			}
			Instantiate(WallExplosionPS, wallPosition, wallRotation);

			// Do explosion
			Collider[] colliders = Physics.OverlapSphere(wallPosition, weaponScript.explosionRadius);
			// Pushes each rigidbody within the weapon's explosion radius away from the wall point,
			// using the spawned weapon's force settings.
			foreach (Collider hit in colliders)
			{
				if (!hit) continue;
				
				if (hit.GetComponent<Rigidbody>())
					hit.GetComponent<Rigidbody>().AddExplosionForce(weaponScript.explosionForce, wallPosition, weaponScript.explosionRadius, 
						weaponScript.explosionUpwardMult);
			}
		}

		// The spawn chance is indexed by weapon level; with the defaults, level 0 gives 20% per
		// call and level 1 gives 40%.
		if (Random.value < BoulderChance[GetWeaponLevel()])
		{
			GameObject boulderGO = Instantiate(BoulderPrefab) as GameObject;
			if (boulderGO != null)
			{
				// The boulder starts 0.3 above the top edge at a random x and gets a random scale
				// from 0.75 to 1.
				MeteorWeaponScript boulderScript = boulderGO.GetComponent<MeteorWeaponScript>();
				boulderScript.destroyWeaponDelegate += this.DestroyWeaponHandler;
				boulderScript.InitWeaponScript(new Vector3(Random.Range(cameraBounds.min.x, cameraBounds.max.x), cameraBounds.max.y + 0.3f, 0), 
					GetWeaponLevel());
				boulderScript.SetScale(Random.Range(0.75f, 1f));
			}
		}
	}
		
	/// <summary>
	/// Each of ten steps multiplies the volume by 0.8, leaving about 0.8^10 ≈ 0.11 of the start,
	/// then stops the source.
	/// </summary>
	IEnumerator FadeEarthquakeSound()
	{
		for (int i = 0; i < 10; i++)
		{
			if (quakeSound)
				quakeSound.volume *= 0.8f;
			// The wait time per step is MIN_SWIPE_SPEED seconds.
			yield return new WaitForSeconds(MIN_SWIPE_SPEED);
		}
		if (quakeSound)
			quakeSound.Stop();
	}
}
