/*
 * Runs a box weapon that opens after a random delay, playing one of two animations chosen by
 * whether the boss body sits more than yMax above it. It hits the boss only through a side or top
 * trigger collider, which WeaponActiveHandler switches for the current animation. Start faces the
 * box toward the boss and starts OpenBox. Each finished opening returns to the looping Anim0 and
 * restarts OpenBox until timesBeforeDestroy openings have played, then the box destroys itself.
 * alreadyHit allows one hit per active window and is cleared when the weapon goes inactive.
 */
using UnityEngine;
using System.Collections;

public class JackBoxWeaponScript : LWFWeaponScript 
{
	public GameObject 		sideCollider;
	public GameObject 		topCollider;
	public AudioClip		destroySound;
	
	protected float			timeToOpen = 5f;
	protected float			yMax = 0.5f;
	protected WeaponLWFSprite.Animations 	currentAnimation;
	protected int			timesPlayed;
	protected int			timesBeforeDestroy = 3;
	
	protected override void Awake()
	{
		base.Awake();
		// Both colliders start off, and only WeaponActiveHandler turns one of them on.
		if (sideCollider != null) 
		{
			sideCollider.SetActive(false);
		}
		if (topCollider != null) 
		{
			topCollider.SetActive(false);
		}
	}
	
	protected override void Start()
	{
		SetColliderActive(true);
		theTransform.rotation = Quaternion.identity;
		currentAnimation = WeaponLWFSprite.Animations.Anim0;
		
		Transform bossT = PlayScene.instance.GetBossBodyTransform();
		if (bossT != null)
		{
			float dir = bossT.position.x - theTransform.position.x;
			if (dir > 0f)
			{
				// Mirrored when the boss is to the right (positive x gap) so the box faces it;
				// otherwise the scale is left unchanged.
				theTransform.localScale = new Vector3(-1f, 1f, 1f);
			}
		}
		StopCoroutine("OpenBox");
		StartCoroutine("OpenBox");
	}
	
	/// <summary>
	/// Left empty so physical collisions deal no damage; hits come only through triggers.
	/// </summary>
	protected override void OnCollisionEnter(Collision iCollision)
	{
	}
	
	protected override void OnTriggerEnter(Collider collider)
	{
		if (alreadyHit) return;
		
		if (collider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			alreadyHit = true;
			SendBossDamage(collider);
			DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collider.transform.position);
			SoundManager.instance.PlaySound(collideBossSounds, collider.gameObject);
			
			if (collider.GetComponent<Rigidbody>() != null)
			{
				// Pushes the hit part along the vector from the box to the part, scaled by 400.
				collider.GetComponent<Rigidbody>().AddForce((collider.transform.position - theTransform.position)*400, ForceMode.Acceleration);
			}
		}
	}
	
	protected override void WeaponActiveHandler(bool isActive)
	{
		if (!isActive) alreadyHit = false;
		
		if (currentAnimation == WeaponLWFSprite.Animations.Anim1 && sideCollider != null)
		{
			sideCollider.SetActive(isActive);
		}
		else if (currentAnimation == WeaponLWFSprite.Animations.Anim2 && topCollider != null)
		{
			topCollider.SetActive(isActive);
		}
	}
	
	protected override void AnimationCompleteHandler(int startFrame, int endFrame)
	{
		if (lwfScript != null)
		{
			lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim0, true);
		}
		
		// Only finished openings count toward destruction; completions while in Anim0 change
		// nothing here.
		if (currentAnimation == WeaponLWFSprite.Animations.Anim1 || currentAnimation == WeaponLWFSprite.Animations.Anim2)
		{
			currentAnimation = WeaponLWFSprite.Animations.Anim0;
			timesPlayed++;
			if (timesPlayed >= timesBeforeDestroy)
			{
				StartCoroutine(AutoDestoryGameObject());
				SoundManager.instance.PlaySound(destroySound, theTransform.position);
			}
			else
			{
				StopCoroutine("OpenBox");
				StartCoroutine("OpenBox");
			}
		}
	}
	
	protected IEnumerator OpenBox()
	{
		// With the default timeToOpen of 5, the wait falls between 2.5 and 7.5 seconds.
		yield return new WaitForSeconds(timeToOpen * Random.Range(0.5f, 1.5f));
		
		Transform bossT = PlayScene.instance.GetBossBodyTransform();
		if (bossT != null)
		{
			float yGap = bossT.position.y - theTransform.position.y;
			// Example: boss at y 2 and box at y 1 give a gap of 1, above yMax 0.5, so Anim2
			// (paired with topCollider) plays.
			if (yGap > yMax)
			{
				currentAnimation = WeaponLWFSprite.Animations.Anim2;
			}
			else
			{
				currentAnimation = WeaponLWFSprite.Animations.Anim1;
			}
		}
		else
		{
			currentAnimation = WeaponLWFSprite.Animations.Anim1;
		}
		
		if (lwfScript != null)
		{
			lwfScript.PlayAnimation(currentAnimation, false);
		}
		
		AudioSource sound = SoundManager.instance.PlaySound(creationSounds, gameObject);
		if (sound != null)
		{
			sound.pitch *= Random.Range(0.7f, 1.3f);
		}
	}
	
	public void DoAttack(Collider collider)
	{
		// Runs the same hit logic as a trigger entry, including the alreadyHit guard.
		OnTriggerEnter(collider);
	}
}
