using UnityEngine;
using System.Collections;

/// <summary>
/// A weapon the player drags and swings at the boss. A body part struck at hitBossVelocitySquare
/// or faster takes melee damage (full while dragged, a tenth otherwise) and a push; the next hit
/// counts once hitCoolDownTime has passed.
/// </summary>
public class MeleeWeaponScript : WeaponScript
{
	public float hitBossVelocitySquare = 4f;
	public float hitCoolDownTime = 0.3f;
	public Collider wallCollider;
	
	protected GameObject dragger;
	protected DraggableObject dragScript;
	protected bool hasCollidedBoss = false;
	
	protected override void Awake()
	{
		base.Awake();
		dragScript = GetComponentInChildren<DraggableObject>();
		if(dragScript != null)
		{
			dragger = dragScript.gameObject;
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			if(!hasCollidedBoss && GetComponent<Rigidbody>().velocity.sqrMagnitude >= hitBossVelocitySquare)
			{
				hasCollidedBoss = true;
				StopCoroutine("RunHitCoolDownTimer");
				StartCoroutine("RunHitCoolDownTimer");
				
				bool isBeingDragged = dragScript != null && dragScript.isBeingDragged;
				SendBossMeleeDamage(iCollision, isBeingDragged);
				SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position);
				
				// Only a swing the player is driving pushes the boss away.
				if(isBeingDragged)
				{
					DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
				}
			}
		}
		else if(iCollision.gameObject.tag == GHConst.TAG_WALL)
		{
			SoundManager.instance.PlaySound(collideWallSounds, iCollision.transform.position);
		}
	}
	
	protected IEnumerator RunHitCoolDownTimer()
	{
		yield return new WaitForSeconds(hitCoolDownTime);
		hasCollidedBoss = false;
	}
}
