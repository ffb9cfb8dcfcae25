/*
 * A bouncing saw projectile. While not drilling, each frame it turns its up axis along its XY
 * velocity and keeps its speed at least minVel. Every trigger contact spawns a bounce effect and
 * then takes one of three paths: latching onto a "head" object and drilling it, damaging and
 * recoiling off a body part, or reflecting off a wall. Wall and body-part hits both add to
 * bounces. Once totalBounces is reached, the next wall hit explodes the saw and calls
 * DestroyWeapon. The Drill coroutine sends boss damage drillCount times before the saw destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class CrossbowSawWeaponScript : WeaponScript {

	public float minVel = 5f;
	public AudioClip bounceSound;
	public GameObject bouncePS;
	public int totalBounces = 10;
	protected int bounces;
	public bool beingHeld = true;
	protected Vector3 oldPos;
	protected Rigidbody thePhysics;

	public float hitCoolDownTime = 1f;
	public float bossHitForce = 100f;


	public GameObject[] drillPSPrefab;  
	public GameObject[] drillPSPrefabRR;    

	/// <summary>
	/// Chance per weapon level. weaponLevelInInt indexes this array and drillPSPrefab, so both need
	/// an entry for each level in use.
	/// </summary>
	public float[] drillChance = new float[] { 0.1f, 0.25f };
	public float[] drillChanceRR = new float[] { 0.1f, 0.25f };

	public int drillCount = 2;
	public float bossHeadRadius = 0.32f;
	public float drillTime = 0.5f;
	public float timeBetweenDrills = 0.5f;
	public AudioClip[] drillSound;
	protected bool drilling = false;


	protected override void Start () {
		base.Start();
		thePhysics = GetComponent<Rigidbody>();	

		// In rated-R mode the RR arrays replace the defaults once, at start, so later reads need
		// no mode check.
		if (GameModel.IsRatedR ())
		{
			drillChance = drillChanceRR;
			drillPSPrefab = drillPSPrefabRR;
		}			
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
		// Skipped once drilling, because OnTriggerEnter destroys the rigidbody at that point.
		if(!drilling)
		{
			thePhysics.rotation = Quaternion.FromToRotation(new Vector3(0,1,0), new Vector3(thePhysics.velocity.x, thePhysics.velocity.y,0));


			// Raises a low speed to exactly minVel and keeps its direction: a velocity of (3,0,0)
			// with minVel 5 becomes (5,0,0). A zero velocity normalizes to zero and so stays zero.
			if(thePhysics.velocity.magnitude < minVel)
			{         
				Vector3 tempVelocity = thePhysics.velocity;     
				tempVelocity.Normalize();
				tempVelocity *= minVel;
				thePhysics.velocity = tempVelocity;
			}
			oldPos = theTransform.position;
		}
	}

	public void OnTriggerEnter (Collider iCollider)
	{ 
		GameObject go = null;

		PlayScene.instance.InstantiateManagedGO(bouncePS, theTransform.position, Quaternion.identity);

		// Drilling needs three things: a collider object named "head", at least 5 counted bounces,
		// and a roll under the level's chance (0.25 at level 1 by default).
		if(iCollider.gameObject.name == "head" && UnityEngine.Random.value < drillChance[weaponLevelInInt] && bounces >= 5)
		{
			Transform bossHeadT = iCollider.gameObject.transform;
			// Puts the saw on a circle of bossHeadRadius around the head centre, on the side it
			// came from. With the head at (0,0) and the saw at (1,0) this gives (0.32,0), and z is
			// then fixed.
			Vector3 newPos = bossHeadT.position + (theTransform.position - bossHeadT.position).normalized * bossHeadRadius;
			newPos.z = -0.48f;
			theTransform.position = newPos;
			theTransform.parent = iCollider.gameObject.transform;
			// Set before the rigidbody is removed so that Update stops touching thePhysics.
			drilling = true;
			ResetDestroyTimer(7);
			Destroy (GetComponent<Rigidbody>());
			SphereCollider theSphereCollider = gameObject.GetComponent<SphereCollider>();
			if(theSphereCollider != null){
				Destroy(theSphereCollider);
			}
			StartCoroutine(Drill(iCollider));
		
		}else
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART  && !hasCollided)
		{
			go = GetExplosionPrefabOnBoss();
			SoundManager.instance.PlaySound(collideBossSounds, iCollider.transform.position);

			SendBossDamage(iCollider);

			DoExplosion(go, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			hasCollided = true;
			// hasCollided blocks further body-part hits until the cooldown clears it.
			StartCoroutine(HitCoolDown());

			Vector3 tempVelocity = GetComponent<Rigidbody>().velocity;
			// Pushes the body part along the saw's travel direction, then reverses the saw's x and
			// y velocity and keeps z.
			iCollider.gameObject.GetComponent<Rigidbody>().AddForce(tempVelocity.normalized * bossHitForce, ForceMode.Impulse);
			tempVelocity.x *= -1;
			tempVelocity.y *= -1;
			gameObject.GetComponent<Rigidbody>().velocity = tempVelocity;
			bounces++;
	
		}else
		if(iCollider.gameObject.tag == GHConst.TAG_WALL)
		{
			if(bounces >= totalBounces)
			{
				go = GetExplosionPrefabOnWall();
				
				DoExplosion(go, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);

				DestroyWeapon();
			}else{
			
				Vector3 tempVelocity = GetComponent<Rigidbody>().velocity;
				
				// Only these four names reflect the saw. Any other wall-tagged collider leaves the
				// velocity unchanged, but it still plays the sound and counts a bounce.
				if(iCollider.GetComponent<Collider>().name == "LeftWall" ||  iCollider.GetComponent<Collider>().name == "RightWall" )
				{
					tempVelocity.x *= -1;
				}else if(iCollider.GetComponent<Collider>().name == "Ceiling" ||  iCollider.GetComponent<Collider>().name == "Floor")
				{
					tempVelocity.y *= -1;
				}
				
				gameObject.GetComponent<Rigidbody>().velocity = tempVelocity;
				SoundManager.instance.PlaySound(collideWallSounds, theTransform.position, 0.55f);
			
			}
								
			// Runs on both branches, so the final exploding hit also increments the count.
			bounces++;

		}
	}

	protected virtual IEnumerator HitCoolDown () 
	{
		yield return new WaitForSeconds(hitCoolDownTime);
		hasCollided = false;
	}

	protected virtual IEnumerator Drill(Collider iCollider)
	{
		Transform bossHeadT = iCollider.gameObject.transform;
		PlayScene.instance.InstantiateManagedGO(drillPSPrefab[weaponLevelInInt], theTransform.position, bossHeadT.rotation);
		// With the default radius this is (0.32 - 0.1) * 0.5 = 0.11 units of inward travel.
		float drillAmount = (bossHeadRadius - 0.1f) * 0.5f;

		float localPosMag = theTransform.localPosition.magnitude;
		// Shortens the local offset from the head origin by drillAmount and keeps the original
		// local z.
		Vector3 newLocalPos = theTransform.localPosition.normalized * (localPosMag - drillAmount);
		newLocalPos.z = theTransform.localPosition.z;
		// The move lasts drillTime * drillCount, which is 1 s by default. The waits below add up
		// to 0.5 + 2 * (0.5 + 0.5) = 2.5 s before DestroyWeapon runs.
		GHTool.MoveTo(gameObject, newLocalPos, drillTime * drillCount);

		if(drillSound != null)
		{
			SoundManager.instance.PlaySound(drillSound, theTransform.position);
		}

		

		yield return new WaitForSeconds(drillTime);


		for(int i = 0; i < drillCount; i ++)
		{
		

			PlayScene.instance.InstantiateManagedGO(drillPSPrefab[weaponLevelInInt], theTransform.position, bossHeadT.rotation);

			if(drillSound != null)
			{
				SoundManager.instance.PlaySound(drillSound, theTransform.position);
			}

			

			yield return new WaitForSeconds(drillTime);

			// Damage comes after each drill's wait, so each cycle's effect and sound lead its hit
			// by drillTime.
			SendBossDamage(iCollider);

			yield return new WaitForSeconds(timeBetweenDrills);
		}

		DestroyWeapon();
	}

}
