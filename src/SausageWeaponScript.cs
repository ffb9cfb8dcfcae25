/*
 * Held sausage weapon that, when started, turns along the line from the boss body to itself, picks
 * one of five animations at random and plays a sound on each trigger contact.
 */
using UnityEngine;

/// <summary>
/// A specific implementation of HeldLWFWeaponScript that has the sausage collect weapon mechanic.
/// </summary>

public class SausageWeaponScript : HeldLWFWeaponScript {
    public AudioClip[] sausageSound;

    /// <summary>
    /// The sound plays after the base trigger handling.
    /// </summary>
    protected override void OnTriggerEnter(Collider collider) {
		base.OnTriggerEnter(collider);

		SoundManager.instance.PlaySound(sausageSound);
	} 

	public override void StartWeapon()
	{
		isStoppingAnimation = false;
		if (boss == null) {
			boss = PlayScene.instance.GetBoss();
		}
		if (boss != null) {

			Vector3 newDirection = theTransform.position - boss.body.transform.position;
			Quaternion newRotation = Quaternion.LookRotation(newDirection, Vector3.forward);
			newRotation.x = 0f;
			newRotation.y = 0f;
			theTransform.rotation = newRotation;

			// A z angle above 180 keeps the normal scale; otherwise the sprite is mirrored on x.
			if (newRotation.eulerAngles.z > 180) {
				theTransform.localScale = new Vector3(1f, 1f ,1f);
			} else {
				theTransform.localScale = new Vector3(-1f, 1f ,1f);
			}


		}
		// isWeaponActive guards the animation and creation sound, so a repeated StartWeapon only
		// re-aims; each animation has a 20% chance and only Anim1 is drawn behind the boss.
		if( !isWeaponActive )
		{
			isWeaponActive = true;
			
			WeaponLWFSprite.Animations anim;

			float rand = Random.value;
			
			if( rand < 0.2f )
			{
				anim = WeaponLWFSprite.Animations.Anim1;
				weaponInFrontOfBoss = false;
			}
			else if( rand < 0.4f )
			{
				anim = WeaponLWFSprite.Animations.Anim2;
				weaponInFrontOfBoss = true;
			}
			else if( rand < 0.6f )
			{
				anim = WeaponLWFSprite.Animations.Anim3;
				weaponInFrontOfBoss = true;
			}
			else if( rand < 0.8f )
			{
				anim = WeaponLWFSprite.Animations.Anim4;
				weaponInFrontOfBoss = true;

			}
			else
			{
				anim = WeaponLWFSprite.Animations.Anim5;
				 weaponInFrontOfBoss = true;

			}
			
			if( lwfScript != null )
			{
				lwfScript.PlayAnimation( anim, lwfScript.looped );
			}

			SoundManager.instance.PlaySound( creationSounds, gameObject );
		}
	}
}
