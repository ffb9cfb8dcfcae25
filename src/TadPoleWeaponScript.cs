/*
 * Drives a tadpole projectile that flips to face the boss and alternates between two sprite names
 * every 0.1 seconds. For up or down punches, each physics step pushes it along a fixed sideways
 * direction so its path bends, and its rotation follows its velocity. A trigger hit on a body part
 * disables its collider, plays a sound, damages that part and explodes.
 */
using System.Collections;
using UnityEngine;

public class TadPoleWeaponScript : WeaponScript {
	public enum PunchType {Up = 0, Straight, Down};
	protected PunchType punchType = PunchType.Straight;
	private bool invert;
	public float adjustmentForce = 750f;
	protected Vector3 adjustmentDirection = Vector3.zero;
	public string image1Name;
	public string image2Name;
	private bool image1 = true;
	public GameObject whiteImage;
	
	protected virtual void FixedUpdate(){
		if(punchType != PunchType.Straight){
			// Scaling by deltaTime ties each push to the step length. At 750 with a 0.02 s step,
			// each push is 15 times adjustmentDirection.
			float calculatedForce = adjustmentForce * Time.deltaTime;
			gameObject.GetComponent<Rigidbody>().AddForce(adjustmentDirection * calculatedForce, ForceMode.Impulse);
			if (gameObject.GetComponent<Rigidbody>().velocity != Vector3.zero){
				Quaternion lookAt = Quaternion.LookRotation(gameObject.GetComponent<Rigidbody>().velocity, new Vector3(0, 0, -1));
				lookAt.x = 0;
				lookAt.y = 0;
				gameObject.transform.rotation = lookAt;
			}
		}
	}
	
	public override void InitWeaponScript (Vector3 iWeaponPosition, int iWeaponLevel)
	{
		base.InitWeaponScript (iWeaponPosition, iWeaponLevel);
		if (iWeaponPosition.x > PlayScene.instance.GetBoss().head.transform.position.x) {
			Vector3 newScale = transform.localScale;
			newScale.x *= -1;
			transform.localScale = newScale;
			invert = true;
		}
		StartCoroutine(Wiggle());
	}
	
	public void setPunchType(PunchType punch){
		punchType = punch;
		tk2dSprite spriteUsed = GetComponentInChildren<tk2dSprite>();
		bool changeColour = false;
		// For Up, the two sign flips cancel unless the tadpole is inverted. For Down, only an
		// inverted tadpole flips the sign. Straight zeroes the upward multiplier.
		if (punch == PunchType.Up) {
			explosionUpwardMult *= -1f;
			if (!invert){
				changeColour = true;
				explosionUpwardMult *= -1f;
			}
		} else if (punch == PunchType.Straight) {
			explosionUpwardMult = 0f;
			if (Random.value < 0.5) {
				changeColour = true;
			}
		} else if (invert) {
			changeColour = true;
			explosionUpwardMult *= -1f;
		}
	}
	
	public void setAdjustmentDirection(Vector3 targetVector, Vector3  launchVector){
		// Rotates targetVector 90 degrees counterclockwise, so (1,0) becomes (0,1), and the length
		// stays the target distance. The cross-product test below reverses it when the launch was
		// swung counterclockwise from the target, so the push turns the flight back toward the
		// target.
		adjustmentDirection.x = targetVector.y * -1f;
		adjustmentDirection.y = targetVector.x;
		if (targetVector.x * launchVector.y > targetVector.y * launchVector.x) {
			adjustmentDirection = adjustmentDirection * -1f;
		}
	}
	
	protected void OnTriggerEnter(Collider iCollider){
		if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART){		//check if the body part hit is a boss' body part
			GetComponent<Collider>().enabled = false;
			SoundManager.instance.PlaySound(collideBossSounds, theTransform.position);
			SendBossDamage(iCollider.gameObject.GetComponent<BodyPart>());
			DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
		}
	}
	
	protected IEnumerator Wiggle(){
		while(true){
			yield return new WaitForSeconds(0.1f);
			if (image1){
				GHTool.ChangeSprite(gameObject, image2Name);
				if (whiteImage != null) {
					GHTool.ChangeSprite(whiteImage, image2Name);
				}
				image1 = false;
			}else{
				GHTool.ChangeSprite(gameObject, image1Name);
				if (whiteImage != null) {
					GHTool.ChangeSprite(whiteImage, image1Name);
				}
				image1 = true;
			}
		}
	}
}
