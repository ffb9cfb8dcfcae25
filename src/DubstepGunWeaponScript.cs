/*
 * Gun projectile that, after the base collision handling, makes the current boss play its dancing
 * action when a body part is hit.
 */
using UnityEngine;

public class DubstepGunWeaponScript : GunWeaponScript
{
	protected override void OnCollisionEnter (Collision iCollision)
	{
		base.OnCollisionEnter (iCollision);
		
		if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) //hit
		{
			
			BossScript curBoss = PlayScene.instance.GetCurrentBoss();
			if (curBoss != null)
			{
				curBoss.PlayDancingAction(0.3f);
			}
		}
	}
	
}
