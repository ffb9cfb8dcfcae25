/*
 * Explodes the rocket at its own position, whatever position is passed in. It spawns the explosion
 * prefab for its level, damages or severs boss parts and pushes rigidbodies within a sphere. It
 * then shakes the camera, leaves its smoke trail behind and destroys itself.
 */
using UnityEngine;
using System;

public class RocketWeaponScript : ArrowWeaponScript {

	public GameObject smokeRemainPS = null;

	public GameObject[] explosionPrefab = new GameObject[2];

	public float[] chanceToSeverLimbsOnHit = new float[2];

	protected override void OnCollisionEnter(Collision iCollision) {
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, gameObject.transform.position); 
	}

	public override void DoExplosion(Vector3 iPosition) {
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, gameObject.transform.position);
	}

	public virtual void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition) {

		Vector3 explosionPosition = iPosition;
		if (explosionPSInFrontOfBoss) {
			explosionPosition.z = BOSS_Z_OFFSET;
		}

		// With no prefab for this level, no damage or force is applied, but the shake, the smoke
		// release and DestroyWeapon below still run.
		if (explosionPrefab[weaponLevelInInt] != null) {
			Instantiate(explosionPrefab[weaponLevelInInt], explosionPosition, Quaternion.identity);
			if (explosionSounds.Length > 0) {
				SoundManager.instance.PlaySound(explosionSounds, transform.position);
			}

			if (explosionForce > 1f) {
				// The sphere is centred on the unadjusted iPosition, not on the boss-offset z used
				// for the visual effect.
				Collider[] hitColliders = Physics.OverlapSphere(iPosition, iRadius);
				foreach (Collider hit in hitColliders) {
					if (!hit) {
						continue;
					}
					BodyPart bp = hit.gameObject.GetComponent<BodyPart>();
					if (bp != null) {
						if(bp.bodyPartType == BodyPartType.Head) {
							SendBossDamage(bp);
						} else if(GameModel.IsRatedR() && UnityEngine.Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt]) {
							PlayScene.instance.GetBoss().SeverBossLimb(bp.gameObject);
						}
					}
					if (hit.GetComponent<Rigidbody>()) {
						hit.GetComponent<Rigidbody>().AddExplosionForce(iPower, iPosition, iRadius, iUpwardMult);
					}
					if (canDetonateOtherObject) {
						DetonateObject(hit.gameObject);
					}
				}
			}
		}
		PlayScene.instance.mainCamera.GetComponent<CameraScript>().shakeCamera(0.115f, 0.007f);
				
		if (smokeRemainPS != null) {
			// Unparenting lets the trail outlive DestroyWeapon; its emission stops and a
			// destroyThisTimed component gets destroyTime 2.
			smokeRemainPS.transform.parent = null;
			smokeRemainPS.GetComponent<ParticleSystem>().enableEmission = false;

			smokeRemainPS.AddComponent<destroyThisTimed>().destroyTime = 2f;
		}

		DestroyWeapon();
	}


}
