/*
 * Runs the arrow collision first, then electrifies the boss if it was stabbed. Destroying a weapon
 * that stabbed the boss also plays an extra sound.
 */
using UnityEngine;

public class TaserGunWeaponScript : ArrowWeaponScript {
	public AudioClip destroySound;
	public float electrifiedTime = 1f;
	
	protected override void OnCollisionEnter (Collision iCollision) {
		base.OnCollisionEnter(iCollision);
		if (hasStabbedBoss){
			boss.PlayElectrifiedAction(electrifiedTime);
		}
	}

	public override void DestroyWeapon () {
		if (hasStabbedBoss) {
			SoundManager.instance.PlaySound(destroySound);
		}
		base.DestroyWeapon();
	}
}
