using UnityEngine;

/// <summary>
/// A bomb placed by touch that waits for its launcher's shot. Explode hurts the boss when a body
/// part is within explosionRadius, pushes and sets off what is around, and removes the bomb.
/// </summary>
public class C4WeaponScript : WeaponScript
{
	public void Explode()
	{
		// A bomb already gone (timed out or evicted) does not go off.
		if(isDestroyed)
		{
			return;
		}
		
		Vector3 position = theTransform.position;
		GameObject explosionPrefab = GetExplosionPrefabOnWall();
		
		// The boss is hurt once per blast, through the first of his parts in range.
		Collider[] cols = Physics.OverlapSphere(position, explosionRadius);
		foreach(Collider col in cols)
		{
			if(col == null) continue;
			
			BodyPart bp = col.gameObject.GetComponent<BodyPart>();
			if(bp != null)
			{
				SendBossDamage(bp);
				SoundManager.instance.PlaySound(collideBossSounds, position);
				explosionPrefab = GetExplosionPrefabOnBoss();
				break;
			}
		}
		
		DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position);
		DestroyWeapon();
	}
}
