/*
 * A gun projectile that, on impact, attaches a splat of remains to the object it hit before the
 * base collision handling runs. Hitting an object named head uses the head remains and makes the
 * boss cry. Anything else uses the body remains with a tighter scatter.
 */
using UnityEngine;

public class SauceGunWeaponScript : GunWeaponScript
{
		
	public GameObject[] prefabRemainsOnHead;
	public GameObject[] prefabRemainsOnBody;
	public int WeaponNumber;
	public int weaponColour;

	protected override void OnCollisionEnter(Collision iCollision) 
	{	
		float randomScale = 1.0f;
		float randomPos = 0.1f;

		if (iCollision.gameObject.name == "head" && prefabRemainsOnHead != null) 
		{
			ShowFruitRemains(prefabRemainsOnHead, iCollision.gameObject.transform.position, iCollision.gameObject, randomScale, randomPos);
			PlayScene.instance.GetBoss().PlayBossCryAction();
		} 
		else if (prefabRemainsOnBody != null)
		{
			randomScale = 0.2f;
			randomPos = 0.02f;
			ShowFruitRemains(prefabRemainsOnBody, iCollision.gameObject.transform.position, iCollision.gameObject, randomScale, randomPos);
		}
			
		base.OnCollisionEnter(iCollision);
	}

	protected virtual void ShowFruitRemains(GameObject[] iRemains, Vector3 iPos, GameObject iObjectToAttach, float randomScale, float randomPos)
	{
		if (iRemains == null || iRemains.Length == 0) 
		{
			return;
		}

		float rand = randomPos;

		// Scattered up to randomPos on x and y around the hit object, with z fixed at -1.5.
		Vector3 position = 
			new Vector3
		(
			Random.Range(iPos.x - rand, iPos.x + rand),
			Random.Range(iPos.y - rand, iPos.y + rand),
			-1.5f
		);

		// WeaponNumber picks the prefab, so it must be a valid index into whichever array is
		// passed in.
		GameObject remains = Instantiate (iRemains[WeaponNumber], position, Quaternion.identity) as GameObject;

		float randomRot = Random.value * 360f;
		remains.transform.Rotate (Vector3.forward, randomRot);

		// Parenting makes the remains move with the object that was hit.
		remains.transform.parent = iObjectToAttach.transform;
	}
}
