/*
 * A projectile that, once started, shrinks from initialScale to finalScale while moving to
 * targetPosition over flyDuration, then strikes the object stored by AttackOnObject.
 * InitWeaponScript sets the target point and AttackOnObject sets the object. The object is read
 * only after the flight, so it may be set any time before the flight ends. A hit either destroys
 * the projectile or leaves it stuck to what it hit.
 */
using UnityEngine;
using System.Collections;

public class FPSWeaponScript : WeaponScript {

	public float 			flyDuration = 0.2f;
	public float			initialScale = 1;
	public float			finalScale = 0.2f;
	public bool				mirrorScale = false;
	public bool				attachRemain = true;
	public bool				destroyThisOnHit = true;
	
	public Vector3			targetPosition = Vector3.zero;
	protected Vector3		startingPos = Vector3.zero;
	protected GameObject	objectToAttack;
	public GameObject       remainsOnHitPrefab;
	protected GameObject    currentRemain;

	public override void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel){
		base.InitWeaponScript (iWeaponPosition, iWeaponLevel);
		targetPosition = iWeaponPosition;
		// Keeps its own depth so the flight stays in its plane; the depth changes only on a hit.
		targetPosition.z = transform.position.z;
	}

	protected override void Start () {
		base.Start();
		StartCoroutine(LaunchAndAttack());
	}

	protected virtual IEnumerator LaunchAndAttack(){
		Transform mainCamT = PlayScene.instance.mainCamera.transform;
		// With mirrorScale, targets at or right of the camera get a negative x scale, flipping the
		// sprite.
		if (!mirrorScale || targetPosition.x < mainCamT.position.x)
			GHTool.ScaleTo(gameObject, new Vector3(initialScale, initialScale, initialScale), 0);
		else
			GHTool.ScaleTo(gameObject, new Vector3(-initialScale, initialScale, initialScale), 0);

		// Waits one 60 fps frame, then shrinks over the remaining time, so the full flight still
		// lasts flyDuration (0.2 gives 0.183334).
		yield return new WaitForSeconds(0.016666f);
		if (!mirrorScale || targetPosition.x < mainCamT.position.x)
			GHTool.ScaleTo(gameObject, new Vector3(finalScale, finalScale, finalScale), flyDuration - 0.016666f);
		else
			GHTool.ScaleTo(gameObject, new Vector3(-finalScale, finalScale, finalScale), flyDuration - 0.016666f);
		startingPos = theTransform.position;		
		GHTool.MoveTo(gameObject, targetPosition, flyDuration);
		yield return new WaitForSeconds(flyDuration);
		AttackObject(objectToAttack);
	}

	public virtual void AttackOnObject(GameObject iAttackObject){
		objectToAttack = iAttackObject;
	}

	protected virtual void AttackObject(GameObject iAttachToObject){
		GameObject lHitPSPrefab = null;
		
		// A null target gives no damage, sound or hit effect, but remains and the explosion call
		// still run with a null prefab.
		if(iAttachToObject == null){
		}
		else if (iAttachToObject.tag == GHConst.TAG_BODY_PART) {
			SendBossDamage(iAttachToObject.GetComponent<BodyPart>());
			SoundManager.instance.PlaySound(collideBossSounds, transform.position);
			// Body parts place the stuck projectile 0.08 in front of them and walls 0.01; this
			// depth is used only when the projectile is not destroyed on hit.
			targetPosition.z = iAttachToObject.transform.position.z - 0.08f;
			lHitPSPrefab = GetExplosionPrefabOnBoss();
		}
		else{
			targetPosition.z = iAttachToObject.transform.position.z - 0.01f;
			SoundManager.instance.PlaySound(collideWallSounds, transform.position);
			lHitPSPrefab = GetExplosionPrefabOnWall();
		}

		if(remainPrefabs != null && remainPrefabs.Length >= 1)
			currentRemain = CreateRemains(iAttachToObject, theTransform.position, remainPrefabs[Random.Range(0, remainPrefabs.Length)]);

		DoExplosion(lHitPSPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
		if(destroyThisOnHit){
			DestroyWeapon();
		}
		else {
			if(iAttachToObject != null){
				// The projectile snaps to the target and is parented to it, so it moves with what
				// it hit.
				transform.position = targetPosition;
				transform.parent = iAttachToObject.transform;
			}
		}
	}
}
