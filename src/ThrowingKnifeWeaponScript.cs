using UnityEngine;
using System.Collections;

/// <summary>
/// A thrown blade that sticks where it lands: into the boss (and hurts him) or, after a short
/// flight, into a wall or anything else. Once stuck it moves with what it hit and keeps the
/// rotation it was thrown with.
/// </summary>
public class ThrowingKnifeWeaponScript : WeaponScript
{
	public bool willAttachToBoss = true;
	public bool willAttachToWall = true;
	
	/// <summary>
	/// Wall sticking waits this long so a knife thrown next to a wall doesn't stick at once.
	/// </summary>
	protected const float MIN_FLY_TIME_TO_STAB_WALL = 0.02f;
	
	protected bool destroyColliderAfterStabbed = true;
	protected bool hasAttached = false;
	protected bool hasStabbedBoss = false;
	protected bool canCollideWall = false;
	protected Quaternion initialRotation;
	
	protected override void Start()
	{
		base.Start();
		StartCoroutine(StartCanCollideTimer());
		initialRotation = theTransform.rotation;
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(!hasAttached)
		{
			if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				if(willAttachToBoss)
				{
					hasAttached = true;
					hasStabbedBoss = true;
				}
			}
			else if(willAttachToWall && canCollideWall)
			{
				hasAttached = true;
			}
			
			if(hasAttached)
			{
				// Physics lets go of the knife; the object it hit carries it from now on.
				Destroy(GetComponent<Rigidbody>());
				if(hasStabbedBoss)
				{
					PlayScene.instance.GetBoss().AttachToBoss(gameObject, iCollision.gameObject);
				}
				else
				{
					theTransform.parent = iCollision.transform;
				}
				theTransform.rotation = initialRotation;
				
				if(destroyColliderAfterStabbed)
				{
					GetComponent<Collider>().enabled = false;
				}
			}
		}
		
		base.OnCollisionEnter(iCollision);
	}
	
	protected IEnumerator StartCanCollideTimer()
	{
		yield return new WaitForSeconds(MIN_FLY_TIME_TO_STAB_WALL);
		canCollideWall = true;
	}
}
