/*
 * Egg projectile that splatters on impact and can hatch. Fast hits on boss body parts deal damage,
 * play sounds and effects and leave remains; other surfaces get wall sounds and remains.
 * Separately, OnCollisionStay logs the names of touched objects into a five-slot ring. A coroutine
 * drains the ring every 0.3 s and counts windows in which rightFoot, leftFoot and body were all
 * touched. Once hatchCount such windows add up, it spawns a creature, pushes the boss body up and
 * destroys the egg. A detonation event instead leaves remains on nearby body parts and destroys
 * the egg.
 */
using UnityEngine;
using System.Collections;

public class EggWeaponScript : FoodWeaponScript {

	public GameObject[] creatures;
	public int hatchCount = 10;
	public float forceUp = 1000f;

	protected string[] partNames;
	/// <summary>
	/// index is the next ring slot to write; count is the number of qualifying windows so far.
	/// </summary>
	int index, count;
	bool rightFoot, leftFoot, body;
	public bool isRotten = false;
	public float chanceToBarf = 0.25f;
	public float chanceToExplodeRemainsOnScreen = 0.3f;

    protected override void Start()
    {
        base.Start();
		// Five slots, so only the last five contact names within a window are kept; older ones are
		// overwritten.
		partNames = new string[5];
		StartCoroutine(CompContacts());
		// Expects a DetonatableObjectScript on the same object; its detonate call routes to
		// DetonationExplosion.
		gameObject.GetComponent<DetonatableObjectScript>().detonateCall += DetonationExplosion;
    }

	protected void OnCollisionStay(Collision iCollision)
	{
		if (iCollision.contacts.Length > 0)
		{
			// Records only the first contact's collider name for this frame.
			partNames[index] = iCollision.contacts[0].otherCollider.gameObject.name;
			// Wraps the write position through 0 to 4.
			index = ++index % partNames.Length;
		}
	}

    protected override void OnCollisionEnter(Collision collision)
    {
        // The squared speed is compared with velocityToExplode, so the threshold is squared: a
        // speed of 5 has to reach 25.
        float iRelativeVelocity = collision.relativeVelocity.sqrMagnitude;
        if (iRelativeVelocity >= velocityToExplode)
        {
            if (collision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
                // About one hit in ten calls the false variant of SendBossDamage and makes a
                // living boss look surprised.
                if (Random.value > 0.9f)
				{
                    SendBossDamage(collision, false);
                    if (!PlayScene.instance.GetBoss().IsBossDead()) 
						PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Surprised, BossSound.Ah);
                }
                else
                    SendBossDamage(collision);

				// Collision sound  
				SoundManager.instance.PlaySound(collideBossSounds, transform.position);
			
				// Show explosion PS when does damage onto boss
				if (explosionPSOnBossPrefab[weaponLevelInInt] != null)
				{
					Vector3 position = (transform.position + collision.transform.position) / 2;
					position.z = -0.7f;
                    
                    DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius,
                        explosionUpwardMult, transform.position);
				}

				// Show egg remains on boss
				float scale = 1f;
				float scaleRange = 0.1f;
				// The head gets full-size remains (1 ± 0.1); other parts get half size (0.5 ±
				// 0.05).
				if (collision.gameObject.name == "head")
				{
					ShowFruitRemains(prefabRemainsOnHead, collision.gameObject.transform.position, collision.gameObject, scale, scaleRange);
				}
				else
				{
					scale = .5f;
					scaleRange = .05f;
					ShowFruitRemains(prefabRemainsOnBody, collision.gameObject.transform.position, collision.gameObject, scale, scaleRange);
				}

                // Destroy or cancel explosion
                if (destroyOnHit)
                    DestroyWeapon();
                else if (!canExplodeMultipleTimes)     // Don't do any more explosion
                    velocityToExplode = 100000;

				// Only rotten eggs in rated-R mode can trigger puking, 25% of the time by default.
				if (isRotten && GameModel.IsRatedR() && Random.value < chanceToBarf)
				{
					PlayScene.instance.GetCurrentBoss().PlayPukingAction();
				}
			}
            else
            {
                // Collision sound 
                SoundManager.instance.PlaySound(collideWallSounds, transform.position);

                // Show explosion PS
				if (explosionPSOnBossPrefab[weaponLevelInInt] != null)
				{
					Vector3 position = (transform.position + collision.transform.position) / 2;
					position.z = -0.7f;
                    
                    DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius,
                        explosionUpwardMult, transform.position);
				}

				// Show egg remains on wall
				if (prefabRemainsOnOther != null && prefabRemainsOnOther.Length >= 1)
				{
					// The int overload of Random.Range excludes its upper bound, so any remains
					// prefab can be chosen.
					CreateRemains(collision.gameObject, transform.position, prefabRemainsOnOther[Random.Range(0, 
						prefabRemainsOnOther.Length)]);
				}
            }

			// Destroy or cancel explosion
			if (destroyOnHit)
				DestroyWeapon();
			else if (!canExplodeMultipleTimes)     // Don't do any more explosion
				velocityToExplode = 100000;
        }
    }

	protected IEnumerator CompContacts()
	{
		// Runs for the egg's whole life, sampling contacts every 0.3 seconds.
		while (true)
		{
			yield return new WaitForSeconds(.3f);
			rightFoot = false;
			leftFoot = false;
			body = false;
			for (int i = 0; i < partNames.Length; ++i)
			{
				if (partNames[i] == "rightFoot")
					rightFoot = true;
				else if (partNames[i] == "leftFoot")
					leftFoot = true;
				else if (partNames[i] == "body")
					body = true;
				// Clearing each slot means a window counts only contacts made since the previous
				// check.
				partNames[i] = string.Empty;
			}
			// All three names must appear in the same window. count is never reset, so with
			// hatchCount 10, any ten such windows hatch the egg, not only ten in a row.
			if (rightFoot && leftFoot && body)
			{
				++count;
				if (count >= hatchCount)
				{
					SoundManager.instance.PlaySound(collideBossSounds, transform.position);
					if (explosionPSOnBossPrefab[weaponLevelInInt] != null)
					{
                        DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius,
                            explosionUpwardMult, transform.position);
					}
					// The creature prefab is chosen at random and registered through the weapon
					// handler.
					GameObject creatureGO = creatures[Random.Range(0, creatures.Length)];
					GameObject creature = WeaponManagerHandler.InstantiateWeapon(creatureGO);
					Vector3 pos = transform.position;
					pos.z = -0.48f;
					creature.transform.position = pos;
					// Acceleration mode ignores the boss body's mass when applying the push.
					PlayScene.instance.GetBoss().body.GetComponent<Rigidbody>().AddForce(Vector3.up * forceUp, ForceMode.Acceleration);
					// Self destroy
	                DestroyWeapon();
				}
			}
		}
	}

    protected void DetonationExplosion()
    {
        // Checks every collider within the explosion radius; only those with a BodyPart get
        // remains.
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (Collider hit in colliders)
        {
            if (!hit) continue;

			// Show remains
			float scale = 1f;
			float scaleRange = 0.1f;
			BodyPart bodyPart = hit.gameObject.GetComponent<BodyPart>();
			if (bodyPart != null)
			{
				// Uses the same size rule as a direct hit: heads full size, other parts half.
				if (bodyPart.bodyPartType == BodyPartType.Head)
				{
					ShowFruitRemains(prefabRemainsOnHead, bodyPart.gameObject.transform.position, bodyPart.gameObject, scale, scaleRange);
				}
				else
				{
					scale = .5f;
					scaleRange = .05f;
					ShowFruitRemains(prefabRemainsOnBody, bodyPart.gameObject.transform.position, bodyPart.gameObject, scale, scaleRange);
				}
			}
        }

        // Destroy self
        Destroy(gameObject);
    }
}
