/*
 * Seed projectile that explodes on any trigger contact and, each frame, turns to face opposite its
 * velocity.
 */
using UnityEngine;

public class SeedBombSeedWeaponScript : GrenadeWeaponScript
{
     public float rotationSpeed = 10f;
	protected void OnTriggerEnter( Collider iCollider )
	{
		DoExplosionWithDamage( explosionRadius, explosionForce, explosionUpwardMult, transform.position );
	}
	protected override void Update ()
	{
		
			rotateSeed();
		base.Update ();
	}
	protected virtual void rotateSeed(){
		Vector3 movement = gameObject.GetComponent<Rigidbody>().velocity;
		var newDirection = movement.normalized * -1f ;
		// Skipped at rest; Slerp closes a fraction rotationSpeed × deltaTime of the gap per frame.
		if(newDirection != Vector3.zero){
			Quaternion newRotation = Quaternion.LookRotation(newDirection, new Vector3(0,0,1));
			newRotation.x = 0f;
			newRotation.y = 0f;
			gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, newRotation, Time.deltaTime * rotationSpeed);
		}
	}
}
