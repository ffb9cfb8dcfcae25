/*
 * Drives one sardine projectile built on GrenadeWeaponScript: it spawns at a random size, flops on
 * the stage floor and, on hitting a boss body part, sticks to the boss, sets off a damaging
 * explosion and later drops off. Unity callbacks and coroutines share the flags floppable,
 * canCollide and hasAttached. OnCollisionEnter and FlopFish clear floppable and start
 * flopCoolDown, which restores it, while coolDown restores canCollide and floppable one second
 * after an attaching hit. After two floor hops FlopFish calls DestroyWeapon, which flings the fish
 * sideways as a trigger and destroys it 1.5 s later.
 */
using System.Collections;
using System;
using Random=UnityEngine.Random;
using UnityEngine;

public class SardineGunWeaponScript : GrenadeWeaponScript
{
	public GameObject mashedPotatoPrefab;
	protected Quaternion initialRotation;
	/// <summary>
	/// Set by OnCollisionEnter and not cleared in this class; canCollideWall turns true
	/// MIN_FLY_TIME_TO_STAB_WALL seconds after Start.
	/// </summary>
	protected bool hasAttached, hasStabbedBoss, canCollideWall;
	protected bool destroyAfterExplosion;
	protected const float MIN_FLY_TIME_TO_STAB_WALL=.02f;
	protected float mashedPotatoExplosionForce= 10f;
	public bool willAttachToBoss = true;
	public bool willAttachToWall = true;
	
	public ParticleSystem spit; 
	public AudioClip FlapSound;
	private int CounterJump = 0;
	public float flopCoolTime = 2f;
	protected bool floppable = true;
	public AudioClip SlapSound;
	private float scaleMin =.8f;
	private float scaleMax =1.2f;
	/// <summary>
	/// Probability that a boss hit lets go at once: a draw below 0.8, four times in five, calls
	/// HitAndPassFish, otherwise the fish stays on the boss through CoolDownOnceFishAttached.
	/// </summary>
	private float chanceToNotStick = .8f;
	protected bool canCollide = true;
	protected override void Start (){
		if (spit != null){
			spit.enableEmission = true;
		}

		StartCoroutine(StartCanCollideTimer());
		initialRotation = theTransform.rotation;
		// Uniform scale between 0.8 and 1.2 on x and y only; z stays 1.
		float scale = UnityEngine.Random.Range(scaleMin,scaleMax);
		gameObject.transform.localScale = new Vector3(scale, scale, 1f);
		if (creationSounds!=null){
			SoundManager.instance.PlaySound(creationSounds, transform.position);
		}
	}

	protected override void Update ()
	{
		base.Update ();
		if (floppable){
			
			// Checked every frame while floppable; a fish less than 0.05 units above the floor
			// height tries to hop.
			if(gameObject.transform.localPosition.y < PlayScene.instance.getStageFloorY() +.05f){
				FlopFish();
			}
		}
		
	}
    private IEnumerator JumpOutOfArena()
    {
        yield return new WaitForSeconds(7.5f);
        DestroyWeapon();
    }
	
	protected virtual void FlopFish(){
		// Checked before the hop, so the call made after two hops have been counted starts
		// DestroyWeapon; the rest of the method still runs, so a further hop can happen while
		// SelfDestruct is under way.
		if (CounterJump == 2){
			DestroyWeapon();
		}
		float distanceToFloor = Mathf.Abs(PlayScene.instance.getStageFloorY() - theTransform.position.y);
		// A 70% chance per call; on a miss nothing changes and the next Update tries again, so a
		// fish lying on the floor hops within a few frames.
		if(UnityEngine.Random.value<.7f){
			CounterJump++;		
			if (spit != null){
				spit.enableEmission = true;
			}	
			// VelocityChange adds 3 units/s upward regardless of mass; clearing floppable stops
			// Update from calling FlopFish until flopCoolDown ends.
			gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 3f, ForceMode.VelocityChange);
			gameObject.GetComponent<Rigidbody>().AddTorque(Vector3.forward * 3f);
			floppable = false;
			StartCoroutine(flopCoolDown());
		}
		
		
	}

	/// <summary>
	/// Four passes of four 0.1 s sprite frames plus a final 0.3 s wait keep floppable false for
	/// about 1.9 s (4 × 0.4 + 0.3).
	/// </summary>
	protected virtual IEnumerator flopCoolDown(){
		int counter = 0 ;
		if (SlapSound != null){
			
			SoundManager.instance.PlaySound(SlapSound, transform.position);
		}	
		while(counter!=4){
			yield return new WaitForSeconds(.1f);
			GHTool.SwitchImageTo(gameObject, "Sardine_MouthClosed");
			yield return new WaitForSeconds(.1f);
			GHTool.SwitchImageTo(gameObject, "Sardine");		
			yield return new WaitForSeconds(.1f);
			GHTool.SwitchImageTo(gameObject, "Sardine_flap1");
			yield return new WaitForSeconds(.1f);
			GHTool.SwitchImageTo(gameObject, "Sardine_flap2");
			counter++;
		}		
		yield return new WaitForSeconds(.3f);
		floppable = true;
	}


	
	protected override void OnCollisionEnter (Collision iCollision)
	{
		// Any collision, the floor included, starts the flop animation and blocks FlopFish until
		// it finishes.
		if (floppable){
			floppable = false;
			StartCoroutine(flopCoolDown());
		}
		if ( iCollision.gameObject.tag == GHConst.TAG_BODY_PART )
		{			
			if( !hasAttached && willAttachToBoss )
			{
				hasAttached = true;
				hasStabbedBoss = true;
				
			}
		}
		else if ( iCollision.gameObject.tag == GHConst.TAG_WALL )
		{
	
			// Wall and other hits only count once canCollideWall is true; they set hasAttached
			// without hasStabbedBoss, so they lead only to coolDown below.
			if( !hasAttached && willAttachToWall && canCollideWall )
			{
				hasAttached = true;
			}
		}
		else
		{

			if( !hasAttached && willAttachToWall && canCollideWall )
			{
				hasAttached = true;
			}
		}
		
		// canCollide lets this block run at most once per coolDown second. hasAttached and
		// hasStabbedBoss stay set, so after a boss hit every later collision past that second
		// repeats the boss branch, whatever object was hit.
		if( hasAttached  && canCollide)
		{	
			canCollide = false;
			if(hasStabbedBoss ) 
			{	
				SoundManager.instance.PlaySound(SlapSound, transform.position);
				gameObject.GetComponent<Rigidbody>().isKinematic = true;	
				Vector3 bossPos = PlayScene.instance.GetBoss().transform.localPosition;
				// Each test draws its own Random.value; a matching branch shifts the fish 0.1
				// units diagonally from the boss position, and when none matches no offset is
				// added.
				if (UnityEngine.Random.value <=.25f){
					bossPos.x+=.1f;
					bossPos.y-=.1f;
				}
				else if (UnityEngine.Random.value>.25f && UnityEngine.Random.value <= .5f){
					bossPos.x-=.1f;
					bossPos.y+=.1f;
				} 
				else if (UnityEngine.Random.value>.5f && UnityEngine.Random.value <= .75f){
					bossPos.x+=.1f;
					bossPos.y+=.1f;
					//top right corner
				}
				
				// The collider stays off while the fish sits on the boss; HitAndPassFish or
				// CoolDownOnceFishAttached turns it back on.
				PlayScene.instance.GetBoss().AttachToBoss(gameObject, iCollision.gameObject);
				gameObject.GetComponent<Collider>().enabled = false;
				GHTool.SwitchImageTo(gameObject, "Sardine");
				
				Vector3 spawnPosition = bossPos;
				// Fixed depth -0.54, the same z DoExplosionWithDamage uses for the explosion
				// prefab.
				spawnPosition.z = -.54f;
				gameObject.transform.localPosition = spawnPosition;
				
				float chanceToNotLand = UnityEngine.Random.value;
				if (chanceToNotLand < chanceToNotStick){
					HitAndPassFish();
				}else{					
					BossScript boss = PlayScene.instance.GetBoss();
					// Only on the sticking path, a further 20% chance makes the boss play its puke
					// expression and sound.
					if (UnityEngine.Random.value < .2f){		        
							boss.SetBossExpressionWithSound(BossExpression.Puke, BossSound.Puke);
					}
					GameObject go = gameObject;	
					StartCoroutine(CoolDownOnceFishAttached(boss,go));
				}
				// The explosion runs on both paths, at the fish's position after it was moved onto
				// the boss.
				DoExplosionWithDamage(explosionRadius, explosionForce,explosionUpwardMult,transform.position);
				PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnBoss(), transform.position, transform.rotation);
			}
			StartCoroutine(coolDown());

		}	
	}

	protected virtual IEnumerator coolDown(){
		
		yield return new WaitForSeconds(1f);
		canCollide = true;		
		floppable = true;

	}

	protected void HitAndPassFish(){
		PlayScene.instance.GetBoss().DetachFromBoss(gameObject);
		gameObject.GetComponent<Rigidbody>().isKinematic = false;
		gameObject.GetComponent<Collider>().enabled = true;
		
	}

	/// <summary>
	/// Six passes of 0.2 + 0.2 + 0.1 + 0.1 s keep the fish on the boss for 3.6 s before it is
	/// detached and given physics and collisions again, the same steps as HitAndPassFish.
	/// </summary>
	protected virtual IEnumerator CoolDownOnceFishAttached(BossScript bossSc, GameObject gameObj){
		int counter = 0 ;
		while(counter!=6){
			yield return new WaitForSeconds(.2f);
			GHTool.SwitchImageTo(gameObj, "Sardine_MouthClosed");
			yield return new WaitForSeconds(.2f);
			GHTool.SwitchImageTo(gameObj, "Sardine");
			yield return new WaitForSeconds(.1f);
			GHTool.SwitchImageTo(gameObj, "Sardine_flap1");
			yield return new WaitForSeconds(.1f);
			GHTool.SwitchImageTo(gameObj, "Sardine_flap2");
			counter++;
		}
		bossSc.DetachFromBoss(gameObj);
		gameObj.GetComponent<Rigidbody>().isKinematic = false;
		gameObj.GetComponent<Collider>().enabled = true;
		
	}

	public override void DoExplosionWithDamage (float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
	{
		Vector3 explosionPos = iPosition;
		explosionPos.z = -.54f;
		// The prefab array is indexed by weaponLevelInInt, so it needs an entry for each level in
		// use; a null entry skips the visuals, sound and force alike.
		if( explosionPrefab[weaponLevelInInt] != null )
		{
			Instantiate( explosionPrefab[weaponLevelInInt], explosionPos, Quaternion.identity );
			if( explosionSounds.Length > 0 )
			{
				SoundManager.instance.PlaySound( explosionSounds, transform.position );
			}
						
				// explosion force could be 0 if there is some explosion animation/art triggered (ex: angry grill cloud) but no real explosion force
			if( explosionForce > 1f )
			{
				// The gate above reads the explosionForce field while AddExplosionForce uses
				// iPower; the sphere is centred on iPosition, not on the z-adjusted explosionPos.
				Collider[] cols = Physics.OverlapSphere( iPosition, iRadius );

				foreach( Collider col in cols )
				{
					if( !col ) continue; // skip null objects

					BodyPart iBodyPart = col.gameObject.GetComponent<BodyPart>();
					if(iBodyPart != null )
					{
						// Only destructible heads take boss damage; other body parts are just
						// pushed if they have a Rigidbody.
						if( iBodyPart.bodyPartType == BodyPartType.DestructableHead ) SendBossDamage( iBodyPart );
					}
					if( col.GetComponent<Rigidbody>() )
					{
						col.GetComponent<Rigidbody>().AddExplosionForce( iPower, iPosition, iRadius, iUpwardMult );
					}
					if ( canDetonateOtherObject ) DetonateObject( col.gameObject );
				}
			}
			//at this point the grenade has finished exploding
			
		}
	}


	public override void DestroyWeapon ()
	{
		// Flung off only once, however often it is called.
		if (isDestroyed) return;
		isDestroyed = true;
		StartCoroutine(SelfDestruct());
	}
	/// <summary>
	/// A 50/50 draw picks a push to the upper right or upper left with the same spin; making the
	/// collider a trigger lets the fish fall through everything until it is destroyed 1.5 s later.
	/// </summary>
	private IEnumerator SelfDestruct(){
		if (UnityEngine.Random.Range(0,100)<50){
		GetComponent<Rigidbody>().AddForce(300,300,0);
		GetComponent<Rigidbody>().AddTorque(Vector3.forward * 5);}
		else
		{

			GetComponent<Rigidbody>().AddForce(-300,300,0);
		GetComponent<Rigidbody>().AddTorque(Vector3.forward * 5);}
		GetComponent<Collider>().isTrigger = true;
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}



	/// <summary>
	/// Until this 0.02 s wait ends, wall and other hits cannot set hasAttached; boss body parts are
	/// not gated by it.
	/// </summary>
	protected IEnumerator StartCanCollideTimer(){
		yield return new WaitForSeconds(MIN_FLY_TIME_TO_STAB_WALL);
        canCollideWall = true;

	}




}
