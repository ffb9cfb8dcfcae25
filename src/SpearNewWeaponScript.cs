/*
 * A throwing-knife variant that sticks to the first boss part or wall it reaches and keeps its
 * collider after sticking. Only body-part hits reach the base collision handler; the attach step
 * below runs once, on the collision that first sets hasAttached.
 */
using UnityEngine;

public class SpearNewWeaponScript : ThrowingKnifeWeaponScript
{
	public string saiBloodImage = "Sai_blood";   

	protected override void Start()
	{
		base.Start();
		// Set after base.Start so this value replaces whatever the base set up.
		destroyColliderAfterStabbed = false;
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		Transform tra = iCollision.transform;
		// A spear already stuck keeps its place when something else hits its collider.
		bool wasAttached = hasAttached;
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			if (!hasAttached && willAttachToBoss)
			{   
					hasAttached = true;
					hasStabbedBoss = true;
			}

			if (PlayScene.instance.IsBackWall(tra.position))
			{
			}
			
			base.OnCollisionEnter(iCollision); 
		}
		else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
		{   
	            if (!hasAttached && willAttachToWall && canCollideWall)
			{   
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
		
		if (hasAttached && !wasAttached)
		{
			// Removing the Rigidbody stops physics from moving the spear once it is parented to
			// what it hit.
			Destroy (this.gameObject.GetComponent<Rigidbody>());
			theTransform.parent = iCollision.transform;
			Vector3 localPos = theTransform.localPosition;
				if (this.weaponInFrontOfBoss)
				{
					localPos.z = BOSS_Z_OFFSET;
			    }
				else
				{
					// Depth used when the spear is not drawn in front of the boss.
					localPos.z = 0.54f;
			    }
				theTransform.localPosition = localPos;
				theTransform.rotation = initialRotation;
		if (destroyColliderAfterStabbed)
			this.gameObject.GetComponent<Collider>().enabled = false;
		}
	}
}
