/*
 * Makes a grenade that sticks to the boss. When it may attach and touches a body part, it parents
 * itself to that part, drops its Rigidbody and a moment later its Collider, so it rides the boss
 * until its timed explosion. About half the bombs may attach from the start; the rest gain the
 * right after a wall hit. Chained coroutines sometimes turn the boss face surprised, then sad,
 * then normal, and the explosion can sever the limb the bomb sits on.
 */
using System.Collections;
using UnityEngine;

public class StickyBombWeaponScript : GrenadeWeaponScript {
	public AudioClip beepSound;
	public const float BEEP_BEEP_SOUND_TIME = .5f;
	
	protected bool hasBeepBeep = false;
	
	protected bool hasAttached = false;
	protected bool canAttach = false;
	public float chanceToSeverLimb = 0.01111f;
	
	protected override void Start () {
		base.Start();
		// Two independent rolls of about 50 percent each: one decides attaching, the other decides
		// the alternate sprite.
		if(Random.value <= .5){
			canAttach = true;
		}
		if(Random.value <= .5){
			tk2dSprite[] customSprites = GetComponentsInChildren<tk2dSprite>();
			customSprites[0].SetSprite("StickyBomb2");
			customSprites[1].SetSprite("StickyBomb2_gradient");
			weaponCustomizationSprites[0].SetSkin(currentSkin);	//change sticky bomb skin
		}
	}
	
	protected override void OnCollisionEnter(Collision collision){
		//check for other sticky bombs
		StickyBombWeaponScript stickyBombWeaponScript = collision.gameObject.GetComponent<StickyBombWeaponScript>();
		
		// Hits on other sticky bombs are ignored, and once the bomb has attached, no branch here
		// runs again.
		if (!hasAttached && stickyBombWeaponScript == null){
			if (collision.gameObject.tag == GHConst.TAG_BODY_PART && canAttach){
				hasAttached = true;
				gameObject.transform.parent = collision.transform;
				SoundManager.instance.PlaySound(collideBossSounds, transform.position, .7f);
				//set a quick timer for the boss to react to the sticky bomb
				if (Random.value > .8f){
					PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Surprised);
					// Stopping by name before starting keeps at most one MakeSad waiting, so a
					// second surprise restarts the one-second wait.
					StopCoroutine("MakeSad");
					StartCoroutine("MakeSad");
				}
				StartCoroutine(MakeWeaponLight());
				Destroy(GetComponent<Rigidbody>());
			}else if (collision.gameObject.tag == GHConst.TAG_WALL){
				SoundManager.instance.PlaySound(collideWallSounds, transform.position, 1f);
				canAttach = true;
	        }else{
				SoundManager.instance.PlaySound(collideWallSounds, transform.position, 1f);
			}
		}
	}
	
	protected IEnumerator MakeSad(){
		yield return new WaitForSeconds (1f);
		PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Sad);
		StopCoroutine("MakeNormal");
		StartCoroutine("MakeNormal");
	}
	
	protected IEnumerator MakeNormal(){
		yield return new WaitForSeconds (2f);
		PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Normal);
	}
	
	protected override IEnumerator WaitAndExplode (float seconds){
		yield return new WaitForSeconds (seconds);
		SoundManager.instance.PlaySound(beepSound, gameObject.transform.position, .5f);
		hasBeepBeep = true;
		// The explosion comes a quarter second after the beep, half of BEEP_BEEP_SOUND_TIME.
		yield return new WaitForSeconds (BEEP_BEEP_SOUND_TIME/2f);
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, gameObject.transform.position);
		// A limb is severed only in rated-R mode, on an attached bomb, on a roll under
		// chanceToSeverLimb (about 1.1 percent by default), and only when the parent is a body
		// part other than the boss head.
		if(GameModel.IsRatedR() && hasAttached && Random.value < chanceToSeverLimb && 
	                       transform.parent != null && transform.parent.gameObject.tag == GHConst.TAG_BODY_PART && 
	                       transform.parent.gameObject != PlayScene.instance.GetCurrentBoss().head.gameObject){
			PlayScene.instance.GetCurrentBoss().SeverBossLimb(transform.parent.gameObject);
		}
	}
	
	protected IEnumerator MakeWeaponLight(){
		yield return new WaitForSeconds (.1f);
		Destroy(gameObject.GetComponent<Collider>());
	}
}
