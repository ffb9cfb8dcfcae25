/*
 * Controls a dragged lance sword that always points toward the boss head while the player holds
 * it. Holding it nearly still while dragging fills a charge that the glow sprite shows. A full
 * charge starts a spin attack that pushes the rigidbody at the head three times. If the held sword
 * hits the head, a hinge joint pins it there, and at some weapon levels the head may be severed
 * and later dropped. A separate pair of methods shifts an iTween path onto the boss body and
 * tweens the sword along it, on the side chosen by the last spin attack.
 */
using UnityEngine;
using System;
using System.Collections;

public class LanceSwordWeaponScript : SwordActionMeleeWeaponScript {
	/// <summary>
	/// Seconds of holding still needed to charge a spin attack. The array is indexed by
	/// weaponLevelInInt, so it needs one entry per level.
	/// </summary>
	public float[] spinAttackChargeTime = new float[2]{1,0.8f};
    public tk2dSprite glowSprite;
	public float maxMoveToCharge = 0.5f;
    public float spinAttackDuration = 1;

	public float attackTime = 0.5f;

	public AudioClip[] spinSounds;
	public AudioClip [] Trumpet;

	public Collider handleCollider;
    
	protected bool doingSpinAttack;
	protected float spinAttackChargeTimer;
    
	/// <summary>
	/// Starting off screen makes the first drag move look large, so charging cannot begin on the
	/// very first frame.
	/// </summary>
	protected Vector3 lastPos = GHConst.POS_OFF_SCREEN;

	protected BossScript boss;

	private bool attackFromRight = true;
	
	protected bool attached;
	protected float breakForce = 50f;
	/// <summary>
	/// Chance, per weapon level, that a head attachment severs the head. For example, level 1 uses
	/// 0.6.
	/// </summary>
	protected float[] severHeadChance = new float[2]{0.5f, 0.6f};

	public float swordForcePush;

    private BossScript BS;

	protected HingeJoint joint;

	protected bool isHolding;
	protected override void Start()
	{
		base.Start();

		turnPSOff();
		if (Trumpet!=null)
			SoundManager.instance.PlaySound(Trumpet,transform.position);
		
        this.boss = PlayScene.instance.GetCurrentBoss();

        BS = PlayScene.instance.GetBoss();
	}
	
	protected override void Update ()
	{
		base.Update();
		
		//팔로 위치 잡기 
		if(IsBeingDragged)
		{
			Quaternion rot = Quaternion.identity;
            if (this.boss == null)
            {
                this.boss = PlayScene.instance.GetCurrentBoss();
            }
			// The direction runs from the head to the sword, with Z as the up vector. Keeping only
			// the z and w components restricts the rotation to a turn about the Z axis.
			rot = Quaternion.LookRotation(gameObject.transform.localPosition - boss.head.transform.position, new Vector3(0,0,1));
			rot.x = 0;
			rot.y = 0;
			gameObject.transform.rotation = rot; //이러면 칼이 바라보는 방향이 90도.

		}
	}
	
	protected void DoSpinAttack()
	{
        if (this.boss == null)
        {
            this.boss = PlayScene.instance.GetCurrentBoss();
        }

		// The side is remembered for the path methods: a sword to the right of the boss body uses
		// attackPathRight.
		if (transform.position.x > boss.body.transform.position.x)
			attackFromRight = true;
		else
			attackFromRight = false;

		doingSpinAttack = true;
        spinAttackChargeTimer = 0;
        StartCoroutine(SwordAttackEnum());
	}
	
	protected void FixTweenerLocations()
	{
		string name = string.Empty;

		if (attackFromRight)
			name = "attackPathRight";
		else
			name = "attackPathLeft";
		
		Vector3[] path = iTweenPath.GetPath(name);
		
		Vector3 deltaTransform = Vector3.zero;

        if (this.boss == null)
        {
            this.boss = PlayScene.instance.GetCurrentBoss();
        }

		// Node 8 is the anchor, so the path must have at least nine nodes. For example, if node 8
		// is at (5,2) and the body is at (3,1), every node moves by (-2,-1).
		deltaTransform = path [8] - boss.body.transform.position;
		deltaTransform.z = 0f;
		
		float currentZ = transform.position.z;

		//actually alters the path
		for (int i = 0; i < path.Length; i++) {
			path[i] = path[i] - deltaTransform;
			path[i].z = currentZ;
			// The shifted node is written back into the shared path table under the lower-case
			// key, so later GetPath calls return the moved path.
			iTweenPath.paths[name.ToLower()].nodes[i] = path[i];
		}
	}
	
	protected void ITweenSword()
	{
		string path = string.Empty;

		if (attackFromRight)
			path = "attackPathRight";
		else
			path = "attackPathLeft";

		// Both colliders become triggers so the tween can carry the sword through walls and the
		// boss, and so that OnTriggerEnter's trigger check can pass.
		wallCollider.isTrigger = true;
		handleCollider.isTrigger = true;
		
		iTween.MoveTo (gameObject, 
		               iTween.Hash ("path", iTweenPath.GetPath (path),
		             "time", attackTime,
		             "easetype", iTween.EaseType.linear));
	}

	protected IEnumerator SwordAttackEnum()
	{        
		
		if (this.spinSounds != null)
			SoundManager.instance.PlaySound(this.spinSounds, transform.position);

        Vector3 aimVec = boss.head.transform.position - transform.position;
		aimVec = aimVec.normalized;
		// Each of the three pulses re-aims at the head's current position. The pulses are a third
		// of spinAttackDuration apart, so the attack ends after the full duration.
		this.GetComponent<Rigidbody>().AddForce(aimVec*this.swordForcePush, ForceMode.Impulse);

		yield return new WaitForSeconds (this.spinAttackDuration / 3);
		
		if (this.spinSounds != null)
			SoundManager.instance.PlaySound(this.spinSounds, transform.position);
		
        aimVec = boss.head.transform.position - transform.position;
		aimVec = aimVec.normalized;
		this.GetComponent<Rigidbody>().AddForce(aimVec*this.swordForcePush, ForceMode.Impulse);
		
		yield return new WaitForSeconds (this.spinAttackDuration / 3);
		
		if (this.spinSounds != null)
			SoundManager.instance.PlaySound(this.spinSounds, transform.position);
		
        aimVec = boss.head.transform.position - transform.position;
		aimVec = aimVec.normalized;
		this.GetComponent<Rigidbody>().AddForce(aimVec*this.swordForcePush, ForceMode.Impulse);
		
		yield return new WaitForSeconds (this.spinAttackDuration / 3);
		
		// Clearing the flag lets OnDragMoved start charging again and lets head attachment happen
		// again.
		this.doingSpinAttack = false;
        this.spinAttackChargeTimer = 0;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected virtual void OnTriggerEnter(Collider iCollider)
	{
	    // Trigger hits only count while this collider is set as a trigger, such as during
	    // ITweenSword.
	    if (!this.GetComponent<Collider>().isTrigger)
	    {
	        return;
	    }

        GameObject explosionPrefab = null;

		if (!hasCollidedBoss && iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{

			explosionPrefab = explosionPSOnBossPrefab[weaponLevelInInt];
			
			SendBossDamage(iCollider.gameObject.GetComponent<BodyPart>());
			DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
            
			if (collideBossSounds != null)
				SoundManager.instance.PlaySound(collideBossSounds, transform.position);
			
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)    
	{	
		if (!attached)
        {
			base.OnCollisionEnter(iCollision); //Does the isBeingDragged AddExplosionForce
			
			// Attaching needs the player to be holding the sword outside a spin attack, and the
			// boss to be alive.
			if (!doingSpinAttack && isHolding && iCollision.gameObject.name == "head" && !PlayScene.instance.GetBoss().IsBossDead())
			{
				attached = true;

				joint = gameObject.AddComponent<HingeJoint>();
				joint.connectedBody = iCollision.gameObject.GetComponent<Rigidbody>();
				// With a break force of 50, a strong enough pull separates the sword from the head
				// through physics.
				joint.breakForce = breakForce;

                StartCoroutine(CanAttachAgainSoon());
	
				bool hasSeverHead;
                // Both the random roll and the rating check must pass for the head to be severed.
                if (iCollision.gameObject.name == "head" && UnityEngine.Random.value < this.severHeadChance[weaponLevelInInt])
					hasSeverHead = GameModel.IsRatedR();
				else
					hasSeverHead = false;
				if (hasSeverHead)
				{
					PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.Head);
					StartCoroutine(DropHead(joint));
				}
			}
        }
	}

    private IEnumerator CanAttachAgainSoon()
    {
        // After 1.2 s a new head collision can attach again. The joint is not removed here.
        yield return new WaitForSeconds(1.2f);

        attached = false;
    }

    private IEnumerator DropHead(HingeJoint joint)
    {
        yield return new WaitForSeconds(1f);

        if (joint != null)
        {
            // A break force of zero makes Unity break the joint on the next physics step, which
            // drops the severed head. The boss limbs are then reattached.
            joint.breakForce = 0;
            if (BS != null)
            {
                BS.AttachBossLimbs();
            }
        }
    }
    protected void turnPSOn()
    {
        //glow
        ParticleSystem[] ps_list = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in ps_list)
        {
            ps.enableEmission = true;
        }
    }
	protected void turnPSOff()
    {
        //glow
        ParticleSystem[] ps_list = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in ps_list)
        {
            ps.enableEmission = false;
        }
    }

	protected override void OnDragEnd()
	{
		isHolding = false;
        base.OnDragEnd();
       
		spinAttackChargeTimer = 0;
		turnPSOff ();
	}

	protected override void OnDragBegin()
	{
		isHolding = true;
		base.OnDragBegin();
		 
		turnPSOn ();
	}

	protected override void OnDragMoved()
	{
		//check if user is charging up the spin attack
		if (!this.doingSpinAttack && !this.attached)
		{
			float moveSqr = (transform.position - lastPos).sqrMagnitude;
			lastPos = transform.position;

			// This compares the squared distance moved in one frame with the threshold, so 0.5
			// allows about 0.7 units of movement.
			if (moveSqr < maxMoveToCharge)
			{
				//do charging
				spinAttackChargeTimer += Time.deltaTime;
                
				//update charging sprite
				if (glowSprite != null)
				{
					Color color = glowSprite.color;
					// Alpha grows with the charge. For example, 0.5 s into a 1 s charge gives 0.5.
					color.a = spinAttackChargeTimer / spinAttackChargeTime[weaponLevelInInt]; 	//alpha value
					glowSprite.color = color;
				}

				//so long as charged long enough, attack the boss
				if (spinAttackChargeTimer >= spinAttackChargeTime[weaponLevelInInt])
				{
					//do the attack
					DoSpinAttack();
				}
			}
	        
			else //if moving too much, set charge to 0
				spinAttackChargeTimer = 0;

		}
	}

}
