/*
 * Drives a potato projectile that bursts into scattered potato pieces. Start opens wall sticking
 * after a short flight. OnCollisionEnter counts consecutive wall bounces, sticks the projectile to
 * the boss or a wall, and on a boss hit bursts it, pins it near the boss and deals head-only
 * explosion damage. A head hit after two or more straight wall bounces runs the objective sequence
 * instead: it becomes a growing chips bag that bursts into many chip pieces after 1.8 seconds.
 * isObjectiveExplode and mashedPotatoExplosionForce are shared between the collision path and
 * SpreadMashedPotatoRemnants.
 */
using UnityEngine;
using System.Collections;

public class PotatoLauncherWeaponScript : GrenadeWeaponScript
{
	public bool willAttachToBoss = true;
	public bool willAttachToWall = true;
	public GameObject mashedPotatoPrefab;
	protected Quaternion initialRotation;

	protected bool hasAttached = false;
	protected bool hasStabbedBoss = false;
	protected float mashedPotatoExplosionForce = 10;
	protected bool canCollideWall = false;
	protected bool destroyAfterExplosion = false;
	protected bool canHitAgain = true;
	/// <summary>
	/// Seconds after Start before canCollideWall turns true, so wall and other non-body collisions
	/// in the first moments cannot make the projectile stick.
	/// </summary>
	protected const float MIN_FLY_TIME_TO_STAB_WALL = 0.02f;
	/// <summary>
	/// Counts wall collisions in a row; any collision with a non-wall object resets it to 0, so the
	/// objective needs two or more uninterrupted wall bounces just before the head hit.
	/// </summary>
	protected int numberOfWallHits = 0;
	protected float hitCoolDown = 0.1f;
	public float grappleRevTime = 1.0f; 
	public GameObject [] explosionObjectivePrefab;
	public AudioClip chipsBagExplodeSound;
	public float objectiveExplosionForce = 2000f;
	public float objectiveExplosionTorque = 300f;
	public float objectiveExplosionRadius = 200f;
	public float objectiveExplosionUpwardMult = 100f;

	private float scaleMin = 1.0f;
	private float scaleMax = 1.6f;
	//used for the explosion when on the objective
	private bool isObjectiveExplode = false;
	
	/// <summary>
	/// Does not call base.Start; it only starts the wall timer, records the rotation and plays the
	/// creation sound.
	/// </summary>
	protected override void Start()
	{
		StartCoroutine(StartCanCollideTimer());
		initialRotation = theTransform.rotation;
		
		if (creationSounds != null) SoundManager.instance.PlaySound(creationSounds, this.transform.position);
	}
	
	public void SpreadMashedPotatoRemnants(Vector3 ExplosionPosition)
	{
		if(mashedPotatoPrefab!=null)
		{
			Vector3 potatoPosition = ExplosionPosition;
			// Every piece is placed at this fixed depth, whatever the explosion's z.
			potatoPosition.z = -0.541f;
			GameObject iPotato;
			// Goes from -2 to 2 by steps. The steps are smaller for the objective explosion
			float potatoStep = 1.0f;
			if ( isObjectiveExplode )
			{
				potatoStep = 0.1f;
			}
			// With step 1 this spawns five pieces at i = -2, -1, 0, 1, 2; the 0.1 objective step
			// spawns about forty, with float rounding deciding whether the last one near 2 is
			// included.
			for(float i = -2; i <= 2; i += potatoStep)
			{
				iPotato = WeaponManagerHandler.InstantiateWeapon(mashedPotatoPrefab, false);
				if(iPotato != null)
				{
					if( isObjectiveExplode )
					{
						// Objective chips get a random uniform size between 1.0 and 1.6 on x and
						// y; z stays 1.
						float size = UnityEngine.Random.Range ( scaleMin, scaleMax );
						iPotato.transform.localScale = new Vector3 ( size, size, 1.0f );
						float chance = UnityEngine.Random.value;
						if ( chance < 0.25f ) 
						{
							GHTool.SwitchImageTo ( iPotato , "chips1");
						}
						else if ( chance < 0.5f ) 
						{
							GHTool.SwitchImageTo ( iPotato , "chips2" );
						}
						else if ( chance < 0.75f ) 
						{
							GHTool.SwitchImageTo ( iPotato , "chips3" );
						}
						else { GHTool.SwitchImageTo(iPotato,"chips1"); }
					}
					else if(weaponLevelInInt == 1)
					{
						float randomizer = UnityEngine.Random.value;
						if ( randomizer < 0.25f ) 
						{
							GHTool.SwitchImageTo ( iPotato , "chips1");
						}
						else if ( randomizer < 0.5f ) 
						{
							GHTool.SwitchImageTo ( iPotato , "chips2" );
						}
						else if ( randomizer < 0.75f ) 
						{
							GHTool.SwitchImageTo(iPotato,"Fries");
						}
						else{GHTool.SwitchImageTo(iPotato,"Fries");}
					}
					else
					{
						float randomiser = UnityEngine.Random.value;

						if ( randomiser < 0.33f ) 
						{
							GHTool.SwitchImageTo ( iPotato , "MashedPotato1");
						}
						else if ( randomiser < 0.66f ) 
						{
							GHTool.SwitchImageTo ( iPotato , "MashedPotato2" );
						}
						else 
						{
							GHTool.SwitchImageTo ( iPotato , "MashedPotato3" );
						}
					}
				}

				if ( isObjectiveExplode )
				{
					// Once set here the field stays at 80 for any later spread by this instance.
					mashedPotatoExplosionForce = 80;
				}
				
				// A piece the spawner did not make is skipped; a made one needs a Rigidbody here.
				if(iPotato != null)
				{
					iPotato.transform.position = potatoPosition;
					// The push is along local x and scales with -i: with force 10, i = -2 gives
					// +3000, i = 2 gives -3000 and the middle piece gets none, so pieces fan out
					// to both sides.
					iPotato.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(-150 * i, 0, 0)*Mathf.Abs(mashedPotatoExplosionForce));
				}
			}
		}
		// Cleared after spreading so a later spread uses the normal step and images.
		if ( isObjectiveExplode ) isObjectiveExplode = false;
	}
	
	/// <summary>
	/// Swaps to the chips-bag image and from the capsule to the box collider, then schedules the
	/// growth and the burst.
	/// </summary>
	protected void objectiveSequence()
	{
		GHTool.SwitchImageTo(this.gameObject,"PotatoChipsBag");
		CapsuleCollider capsuleCollider = (this.gameObject.transform.GetComponent<CapsuleCollider>());
		capsuleCollider.enabled = false;
		BoxCollider boxCollider = (this.gameObject.transform.GetComponent<BoxCollider>());
		boxCollider.enabled = true;
		
		// Schedules about sixteen coroutines, each setting the bag's x and y scale to i after i
		// seconds, so it grows from 1.0 towards about 1.75 until the burst at 1.8 seconds.
		for(float i = 1.0f; i < 1.8f; i += 0.05f)
		{
			StartCoroutine(revUpGrappleEnum(i));
		}
		
		StartCoroutine(waitToDestroy(1.8f));
	}
	
	IEnumerator waitToDestroy(float i)
	{
		yield return new WaitForSeconds(i);
		// Runs while isObjectiveExplode is still true, so this spread uses the fine step and chips
		// images.
		SpreadMashedPotatoRemnants(theTransform.position);
		numberOfWallHits = 0;
		// Unity's Destroy takes effect at the end of the frame, so the explosion, sound, boss
		// reaction and objective credit below still run.
		Destroy (this.gameObject);
		
		if (explosionObjectivePrefab != null && explosionObjectivePrefab.Length > 0)
		{
			DoExplosion(explosionObjectivePrefab[0], objectiveExplosionForce, objectiveExplosionTorque, objectiveExplosionRadius, objectiveExplosionUpwardMult, theTransform.position);
		}
		if(chipsBagExplodeSound!=null)
			SoundManager.instance.PlaySound(chipsBagExplodeSound,this.transform.position);
		PlayScene.instance.GetBoss().PlayDazzledAction();
		ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia34, 1);
	}
	
	IEnumerator revUpGrappleEnum(float i)
	{
		Vector3 scaleChips = this.gameObject.transform.localScale;
		scaleChips.y = i;
		
		scaleChips.x = i;
		
		yield return new WaitForSeconds(i);
		this.gameObject.transform.localScale = scaleChips;
	}
	
	protected override void OnCollisionEnter(Collision iCollision) 
	{
		if(iCollision.gameObject == PlayScene.instance.GetBoss().head.gameObject && numberOfWallHits >= 2)
		{
			isObjectiveExplode = true;
			objectiveSequence();
			return;
		}
		
		if( iCollision.gameObject.tag == GHConst.TAG_WALL )
		{
			numberOfWallHits++;
		} else {
			
			numberOfWallHits = 0;
		}
		
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART && canHitAgain)
		{
			canHitAgain = false;
			StartCoroutine(hitCoolDownTimer());
			// Only the first attachment counts: once stuck to a wall, later body-part hits no
			// longer stick or burst the projectile.
			if(!hasAttached && willAttachToBoss)
			{
				hasAttached = true;
				hasStabbedBoss = true;
			}
		} else if (iCollision.gameObject.tag == GHConst.TAG_WALL)
		{
			if(!hasAttached && willAttachToWall && canCollideWall)
			{
				hasAttached = true;
			}
		} else {
			if(!hasAttached && willAttachToWall && canCollideWall)
			{
				hasAttached = true;
			}
		}
		
		// hasStabbedBoss is set only in the body-part branch above, so this burst happens only on
		// the collision that sticks to the boss.
		if(hasAttached && hasStabbedBoss)
		{
			hasStabbedBoss = false;
			if(collideBossSounds!=null)
			{
				
				SoundManager.instance.PlaySound(collideBossSounds, transform.position);
			}
			SpreadMashedPotatoRemnants(gameObject.transform.position);
			
			// Removing the Rigidbody stops physics from moving the projectile once it is pinned to
			// the boss.
			Destroy (gameObject.GetComponent<Rigidbody>());
			
			//detect the relative position of the boss
			Vector3 relativePositionVector = PlayScene.instance.GetBoss().transform.localPosition;
			
			// Three quarters each pick a diagonal 0.1 offset from the boss's local position; the
			// last quarter keeps it unchanged.
			float chance1 = UnityEngine.Random.value;
			if ( chance1 <= 0.25f )
			{
				relativePositionVector.x = relativePositionVector.x + 0.1f;
				relativePositionVector.y = relativePositionVector.y - 0.1f;
			}
			else if ( chance1 > 0.25f && chance1 <= 0.5f )
			{
				relativePositionVector.x = relativePositionVector.x - 0.1f;
				relativePositionVector.y = relativePositionVector.y + 0.1f;
			}
			else if ( chance1 > 0.5f && chance1 <= 0.75f )
			{
				relativePositionVector.x = relativePositionVector.x + 0.1f;
				relativePositionVector.y = relativePositionVector.y + 0.1f;
			}
			
			PlayScene.instance.GetBoss().AttachToBoss(gameObject, iCollision.gameObject);
			
			gameObject.GetComponent<Collider>().enabled = false;
			
			float chance = UnityEngine.Random.value;
			if ( chance < 0.33f ) GHTool.SwitchImageTo(gameObject, "MashedPotato1");
			else if ( chance < 0.66f ) GHTool.SwitchImageTo(gameObject, "MashedPotato2");
			else GHTool.SwitchImageTo(gameObject, "MashedPotato3");
			
			//reset the position of the bullet to match to the head
			Vector3 newZPos  = relativePositionVector;
			// The pinned projectile is drawn at the boss depth, with a 1.1 x and y scale.
			newZPos.z = BOSS_Z_OFFSET;
			gameObject.transform.localScale = new Vector3(1.1f,1.1f,1f);
			gameObject.transform.localPosition = newZPos;
			
			DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, transform.position);
			
			PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnBoss(), transform.position, transform.rotation);
		}
		
		if(destroyAfterExplosion) DestroyWeapon();
	}
	
	//this function will modified where the explosion position will be
	public override void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
	{
		Vector3 iNewPosition = iPosition;
		iNewPosition.z = BOSS_Z_OFFSET;
		// Indexes explosionPrefab by weaponLevelInInt, so the array needs an entry for every
		// level.
		if(explosionPrefab[weaponLevelInInt] != null)
		{
			Instantiate(explosionPrefab[weaponLevelInInt],iNewPosition,Quaternion.identity);
			
			if(explosionSounds.Length>0 && explosionSounds != null) SoundManager.instance.PlaySound(explosionSounds,transform.position);
			// The gate reads the explosionForce field, not iPower; colliders are searched at the
			// original position, not the boss-depth one.
			if (explosionForce > 1)
			{
				Collider[] colliders = Physics.OverlapSphere(iPosition, iRadius);
				foreach (Collider hit in colliders)
				{
					if (!hit)
						continue;
					BodyPart bodyPart = hit.gameObject.GetComponent<BodyPart> ( );
					// Only the head takes damage, as in the other explosions; other colliders in range
					// are only pushed.
					if ( bodyPart != null && bodyPart.bodyPartType == BodyPartType.Head)
					{
						SendBossDamage(bodyPart);
					}
					if (hit.GetComponent<Rigidbody>())
					{
						hit.GetComponent<Rigidbody>().AddExplosionForce(iPower, iPosition, iRadius,iUpwardMult);
					}
					
					if(canDetonateOtherObject) DetonateObject(hit.gameObject);
				}
			}
		}
	}
	
	protected IEnumerator StartCanCollideTimer()
	{
		yield return new WaitForSeconds(MIN_FLY_TIME_TO_STAB_WALL);
		
		canCollideWall = true;
	}
	
	/// <summary>
	/// Re-enables body-part hits after hitCoolDown seconds, so one contact producing several
	/// collision events acts once.
	/// </summary>
	protected IEnumerator hitCoolDownTimer()
	{
		yield return new WaitForSeconds(hitCoolDown);
		canHitAgain = true;
	}
}
