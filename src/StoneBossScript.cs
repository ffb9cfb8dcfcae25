/*
 * Subscribes to the static boss death event from Start until OnDestroy. On death, it whitens the
 * whole boss and limits the z rotation of its feet, hands and head joints. It then plays a rock
 * sound, spawns the explosion effect if one is set and destroys its own object.
 */
using UnityEngine;

public class StoneBossScript : MonoBehaviour {
	public GameObject rockExplosionPS;
	public AudioClip rockExplosionSound;
	
	protected virtual void Start () {
		BossScript.bossDeathDelegate += BossDeathHandler;
	}
	
	protected virtual void OnDestroy(){
		BossScript.bossDeathDelegate -= BossDeathHandler;
	}
	
	protected virtual void BossDeathHandler(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown){
		Explode();
	}
	
	protected void Explode(){
		BossScript tmpBossScript = PlayScene.instance.GetBoss();
		tmpBossScript.changeEntireBossColour(Color.white, 2f, true);
		
		//fix body at angles for smash effect
		tmpBossScript.leftFoot.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
		tmpBossScript.rightFoot.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
		tmpBossScript.leftHand.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
		tmpBossScript.rightHand.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
		tmpBossScript.head.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
		
		SoundManager.instance.PlaySound(rockExplosionSound);
		
		if (rockExplosionPS != null){
			Instantiate (rockExplosionPS, transform.position, Quaternion.identity);
		}
		
		// Destroying this object also runs OnDestroy, which removes the death handler.
		Destroy(gameObject);
	}
}
