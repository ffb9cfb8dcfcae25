/*
 * A bouncing disc projectile whose Update keeps it pointed along its velocity in the XY plane and
 * at least minVel fast, and whose collisions count bounces. Hits on boss body parts deal damage,
 * explode and destroy it. The first body-part contact is the exception and is handled as an
 * ordinary bounce. Once totalBounces bounces have been counted, the next non-damaging collision
 * explodes it instead.
 */
using UnityEngine;

public class GlowingDiscWeaponScript : WeaponScript 
{
	public float minVel 			= 5;
	public int totalBounces 		= 10;
	public AudioClip bounceSound;
	public bool beingHeld 			= true;
	public GameObject bouncePS;

	protected int bounces;
	protected bool firstBossHit 	= true;
	protected Vector3 oldPos;
	protected Rigidbody thePhysics;
		
	protected override void Start()
	{
		base.Start ();
		thePhysics = GetComponent<Rigidbody> ();
	}
	
	protected override void Update()
	{
		base.Update ();
		// Turns the local up axis onto the planar velocity, so the disc faces its direction of
		// travel.
		thePhysics.rotation = Quaternion.FromToRotation (new Vector3 (0, 1, 0), new Vector3 (thePhysics.velocity.x, thePhysics.velocity.y, 0));
		// A slow disc keeps its direction and is rescaled to exactly minVel, e.g. minVel 5 and
		// velocity (0,3,0) gives (0,5,0); a zero velocity normalizes to zero and stays zero.
		if (thePhysics.velocity.magnitude < minVel) 
		{
			Vector3 newVel = thePhysics.velocity;
			newVel.Normalize();
			newVel *= minVel;
			thePhysics.velocity = newVel;
		}	
		oldPos = theTransform.position;
	}

	protected override void OnCollisionEnter(Collision iCollision) 
	{
		GameObject prefabExplosionAtCollision = null;

		PlayScene.instance.InstantiateManagedGO (bouncePS, theTransform.position, Quaternion.identity);
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART && !firstBossHit) 
		{
			prefabExplosionAtCollision = GetExplosionPrefabOnBoss ();
			SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position);
			SendBossDamage(iCollision);
			DoExplosion(prefabExplosionAtCollision, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			DestroyWeapon();
		} 
		else 
		{
			if ( bounces >= totalBounces )
			{
				prefabExplosionAtCollision = GetExplosionPrefabOnWall();
				SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position);
				DoExplosion(prefabExplosionAtCollision, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
				DestroyWeapon();
			}
			else
			{	
				Vector3 oldVel = GetComponent<Rigidbody>().velocity;
				// Reflection is chosen by collider name: the side walls flip x and the top and
				// bottom walls flip y, while any other collider leaves the velocity as read.
				if ( iCollision.collider.name == "LeftWall" || iCollision.collider.name == "RightWall")
				{
					oldVel.x *= -1;
				}
				else if ( iCollision.collider.name == "TopWall" || iCollision.collider.name == "BottomWall" )
				{
					oldVel.y *= -1;
				}
				gameObject.GetComponent<Rigidbody>().velocity = oldVel;
				SoundManager.instance.PlaySound(bounceSound, theTransform.position, 0.55f);
			}
			bounces++;
		}

		// This is cleared only after the branch above, so the first body-part contact bounces and
		// only later contacts damage the boss.
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) 
		{
			firstBossHit = false;
		}

	}


}
