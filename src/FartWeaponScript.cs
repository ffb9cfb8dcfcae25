/*
 * Deals one hit. The weapon starts unarmed and is armed after waitTime. On its first contact with
 * a body part, it damages the current boss's head and pushes the boss body away.
 */
using UnityEngine;
using System.Collections;

public class FartWeaponScript : WeaponScript 
{
	/// <summary>
	/// Starts true so nothing is hit during the first waitTime seconds.
	/// </summary>
	private bool hasHit = true;
	private float waitTime = 1.0f;
	
	protected override void Start ()
	{
		base.Start();
		StartCoroutine(Wait());		
	}
	
	protected IEnumerator Wait()
	{
		yield return new WaitForSeconds(waitTime);
		hasHit = false;
	}
	
	
	protected void OnTriggerStay( Collider iCollider )
	{
		if( !hasHit )
		{
			if( iCollider.gameObject.tag == GHConst.TAG_BODY_PART )
			{
				// Set first so later stay frames don't hit again; nothing resets it.
				hasHit = true;
				
				BossScript bossScript = PlayScene.instance.GetCurrentBoss();
				
				if( bossScript )
				{
					SendBossDamage( bossScript.head );
					
					Vector3 forceDirection = ( bossScript.bodyTransform.position - transform.position ).normalized;
					
					bossScript.bodyTransform.GetComponent<Rigidbody>().AddForce( forceDirection * explosionForce );
				}
			}
		}
	}
}
