/*
 * Moves a crab projectile and keeps its sprite animated. Start caches the boss, picks a random
 * walk direction and nudges the crab's z depth so overlapping crabs draw in a set order. Each
 * Update does one of two things. Near floor height it pushes the crab sideways along x. Once a
 * hermit crab has latched onto a boss body part, it steers the crab around the boss head until it
 * drifts one unit away. Non-hermit crabs hop with a spin when level with the head. Collisions can
 * flip the walking direction, and body-part hits deal damage at most once per hitCoolDownTime,
 * because HitCoolDownTimer clears hasCollided.
 */
using UnityEngine;
using System.Collections;

public class CrabsWeaponScript : WeaponScript
{
	public bool homingEnabled;
	public float homingForce = 100f;
	public float homingMaximumSpeed = 2.0f;
	public float homingRotateSpeed = 500.0f;
	public float hitCoolDownTime = 1.0f;
	public float spinCoolDown = 1.0f;
	public float spinAttackForce = 100.0f;
	public float spinAttackTorque = 50.0f;
	public bool spinReady = true;
	public float attackPosition = 0.3f;
	
	protected bool attachBossAttack = false;
	public float attachForce = 10.0f;
	protected BossScript boss;
	public bool hermitCrab = true;
	
	public float AnimationRate = 1.0f;
	public float AttackAnimationRate = 0.1f;
	public bool isAnimating = true;
	public string spriteName = string.Empty;
	public int minframe;
	public int maxframe;
	public bool isEndOfAnimation = false;
	public bool isLooping = true;	
	
	public AudioClip[] crabSounds;
	public AudioClip[] spinSounds;
	
	protected bool movingRight = true;

	private tk2dSprite mySprite;
	public int currentFrame;
	private float spriteTimer;
	protected float currentAnimationRate;

	public GameObject customizableObject;
	protected tk2dSprite customSprite;
	public bool crabCustomizable = true;
	protected float positionZOffset = BOSS_Z_OFFSET;

	/// <summary>
	/// Shared by every crab; it cycles 1 to 9 then 0, so the z stagger repeats after ten crabs.
	/// </summary>
	protected static int crabCount = 0;

	protected override void Start ()
	{
		base.Start();
		boss = PlayScene.instance.GetBoss();
		currentFrame = minframe;
		mySprite = GetComponent<tk2dSprite>();
		if (crabCustomizable && customizableObject != null)
			customSprite = customizableObject.GetComponent<tk2dSprite>();
		if (Random.value >= 0.5f)
			movingRight = false;

		currentAnimationRate = AnimationRate;
		// adjust z position
		crabCount = (crabCount + 1) % 10;
		Vector3 pos = theTransform.position;
		positionZOffset = pos.z - 0.0001f * crabCount;
		pos.z = positionZOffset;
		this.gameObject.transform.position = pos;
	}
	
	/// <summary>
	/// Frame 1 maps to the bare spriteName because the plain shell sprite carries no number; any
	/// other i is appended, e.g. spriteName + "3".
	/// </summary>
	public void SetFrame(int i)
	{
		if (mySprite != null)
		{
			int n = mySprite.GetSpriteIdByName(spriteName);
			
			if (i != 1)  //for crab, normal shell is set as spritename
				n = mySprite.GetSpriteIdByName(spriteName + i);
			mySprite.spriteId = n;
		}
	}
	
	protected override void Update()
	{
		if (boss == null)
		{
			boss = PlayScene.instance.GetBoss();
		}
		
		if (boss == null)
		{
			return;
		}

		// A gap above -0.3 means the crab is less than 0.3 units above the stage floor. For a
		// floor at 0, a y of 0.2 gives a gap of -0.2, so homing only drives the crab when it is
		// near the floor.
		float gap = PlayScene.instance.getStageFloorY() - theTransform.position.y;
		if (gap > -0.3f)
		{
			homingEnabled = true;
		}
		else
		{
			homingEnabled = false;
		}
		
		// Only turn the crab when they are moving
		if (movingRight)
		{
			// Facing right is stored as localScale.x of -1 and facing left as +1. The mirror call
			// runs only when the sign does not match, so it fires once per direction change rather
			// than every frame.
			if (theTransform.localScale.x != -1f)
			{
				GHTool.ScaleBy(this.gameObject, new Vector3(-1, 1, 1));
			}
		}
		else if(movingRight == false)
		{
			if (theTransform.localScale.x != 1f)
			{
				GHTool.ScaleBy(this.gameObject, new Vector3(-1, 1, 1));
			}
		}

		if (homingEnabled &&
			this.gameObject.GetComponent<Rigidbody>() != null &&
			attachBossAttack == false)
		{
			// The push scales with frame time, e.g. homingForce 100 at 0.02 s per frame adds 2
			// along x.
			float accel = homingForce * Time.deltaTime;
			Vector3 direction = new Vector3(-1,0,0);
			if(movingRight){
			    direction = new Vector3(1,0,0);
			}
			direction.y = 0;
			this.gameObject.GetComponent<Rigidbody>().AddForce( direction.normalized * accel, ForceMode.Acceleration );
			
			if (this.gameObject.GetComponent<Rigidbody>().velocity != Vector3.zero)
			{
				Quaternion toRotation = Quaternion.LookRotation(this.gameObject.GetComponent<Rigidbody>().velocity, new Vector3(0, 0, -1));
				toRotation.x = 0;
				toRotation.y = 0;
				// The target is replaced by identity, so a walking crab is turned back upright.
				// Slerp clamps its factor, and with homingRotateSpeed 500 the factor reaches 1 at
				// normal frame times, so the turn completes in one frame.
				toRotation = Quaternion.identity;
				this.gameObject.transform.rotation = Quaternion.Slerp(this.gameObject.transform.rotation, toRotation, Time.deltaTime * homingRotateSpeed);
			}
			
			// Rescales the velocity down to homingMaximumSpeed and keeps its direction.
			if(this.gameObject.GetComponent<Rigidbody>().velocity.magnitude > homingMaximumSpeed) {
	    		this.gameObject.GetComponent<Rigidbody>().velocity = this.gameObject.GetComponent<Rigidbody>().velocity.normalized * homingMaximumSpeed;
			}
		}
		
		// Vector from the crab to the boss head; it feeds the attach steering, the spin trigger
		// and the animation rate below.
		Vector3 myPosition = boss.head.transform.position - theTransform.position;

		if (this.gameObject.GetComponent<Rigidbody>() != null && attachBossAttack == true)
        {
			float accel = homingForce * Time.deltaTime;
			float attractiveFactor = attachForce * Time.deltaTime;

            // For a head offset (x, y, 0), crossing with Vector3.back gives (y, -x, 0), a tangent
            // around the head. A head straight to the right, (1,0,0), gives (0,-1,0), which is
            // flipped to (0,1,0) when moving right.
            Vector3 direction = Vector3.Cross(Vector3.back, myPosition);
			
            // Inside the ±0.1 band around the head's x the current direction is kept. Only a head
            // more than 0.1 to the left or right forces a change, which stops the crab toggling
            // every frame when it is directly above or below the head.
            if (myPosition.x < -0.1f && movingRight)
            {
                movingRight = false;
            }
            else if (myPosition.x > 0.1f && !movingRight)
            {
                movingRight = true;
            }
            else if (myPosition.x >= -0.1f && movingRight)
            {
                movingRight = true;
            }
			else
			{
				movingRight = false;
			}

			if(movingRight)
			{
				direction *= -1;
			}

			this.gameObject.GetComponent<Rigidbody>().AddForce(direction.normalized * accel, ForceMode.Acceleration);

            // A second push toward the head, scaled by attachForce, keeps the crab circling the
            // head instead of drifting off along the tangent.
            this.gameObject.GetComponent<Rigidbody>().AddForce(myPosition.normalized * attractiveFactor, ForceMode.Acceleration);
            if (this.gameObject.GetComponent<Rigidbody>().velocity != Vector3.zero)
            {

                Quaternion toRotation = Quaternion.identity;
                if (movingRight)
                {
                    toRotation = Quaternion.LookRotation(Vector3.Cross(direction, Vector3.forward), Vector3.forward);
                }
                else
                {
                    toRotation = Quaternion.LookRotation(Vector3.Cross(direction, Vector3.forward), Vector3.back);
                }
                toRotation.x = 0;
                toRotation.y = 0;

                // A factor of 1 snaps straight to the target rotation.
                this.gameObject.transform.rotation = Quaternion.Slerp(this.gameObject.transform.rotation, toRotation, 1f);
            }

            if (this.gameObject.GetComponent<Rigidbody>().velocity.magnitude > homingMaximumSpeed)
            {
                this.gameObject.GetComponent<Rigidbody>().velocity =
                    this.gameObject.GetComponent<Rigidbody>().velocity.normalized * homingMaximumSpeed;
            }

			// Once the head is one unit or more away (squared distance of 1 or more), the crab
			// lets go and returns to floor walking.
			if (myPosition.sqrMagnitude >= 1f)
			{
				attachBossAttack = false;
			}
		}
		
		// Non-hermit crabs spin when within attackPosition of the head in x. spinReady blocks a
		// repeat until SpinAttackCoolDownTimer ends.
		if(Mathf.Abs(myPosition.x) < attackPosition && hermitCrab == false && spinReady == true)
		{
			SpinAttack(myPosition);
		}
		
		if (mySprite != null)
		{
			AnimateCrab(myPosition);
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		// Only hermit crabs latch on. The flag is set before the next check, so a latching hit
		// skips the direction flip.
		if(hermitCrab && iCollision.gameObject.tag == GHConst.TAG_BODY_PART){
			attachBossAttack = true;
		}
			
		if(attachBossAttack == false){
			// Only objects whose position is at or above the crab turn it, so the floor beneath it
			// does not.
			if(iCollision.gameObject.transform.position.y >= theTransform.position.y){
				movingRight = !movingRight;
				SoundManager.instance.PlaySound(crabSounds, transform.position);
				if (mySprite != null)
				{
					SwitchAttackImage();
				}
			}
		}
		
		// hasCollided limits damage and explosions to one per hitCoolDownTime; HitCoolDownTimer
		// clears it again.
		if(hasCollided == false &&
           iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
        {
			StartCoroutine(HitCoolDownTimer());

			GameObject prefab = GetExplosionPrefabOnBoss();
			SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position);
			SendBossDamage(iCollision);
			DoExplosion(prefab, explosionForce, explosionTorque,
			            explosionRadius, explosionUpwardMult, iCollision.transform.position);

			hasCollided = true;
		}
    }
	
	protected virtual void AnimateCrab(Vector3 bossCrabPosition)
	{
		
		// Hermit crabs near the head switch to AttackAnimationRate, e.g. 0.1 s per frame instead
		// of 1 s.
		if (Mathf.Abs(bossCrabPosition.x) < attackPosition && hermitCrab == true)
		{
			currentAnimationRate = AttackAnimationRate;
		}
		else
		{
			currentAnimationRate = AnimationRate;
		}
		
		if (isAnimating == true)
		{
			// The timer counts up to the current rate, then the next frame is shown and the timer
			// restarts at 0.
			if (spriteTimer < currentAnimationRate)
			{
				spriteTimer += Time.deltaTime;
			}
			else
			{
				spriteTimer = 0;
				// Shows frames minframe through maxframe. With minframe 1 and maxframe 3 it shows
				// 1, 2, 3, then loops back to 1 and leaves currentFrame at 2. Without looping it
				// stays on the last frame shown.
				if (currentFrame < maxframe + 1)
				{
					int n = mySprite.GetSpriteIdByName(spriteName + currentFrame);
					mySprite.spriteId = n;
					if (crabCustomizable && customSprite != null)
					{
						n = customSprite.GetSpriteIdByName(spriteName + currentFrame + "_gradient");
						customSprite.spriteId = n;
						// The gradient overlay is re-skinned after each frame change so it keeps
						// the current skin.
						SkinChangeHandler(weaponID, currentSkin);
					}
					currentFrame++;
				}
				else
				{
					if (isLooping)
					{
						currentFrame = minframe;
						int n = mySprite.GetSpriteIdByName(spriteName + currentFrame);
						mySprite.spriteId = n;
						if (crabCustomizable && customSprite != null)
						{
							n = customSprite.GetSpriteIdByName(spriteName + currentFrame + "_gradient");
							customSprite.spriteId = n;
							SkinChangeHandler(weaponID, currentSkin);
						}
						currentFrame++;
					}
				}
			}
		}
	}
	
	protected virtual void SwitchAttackImage()
	{
		if (isAnimating == true)
		{
			
			// Frame maxframe + 1 is the attack image, which sits outside the normal loop. An id of
			// 0 is treated as no such frame and leaves the sprite as it is.
			int n = maxframe + 1;
			int texture = mySprite.GetSpriteIdByName(spriteName + n);
			
			if (texture != 0)
			{
				mySprite.spriteId = texture;
				// Resetting the timer keeps the attack image on screen for a full animation
				// period.
				spriteTimer = 0;
				if (crabCustomizable && customSprite != null)
				{
					texture = customSprite.GetSpriteIdByName(spriteName + n + "_gradient");
					if (texture != 0 && crabCustomizable)
					{
						customSprite.spriteId = texture;
						SkinChangeHandler(weaponID, currentSkin);
					}
				}
			}
		}
	}
	
	protected virtual void SpinAttack(Vector3 attackDirection)
	{
		
		// Kicks the crab upward and spins it about z. AddForce without a mode uses
		// ForceMode.Force, so the crab's mass affects the hop.
		this.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * spinAttackForce);
		this.gameObject.GetComponent<Rigidbody>().AddTorque(Vector3.forward * spinAttackTorque);
		spinReady = false;
		StartCoroutine(SpinAttackCoolDownTimer());
		SoundManager.instance.PlaySound(spinSounds, transform.position);
	}
	
	protected IEnumerator SpinAttackCoolDownTimer()
	{
		// Re-arms the spin attack after spinCoolDown seconds.
		yield return new WaitForSeconds(spinCoolDown);
		
		spinReady = true;
	}
	
	protected IEnumerator HitCoolDownTimer()
	{
		yield return new WaitForSeconds(hitCoolDownTime);
		
		hasCollided = false;
	}
}
