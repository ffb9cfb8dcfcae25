/*
 * Drives a fish projectile that bites onto a boss body part. On contact it drops its Rigidbody and
 * collider, attaches to the boss and deals a first hit. BiteBoss then alternates closed- and
 * open-mouth sprites for TimeToBite bites, each with damage and a half-strength explosion. After
 * that the fish gets a new Rigidbody and is flung away. While hasBit is set, the base FixedUpdate
 * does not run.
 */
using UnityEngine;
using System.Collections;

public class CrazyFishWeaponScript : SpikyGloveWeaponScript
{
	
	public float[] InitialBiteWait = new float[] {1.0f, 0.5f};
	public float[] BetweenBiteWait = new float[] {0.5f, 0.3f};
	private int TimeToBite = 3;
	public float FallOffLaunchForce = 175;
	private bool hasBit = false;
	private BodyPart attachedBodyPart;
	
	private tk2dSprite[] sprites;
	
	public string OpenMouthImage = "CrazyFish";
	public string ClosedMouthImage = "CrazyFishClosed";
	
	protected override void FixedUpdate ()
	{
		if(!hasBit){
			base.FixedUpdate();
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART){
													
			hasBit = true;
			Destroy(gameObject.GetComponent<Rigidbody>());
			gameObject.GetComponent<Collider>().enabled = false;
			
			// Attach the weapon to the boss
			BossScript boss = PlayScene.instance.GetBoss();
			if(boss != null)
			{			
				boss.AttachToBoss(this.gameObject, iCollision.gameObject);
			}
			
			SoundManager.instance.PlaySound(collideBossSounds, theTransform.position);
			attachedBodyPart = iCollision.gameObject.GetComponent<BodyPart>();
			SendBossDamage(attachedBodyPart);
			DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, 
				        explosionRadius, explosionUpwardMult, theTransform.position);
			StartCoroutine(BiteBoss());
		}
	}
	
	IEnumerator BiteBoss(){
		sprites = gameObject.GetComponentsInChildren<tk2dSprite>();
		
		SwitchSprite(ClosedMouthImage);
		
		// Timings are indexed by weaponLevelInInt, so the level must be 0 or 1 for the two-entry
		// arrays. At level 0 the mouth stays closed 0.5 s and open 0.5 s, then each bite is 0.25 s
		// closed and 0.25 s open.
		yield return new WaitForSeconds((InitialBiteWait[weaponLevelInInt] / 2f));
				
		SwitchSprite(OpenMouthImage);
		
		yield return new WaitForSeconds((InitialBiteWait[weaponLevelInInt] / 2f));	
		
		
		for(var i = 0; i < TimeToBite; i++){
			
			SwitchSprite(ClosedMouthImage);
			SoundManager.instance.PlaySound(collideBossSounds, theTransform.position);
			SendBossDamage(attachedBodyPart);
			DoExplosion(GetExplosionPrefabOnBoss(), (explosionForce / 2), (explosionTorque / 2),
				        explosionRadius, explosionUpwardMult, theTransform.position);
			
			yield return new WaitForSeconds(BetweenBiteWait[weaponLevelInInt]/2);
			
			// The last bite leaves the mouth closed through the final wait.
			if(i < TimeToBite - 1){
				SwitchSprite(OpenMouthImage);
				yield return new WaitForSeconds(BetweenBiteWait[weaponLevelInInt]/2);	
			}
			
		}
		
		yield return new WaitForSeconds(InitialBiteWait[weaponLevelInInt]);	
		
		Rigidbody fish = gameObject.AddComponent<Rigidbody>();
		if(fish == null){
			fish = gameObject.GetComponent<Rigidbody>();
		}
		fish.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		// The launch angle lies between 30 and 150 degrees from +x, so the fling always points
		// upward. At 60 degrees with the default 175, x is about 87.5, so the torque is -400; its
		// sign is always opposite to x.
		Vector3 RandomForce = Quaternion.Euler(0, 0, Random.Range(30f,150f)) * Vector3.right * FallOffLaunchForce;
		fish.AddForce(RandomForce, ForceMode.Acceleration);
		fish.AddTorque(0, 0, (RandomForce.x > 0) ? -400 : 400, ForceMode.Acceleration);
	}
	
	private void SwitchSprite(string name){
		// Index 0 must be the main sprite and index 1 the gradient overlay, in
		// GetComponentsInChildren order.
		sprites[0].SetSprite(name);

		if(isCustomizable){
			sprites[1].SetSprite(name + "_gradient");

			weaponCustomizationSprites[0].SetSkin(currentSkin);
		}
	}
}
