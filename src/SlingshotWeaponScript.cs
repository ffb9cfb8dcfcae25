/*
 * Slingshot projectile. Only its first collision triggers the explosion, damage, remains and, on
 * the boss, a shove and a chance of a dizzy reaction. Every collision plays a sound until
 * playSoundLimit runs out.
 */
using UnityEngine;

public class SlingshotWeaponScript : WeaponScript
{
    public int playSoundLimit = 3;
    
    /// <summary>
    /// 0.15 gives each first hit on the boss a 15% chance.
    /// </summary>
    public float dizzyChance = 0.15f;	//when hit, theres a chance boss will get dizzy action (SteamHeadBoss)

    
    //Called when hit a collider, when NOT in Somersault mode
	protected override void OnCollisionEnter(Collision iCollision)
    {
		if(!hasCollided){
			GameObject postExplosionGO = null;
			
			if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				postExplosionGO = GetExplosionPrefabOnBoss();

				SendBossDamage(iCollision);
                RockForce(iCollision.gameObject.GetComponent<Rigidbody>());

                if(Random.value < dizzyChance)
                {
					PlayScene.instance.GetBoss().PlayDizzyAction();
                }

			}else{
				
				postExplosionGO = GetExplosionPrefabOnWall();
			}
			
			
	        Vector3 explosionPos = theTransform.position;
			if(explosionPSInFrontOfBoss){
				// The explosion is moved to a fixed depth so it draws in front of the boss.
				explosionPos.z = -0.7f;   //checking the depth for weapon explosion
			}
			if(postExplosionGO != null)
	        {
			    PlayScene.instance.InstantiateManagedGO(postExplosionGO, explosionPos, Quaternion.identity);
	        }
	        
		    SoundManager.instance.PlaySound(explosionSounds, theTransform.position);
			
			if(remainPrefabs.Length > 0)
			{
				CreateRemains(iCollision.gameObject, iCollision.transform.position, remainPrefabs[0]);
			}
		}

        // The flag is set after the first collision, so later collisions skip to the sound below.
        hasCollided = true;

        if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
        {
			// Boss hits play at full volume and wall hits at half. Both use up the shared limit.
			PlaySound(collideBossSounds, iCollision.transform.position, 1f);


        } else
        {
			PlaySound(collideWallSounds, iCollision.transform.position, 0.5f);
        }
        
    }

    /// <summary>
    /// Spins the boss part about the z axis and pushes it away from the projectile's position.
    /// </summary>
    protected void RockForce(Rigidbody target){
        target.AddTorque(0f, 0f, explosionTorque);
        target.AddExplosionForce(explosionForce, theTransform.position, explosionRadius);
    }
    
 	protected void PlaySound(AudioClip[] clips, Vector3 pos, float volume){
		// Once the count reaches 0 this projectile plays no more sounds. For example, the default
		// of 3 allows three.
		if(playSoundLimit > 0){
			SoundManager.instance.PlaySound(clips, pos, volume);
			playSoundLimit--;
		}
	}
}
