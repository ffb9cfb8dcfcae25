/*
 * Adds to the hand axe the ability to knock away cactus weapons. Every third fast cactus hit adds
 * objective progress. Fast hits on uncovered boss parts deal melee damage, play an explosion, and
 * step up blood on the blade. Blood rises in three alpha levels, and at the top it fades out after
 * a delay.
 */
using UnityEngine;
using System.Collections;

public class ShovelWeaponScript : HandAxeWeaponScript
{

    public tk2dSprite bloodSprite;


    protected int numberOfCactushit;

    private int ShovelBloodLevel;


    protected override void OnCollisionEnter(Collision collision)
    {
        //checking if it has hit Cactus
        CactusWeaponScript isCactus = collision.gameObject.GetComponent<CactusWeaponScript>();
        if (isCactus != null)
        {
            // A cactus counts only when the shovel itself moves at least as fast as the boss-hit
            // threshold.
            if(gameObject.GetComponent<Rigidbody>().velocity.sqrMagnitude >= hitBossVelocitySquare)
            {
                numberOfCactushit++;
                if(collideBossSounds != null) {
                    SoundManager.instance.PlaySound(collideBossSounds, transform.position);
                }
                isCactus.DestroyWeapon();
                if (numberOfCactushit == 3)
                {
                    ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia30, 1);
                    numberOfCactushit = 0;
                    Debug.Log("Objective Wack Cactus Complete");
                }
            }     
        }

        // Only one boss hit counts until the restarted cooldown coroutine allows another.
        if (!hasCollidedBoss)
		{
			
            // Both the shovel's own speed and the impact speed must reach the threshold.
            if(gameObject.GetComponent<Rigidbody>().velocity.sqrMagnitude >= hitBossVelocitySquare)
            {
    			float impactVelocity = collision.relativeVelocity.sqrMagnitude;
    			if (impactVelocity >= hitBossVelocitySquare)
    			{
    				if (collision.gameObject.tag == GHConst.TAG_BODY_PART)
    				{
    					hasCollidedBoss = true;
    					StopCoroutine("RunHitCoolDownTimer");
    					StartCoroutine("RunHitCoolDownTimer");
    					if ((PlayScene.instance.GetBoss().IsBossDead() == false)) {
                            if (Random.value < 0.2f) {
                            }
    					}
    
    					bool didHitNoCut = false;
    					Vector3 cutCords = Vector3.zero;
    					// If any contact is on a collider named "NoCut", the hit deals no damage
    					// and causes no explosion or blood. Otherwise the last contact point is
    					// kept.
    					foreach (ContactPoint contact in collision.contacts) {
    						if (contact.thisCollider.name == "NoCut") {
    							didHitNoCut = true;
    						}
    						else {
    							cutCords = contact.point;
    						}
    					}
    					if (didHitNoCut == false)
    					{
    						SendBossMeleeDamage(collision, dragScript.isBeingDragged);
    						if(collideBossSounds != null) {
    	                        SoundManager.instance.PlaySound(collideBossSounds, transform.position);
    						}
                            DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collision.transform.position);
                            hitCount++;   // increment the counter for blood
                            // A random number from 0 to 99 decides the early blood chances.
                            int randvar = (int) (Random.value * 100);
                            // Blood comes on every third hit for sure, on the second hit with a
                            // 30% chance, and on the first with a 10% chance. Only the third hit
                            // resets the counter.
                            if  (hitCount == 3)
                            {
                                AddBlood();
                                hitCount = 0;
                            }else if(hitCount == 2 && randvar < 30)
                            {
                                AddBlood();
                            }else if(hitCount == 1 && randvar < 10)
                            {
                                AddBlood();
                            }
    					}
    					else
    					{
    					}
    				}
    			}
                else
                {
                }
            }
        }
		

    }

    /// <summary>
    /// Blood steps up from alpha 0.3 to 0.6 to 1, which starts its one removal; later calls wait for
    /// it.
    /// </summary>
    protected void AddBlood()
    {
        Debug.Log("ShovelBloodLevel = " + ShovelBloodLevel);
        if (ShovelBloodLevel == 0)
        {
            Color col1 = bloodSprite.color;
            col1.a = 0.3f;
            bloodSprite.color = col1;
            ShovelBloodLevel = ShovelBloodLevel + 1;
			
        }
        else if(ShovelBloodLevel == 1)
        {
            Color col2 = bloodSprite.color;
            col2.a = 0.6f;
            bloodSprite.color = col2;
            ShovelBloodLevel = ShovelBloodLevel + 1;
			
        }
        else if(ShovelBloodLevel == 2)
        {
            Color col3 = bloodSprite.color;
            col3.a = 1f;
            bloodSprite.color = col3;
            ShovelBloodLevel = ShovelBloodLevel + 1;
			
            StartCoroutine(RemoveBlood());
        }
    }

    /// <summary>
    /// The level is reset as soon as the 5-second fade begins, not when it ends.
    /// </summary>
    private IEnumerator RemoveBlood() {
       Debug.Log("RemoveBlood");
       yield return new WaitForSeconds(5f);
       iTween.FadeTo(bloodSprite.gameObject, 0f, 5f);
        ShovelBloodLevel =0;
    }
}
