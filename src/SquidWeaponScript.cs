using UnityEngine;

public class SquidWeaponScript : GunWeaponScript {
	public GameObject[] prefabRemainsOnHead;
	public GameObject[] prefabRemainsOnBody;
	
	public int WeaponNumber;
	public int weaponColour;
	
	protected override void OnCollisionEnter (Collision iCollision) {
		float randomScale = 1f;
		float randomPos = 0.1f;
		
		// Head hits get full-size scatter (0.1); any other collider gets the tighter 0.2 scale and
		// 0.02 offset values.
		if (iCollision.gameObject.name == "head" && prefabRemainsOnHead != null) {
			ShowFruitRemains(prefabRemainsOnHead, iCollision.gameObject.transform.position, iCollision.gameObject, randomScale, randomPos);
		}else if (prefabRemainsOnBody != null) {
			randomScale = 0.2f;
			randomPos = 0.02f;
			ShowFruitRemains(prefabRemainsOnBody, iCollision.gameObject.transform.position, iCollision.gameObject, randomScale, randomPos);
		}
		
		base.OnCollisionEnter(iCollision);	
	}
	
	//call these functions when you are ready to have the weapon affect the boss's body
	protected virtual void ShowFruitRemains (GameObject[] iRemains, Vector3 iPos, GameObject iObjectToAttach, float randomScale, float randomPos) {
		if (iRemains == null || iRemains.Length == 0) {
			return;
		}
		
		//reset the position of the fruit remains body
		float positionOffset = randomPos;
		// Z is fixed at -1.5 so the remains sit in front of the body part regardless of its depth.
		Vector3 newPos = new Vector3(Random.Range(iPos.x - positionOffset, iPos.x + positionOffset), Random.Range(iPos.y - positionOffset, iPos.y + positionOffset), -1.5f);
		// WeaponNumber picks the remains prefab, so it must be a valid index into whichever array
		// was passed; head and body arrays both need at least WeaponNumber+1 entries.
		GameObject tmpGO = (GameObject) Instantiate (iRemains[WeaponNumber], newPos, Quaternion.identity);
		
		//change rotation of the fruit remains body
			float initRotation = Random.value * 360f;
			tmpGO.transform.Rotate(Vector3.forward, initRotation);
		
		//assign it to the body part as a child
		tmpGO.transform.parent = iObjectToAttach.transform;
	}
}
