/*
 * Spawns an animated snake that clings to whichever screen edge is nearest its spawn point, faces
 * the boss, and strikes a limited number of times before playing an exit animation and destroying
 * itself. Start picks the wall, position and allowed angle range, then plays the entry animation
 * and starts the lifetime timer. DoAttack, AnimationCompleteHandler and AutoDestroy share
 * isAttacking and attackCounter: each strike raises the counter, and once it reaches attackTimes
 * the next completed animation leads into the exit.
 */
using UnityEngine;
using System.Collections;

public class SnakeWeaponScript : LWFWeaponScript {

	public GameObject attackCollider;
	
	/// <summary>
	/// Strike limit; AutoDestroy also sets the counter to this value to force the exit.
	/// </summary>
	protected int attackTimes = 10;
	protected float minVariance = -0.3f;
	protected float maxVariance = 0.3f;
	protected bool isAttacking;
	protected int attackCounter;
	protected BossScript boss;
	protected bool needSpecialCase;
	
	/// <summary>
	/// Allowed z angle range for the chosen wall, set in Start and used when clamping the facing.
	/// </summary>
	protected float maxRotation;
	protected float minRotation;
	
	protected override void Awake()
	{
		base.Awake();
		if (attackCollider != null)
			attackCollider.SetActive(false);
	}

	protected override void Start()
	{
		base.Start();

		if (lwfScript == null)
		{
			Debug.LogError("lwf script is null");
			DestroyWeapon();
			return;
		}
		
		// Half-height of the view in these units (4/3 on iPad, otherwise 1); ratio below is the
		// half-width.
		float viewPortFromCenter = (GameModel.IsIPad()) ? 4f/3f : 1f;
		float ratio = viewPortFromCenter*PlayScene.instance.mainCamera.aspect;
		
		StageScript stage = PlayScene.instance.GetCurrentStage();
		Vector3 iniPos = theTransform.position;
		
		GameObject placeToAttach;
		Vector3 attachedLocalPos = iniPos;
		
		needSpecialCase = false;
			 
		// Compares the spawn point's distance to the top or bottom edge with its distance to a
		// side edge, and attaches to the closer one. Example, aspect 1.5, not iPad: ratio is 1.5;
		// at (1.2, 0.5) the vertical gap is 0.5 and the side gap is 0.3, so the right wall is
		// chosen, x becomes 1.5 and y is 0.5 shifted by up to ±0.3.
		if ((viewPortFromCenter - Mathf.Abs(iniPos.y)) <= (ratio - Mathf.Abs(iniPos.x)))
		{
			if (iniPos.y >= 0)
			{
				placeToAttach = stage.topWall;
				attachedLocalPos.x += Random.Range(minVariance, maxVariance);
				attachedLocalPos.y = viewPortFromCenter;
				minRotation = 150f;
				maxRotation = 210f;
			}
			else
			{
				placeToAttach = stage.bottomWall;
				attachedLocalPos.x += Random.Range(minVariance, maxVariance);
				attachedLocalPos.y = -viewPortFromCenter;
				minRotation = 330f;
				maxRotation = 390f;
				// The bottom range 330–390 runs past 360 while eulerAngles.z stays within 0–360,
				// so this flag skips the clamp below for this wall.
				needSpecialCase = true;
			}
		}
		else
		{
			if (iniPos.x >= 0)
			{
				placeToAttach = stage.rightWall;
				attachedLocalPos.x = ratio;
				attachedLocalPos.y += Random.Range(minVariance, maxVariance);
				minRotation = 60f;
				maxRotation = 120f;
			}
			else
			{
				placeToAttach = stage.leftWall;
				attachedLocalPos.x = -ratio;
				attachedLocalPos.y += Random.Range(minVariance, maxVariance);
				minRotation = 240f;
				maxRotation = 300f;
			}
		}

		// IPad Eyes Rotation
		if (GameModel.IsIPad() && placeToAttach == stage.topWall)
		{
			attachedLocalPos.y -= 0.3f;
		}
		
		theTransform.parent = placeToAttach.transform;
		theTransform.position = attachedLocalPos;

		// LookRotation towards the boss
		BossScript boss = PlayScene.instance.GetBoss();
		if (boss != null)
		{	
			// Only the z part of the look rotation is kept, so the snake turns in the screen
			// plane.
			Vector3 target = this.theTransform.position - boss.body.transform.position;
			Quaternion rotation = Quaternion.LookRotation(target,Vector3.forward);
			rotation.x = 0f;
			rotation.y = 0f;
			theTransform.rotation = rotation; 
		}

		// Angles above 180 keep the normal scale; the rest are mirrored on x.
		if (theTransform.eulerAngles.z > 180)
		{
			theTransform.localScale = Vector3.one;	
		}
		else
		{
			theTransform.localScale = new Vector3(-1f, 1f, 1f);	
		}
		
		Vector3 temp = theTransform.eulerAngles; 
		
		if (needSpecialCase == false)
		{
			if (theTransform.eulerAngles.z > maxRotation)
			{
				temp.z = maxRotation;
			}
			else if (theTransform.eulerAngles.z < minRotation)
			{
				temp.z = minRotation;
			}
		}
		
		theTransform.eulerAngles = temp;
		
		lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim0,false);   
		StartCoroutine(AutoDestroy(destroyTime));

		InvokeRepeating("playIdleSound", 0f, 3f);
	}

	public void DoAttack(Collider collider, bool instant)
	{
		if (isAttacking || attackCounter >= attackTimes)
			return;
		isAttacking = true;
		attackCounter += 1;

		if (attackCollider != null)
			attackCollider.SetActive(false);

		// A non-instant strike starts after a random delay of up to half a second.
		Invoke("PlayAttackAnimation", (instant)?0f:Random.Range(0f, 0.5f));
	}

	protected void PlayAttackAnimation()
	{
		lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim2, false);
	}
	
	protected override void OnTriggerEnter(Collider collider)
	{
		if (alreadyHit)
			return;
		
		// Only body parts take damage, and alreadyHit stops any later trigger from this weapon
		// dealing damage again.
		if (collider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			alreadyHit = true;
			SendBossDamage(collider);
			DoExplosion(this.GetExplosionPrefabOnBoss(),
			            explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, 
                        collider.transform.position);
		
			SoundManager.instance.PlaySound(collideBossSounds, collider.gameObject);
			
			// Add force to the hit body part
			if(collider.GetComponent<Rigidbody>() != null)
			{
				// Pushes the part away from the snake; Acceleration mode ignores the part's mass.
				collider.GetComponent<Rigidbody>().AddForce((collider.transform.position - theTransform.position)*200f, ForceMode.Acceleration);
			}
		}
	}
	
	/// <summary>
	/// After the entry or a strike animation ends, the snake either exits (limit reached) or loops
	/// idle, clears isAttacking and re-arms the attack collider; after the exit animation ends it
	/// is destroyed.
	/// </summary>
	protected override void AnimationCompleteHandler(int startFrame, int endFrame)
	{
		// idle loop
		if (lwfScript.currentAnimation == WeaponLWFSprite.Animations.Anim0 || lwfScript.currentAnimation == WeaponLWFSprite.Animations.Anim2)
		{
			if (attackCounter >= attackTimes)
			{
				lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim3,false);
			}
			else
			{
				isAttacking = false;
				lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim1,true);
				if (attackCollider != null)
					attackCollider.SetActive(true);
			}
		}
		else if (lwfScript.currentAnimation == WeaponLWFSprite.Animations.Anim3)
		{
			DestroyWeapon();
		}
	}
	
	
	IEnumerator AutoDestroy(float time)
	{
		yield return new WaitForSeconds(time);
		
		// If a strike is running, the exit waits for that animation to finish and then follows
		// from the counter check in AnimationCompleteHandler.
		if (!isAttacking){
			// The counter at the limit keeps a boss touching the trigger from striking over the exit.
			attackCounter = attackTimes;
			lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim3,false);
			}
		else{
			attackCounter = attackTimes;
			}
		
	}
	
	protected void rotateTowardsBoss()
	{
		if ( boss == null)
			boss = PlayScene.instance.GetBoss();
		 
		if (boss != null)
		{
			Vector3 target = this.theTransform.position - boss.body.transform.position;
			Quaternion rotation = Quaternion.LookRotation(target,Vector3.forward);
			rotation.x = 0f;
			rotation.y = 0f;

			if(rotation.eulerAngles.z > maxRotation)
			{
				rotation.z = maxRotation;
			}
			else if(rotation.eulerAngles.z < minRotation)
			{
				rotation.z = minRotation;
			}
			
			GHTool.RotateTo(this.gameObject, rotation.eulerAngles, 3f);
		}
	}
	
	/// <summary>
	/// Called every 3 s from Start; stays silent while a strike is in progress.
	/// </summary>
	protected void playIdleSound()
	{
		if (!isAttacking)
			SoundManager.instance.PlaySound(creationSounds, this.gameObject);
	}
	
	/// <summary>
	/// Waits 0.3 s, then destroys the object's food weapon if the object and component still exist.
	/// </summary>
	public IEnumerator DestroyFoodSoon(GameObject foodGO)
	{
		yield return new WaitForSeconds(0.3f);
		
		if (foodGO != null)
		{
			FoodWeaponScript food = foodGO.GetComponent<FoodWeaponScript>();
			if (food != null){
				food.DestroyWeapon();
				}
		}
	}
	
}
