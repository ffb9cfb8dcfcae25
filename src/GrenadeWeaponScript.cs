/*
 * Grenade weapon base. Once spawned it cannot be dragged for 0.8 s. If explosionTime is positive,
 * it explodes when that timer runs out. Every explosion path ends in DoExplosionWithDamage, which
 * spawns the level's effect and sound, damages heads, may sever other limbs in rated-R mode,
 * pushes rigidbodies and may detonate other objects. Whatever happens, the grenade destroys
 * itself. Collisions only play sounds; they never set it off.
 */
using UnityEngine;
using System.Collections;

public class GrenadeWeaponScript : WeaponScript {

	protected float explosionTimer;
	/// <summary>
	/// The default of -1 turns off the timed fuse; a positive value is seconds until the explosion.
	/// </summary>
	public float explosionTime = -1f;
	/// <summary>
	/// Both per-level arrays are indexed by weaponLevelInInt.
	/// </summary>
	public GameObject[] explosionPrefab = new GameObject[2];

	public float[] chanceToSeverLimbsOnHit = new float[2];

	protected float DRAG_WAIT_TIME = 0.8f;

    protected override void Start()
    {
        base.Start();

		DraggableObject draggableObjectScript = gameObject.GetComponent<DraggableObject>();
		if (draggableObjectScript != null)
		{
			draggableObjectScript.isDraggable = false;
			StartCoroutine(WaitAndEnableDragging(DRAG_WAIT_TIME, draggableObjectScript));
		}

		// Zero or a negative value leaves explosions to DoExplosion or to overriding code.
		if (explosionTime > 0)
			StartCoroutine(WaitAndExplode(explosionTime));
    }

	protected IEnumerator WaitAndEnableDragging(float seconds, DraggableObject dragScript)
	{
		yield return new WaitForSeconds(seconds);
		dragScript.isDraggable = true;
	}

	protected virtual IEnumerator WaitAndExplode(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, gameObject.transform.position);
	}

    public override void DoExplosion(Vector3 iPosition)
    {
        // Ignores iPosition and explodes at the grenade's own position.
        DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, gameObject.transform.position);
    }

    public virtual void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
    {
		Vector3 position = iPosition;
		// The depth change moves only the visual effect; the overlap test and forces still use
		// iPosition.
		if (explosionPSInFrontOfBoss)
		{
			position.z = BOSS_Z_OFFSET;
		}

		// With no effect prefab for the level, no sound, damage or force happens, but the grenade
		// is still destroyed below.
		if (explosionPrefab[weaponLevelInInt] != null)
		{
			Instantiate(explosionPrefab[weaponLevelInInt], position, Quaternion.identity);
			if (explosionSounds.Length > 0)
			{
				SoundManager.instance.PlaySound(explosionSounds, transform.position);
			}

			// A force of 1 or less skips the whole damage and physics pass.
			if (explosionForce > 1)
			{
				Collider[] colliders = Physics.OverlapSphere(iPosition, iRadius);
				foreach (Collider hit in colliders)
				{
					if (!hit) continue;
					BodyPart bodyPart = hit.gameObject.GetComponent<BodyPart>();
					if (bodyPart != null)
					{
						// Heads take damage; any other body part may instead be severed in rated-R
						// mode, with the chance set by level.
						if (bodyPart.bodyPartType == BodyPartType.Head)
							SendBossDamage(bodyPart);
						else if (GameModel.IsRatedR() && Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt])
							PlayScene.instance.GetBoss().SeverBossLimb(bodyPart.gameObject);
					}

					if (hit.GetComponent<Rigidbody>())
						hit.GetComponent<Rigidbody>().AddExplosionForce(iPower, iPosition, iRadius, iUpwardMult);

          			if (canDetonateOtherObject)
            			DetonateObject(hit.gameObject);
				}
			}
		}
        // Reached on every path, so each explosion removes the grenade.
        DestroyWeapon();
    }

    protected override void OnCollisionEnter(Collision iCollision)
    {
        if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
            SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position);
        else if (iCollision.gameObject.tag == GHConst.TAG_WALL)
            SoundManager.instance.PlaySound(collideWallSounds, iCollision.transform.position);
    }
}
