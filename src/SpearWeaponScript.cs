/*
 * Drives a thrown spear that can home toward the boss body, drag a rope drawn by a LineRenderer,
 * and stick into the boss or a wall. Start begins a short timer that enables wall sticking, Update
 * and FixedUpdate keep the rope anchor on the spear and steer it, and OnCollisionEnter decides
 * whether to stick and, when destroyAfterExplosion is set, destroys the weapon. hasAttached and
 * hasStabbedBoss carry the sticking result between these steps.
 */
using UnityEngine;
using System.Collections;

public class SpearWeaponScript : WeaponScript
{
	public UnityEngine.GameObject ropeAnchor; 
	private Vector3 initialAnchorPos;
	protected FixedJoint stabJoint;
	public bool homingEnabled;
	protected BossScript boss;
	public bool bulletHoles;
	
	public bool willAttachToBoss = true;
	public bool willAttachToWall = true;
	public bool destroyColliderAfterStabbed = true;
	public bool destroyAfterExplosion = true;
	public float homingForce = 100f;
	public float homingMaximumSpeed = 2f;
	public float homingRotateSpeed = 500f;
	public float bulletChance = 0.3f;
	
	protected bool hasAttached;
	protected bool hasStabbedBoss;
	/// <summary>
	/// False for the first MIN_FLY_TIME_TO_STAB_WALL seconds, so walls and other objects cannot
	/// hold the spear during that time.
	/// </summary>
	protected bool canCollideWall;
	protected const float MIN_FLY_TIME_TO_STAB_WALL = 0.02f;
	protected Quaternion initialRotation;
	
	private LineRenderer lineRenderer;
	/// <summary>
	/// Their positions fill the LineRenderer points in array order, one index per segment.
	/// </summary>
	public GameObject[] ropeSegments; 
	

	
	protected override void Start () {
		base.Start();
		StartCoroutine(StartCanCollideTimer());
		
		boss = PlayScene.instance.GetBoss();
		initialRotation = theTransform.rotation;

		lineRenderer = GetComponent<LineRenderer>(); 
		if(ropeAnchor != null)
		{
			initialAnchorPos = ropeAnchor.transform.position;
			Debug.Log("Position: "+initialAnchorPos.ToString());
		}

	}

	protected override void Update()
	{
		base.Update();
		if (ropeAnchor != null)
		{
			// The anchor's Rigidbody and transform are both moved so the rope's end follows the
			// spear.
			ropeAnchor.GetComponent<Rigidbody>().position = this.gameObject.transform.position;
			ropeAnchor.gameObject.transform.position = this.gameObject.transform.position;
		}


		if (lineRenderer != null )
		{
			int i = 0; 
			foreach(GameObject rope in ropeSegments)
			{
			   Vector3 position = rope.gameObject.transform.position; 
			   lineRenderer.SetPosition(i, position);
			   i++;
			}
		}
	}
	
	
	virtual protected void FixedUpdate () {
		
		if(ropeAnchor != null)
		{
			ropeAnchor.GetComponent<Rigidbody>().position = this.gameObject.transform.position;
			ropeAnchor.gameObject.transform.position = this.gameObject.transform.position;
		}
		if (boss == null)
			boss = PlayScene.instance.GetBoss();
		if (boss == null) return;
		
		if (homingEnabled && this.gameObject.GetComponent<Rigidbody>() != null)
		{
			// Force scales with mass and frame time. Example: homingForce 100, deltaTime 0.02,
			// mass 1 gives a force of 2 toward the boss body.
			float accelerationForce = homingForce*Time.deltaTime*this.gameObject.GetComponent<Rigidbody>().mass;
			this.gameObject.GetComponent<Rigidbody>().AddForce((boss.body.transform.position - this.gameObject.transform.position).normalized*accelerationForce, ForceMode.Force);
			if (this.gameObject.GetComponent<Rigidbody>().velocity != Vector3.zero)
			{
				//Only LookRotation of Y and Z NOT X

				Quaternion rotation = Quaternion.LookRotation(this.gameObject.GetComponent<Rigidbody>().velocity, new Vector3(0, 0, -1));
				rotation.x = 0f;
				rotation.y = 0f;
				this.gameObject.transform.rotation = Quaternion.Slerp(this.gameObject.transform.rotation, rotation, Time.deltaTime*homingRotateSpeed);
			}
			
			if (this.gameObject.GetComponent<Rigidbody>().velocity.magnitude > homingMaximumSpeed)
			{
				// Caps speed at homingMaximumSpeed while keeping the direction.
				this.gameObject.GetComponent<Rigidbody>().velocity = this.gameObject.GetComponent<Rigidbody>().velocity.normalized*homingMaximumSpeed;
			}
			
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		Transform tra = iCollision.transform;
		base.OnCollisionEnter(iCollision);
		
		if (GameModel.IsRatedR() && PlayScene.instance.GetBoss() != null && PlayScene.instance.GetBoss().IsBossDead() == false
			&& bulletHoles  && Random.value < bulletChance)
		{
		}


		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			if (!hasAttached && willAttachToBoss)
			{   
				Debug.Log("Hit boss");
				hasAttached = true;
				hasStabbedBoss = true;
			}


			if (PlayScene.instance.IsBackWall(tra.position))
			{
			}
		}
		else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
		{   
			if (!hasAttached && willAttachToWall && canCollideWall)
			{   
				Debug.Log("Hit wall");
				hasAttached = true;
			}
		} 
		else 
		{
			if (!hasAttached && willAttachToWall && canCollideWall)
			{   
				hasAttached = true;
			}
		}
		
		// Sticking makes the body kinematic; a boss hit is handed to the boss's AttachToBoss, any
		// other hit parents the spear to the object hit.
		if (hasAttached)
		{
			this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			
			if (hasStabbedBoss)
			{   
				Debug.Log("Hit boss 2");
				boss.AttachToBoss(this.gameObject, iCollision.gameObject);
			}
			else
			{		
				theTransform.parent = iCollision.transform;
			}
			Vector3 localPos = theTransform.localPosition;
			
			if (weaponInFrontOfBoss)
			{
				localPos.z = BOSS_Z_OFFSET;
			}
			else
			{
				// Depth used when the spear is not in front of the boss.
				localPos.z = -0.48f;
			}
			theTransform.localPosition = localPos;
			// Restores the throw-time rotation so the stuck spear keeps its launch angle.
			theTransform.rotation = initialRotation;
			if (destroyColliderAfterStabbed)
				this.gameObject.GetComponent<Collider>().enabled = false;

		}

		if (destroyAfterExplosion)
		{
			DestroyWeapon();
		}

	}
	
	protected IEnumerator StartCanCollideTimer()
	{
		yield return new WaitForSeconds(MIN_FLY_TIME_TO_STAB_WALL);
		canCollideWall = true;
	}
	
   
}
