/*
 * Drives a mosquito projectile that runs the base flight, flaps its wings through two coroutines
 * that start each other, and mirrors itself by heading. On its first body-part hit while not
 * wandering, it damages and attaches to the boss and starts SuckBlood. SuckBlood sets sucking,
 * which switches FixedUpdate from flight to fading in the red overlay and ends the wing loop.
 * After numSuck ball pulses, SuckBlood destroys the weapon.
 */
using UnityEngine;
using System.Collections;

public class MosquitoWeaponScript : VirusWeaponScript {
	
	public GameObject wingLeft = null;
	public GameObject wingRight = null;
	public GameObject suckBall = null;
	public GameObject mosquitoBody = null;
	public GameObject mosquitoBodyRed = null;
	public GameObject explodeBloodPS = null;
	public Transform suckBallEnd = null;
	/// <summary>
	/// Once true, FixedUpdate skips the base flight and the flip check, and DelayWingsUp stops
	/// rescheduling the flap.
	/// </summary>
	protected bool sucking = false;
	/// <summary>
	/// Remembers the mirror state so ScaleTo runs only when the heading crosses between halves.
	/// </summary>
	protected bool flipped = false;
	
	
	public int numSuck = 5;
	public float rotateAngle = 60.0f;
	public float flapTime = 0.1f;
	public float ballMoveTime = 0.15f;
	public float explodeChance = 0.1f;
	public float growScaleExplodeX = 2.0f;
	public float growScaleExplodeY = 2.0f;
	
	public string newHeadSprite = "MosquitoHeadSucking";
	protected Vector3 ballStartScale = Vector3.zero;
	protected Vector3 ballEndScale = new Vector3(1.0f, 1.0f, 1.0f);
	protected Vector3 ballStartLoc = Vector3.zero;
	protected Vector3 ballEndLoc = Vector3.zero;
	
	public float startAlpha = 0.0f;
	protected float currentAlpha = 0.0f;
	protected float maxAlpha = 1.0f;
	protected float alphaTime = 2.0f;
	protected tk2dSprite redBodySprite = null;
	
	protected override void Start () {
		base.Start();
		// The first flap waits 0.1 s; after that DelayWingsDown and DelayWingsUp keep starting
		// each other by name.
		StartCoroutine("DelayWingsDown", 0.1f);
		if (suckBall != null) {
			ballStartLoc = suckBall.transform.localPosition;
		}
		if (suckBallEnd != null) {
			ballEndLoc = suckBallEnd.localPosition;
		}
		// Ties the overlay fade to the suck sequence: with defaults 5 × 0.15 = 0.75 s, so alpha
		// rises by about 1 from startAlpha by the time the weapon is destroyed.
		alphaTime = numSuck * ballMoveTime;
	}
	
	protected override void FixedUpdate () {
		if (sucking == false) {
			base.FixedUpdate();
			float z = theTransform.rotation.eulerAngles.z;
			
			// eulerAngles.z lies in [0, 360); a heading of 270 mirrors the X scale to -1, while 90
			// or exactly 180 keeps it at 1.
			if (z >180 && z<360) {
				if (flipped == false) {
					GHTool.ScaleTo(gameObject, new Vector3(-1, 1, 1), 0.0f);
					flipped = true;
				}
			
			} else {
				if (flipped == true) {
					GHTool.ScaleTo(gameObject, new Vector3(1, 1, 1), 0.0f);
					flipped = false;
				}
			}
			
		}
		
		else {
			if (redBodySprite != null) {
				// Inside FixedUpdate Time.deltaTime reads the fixed step; at 0.02 s and alphaTime
				// 0.75, each step adds about 0.027.
				float add = Time.deltaTime / alphaTime;
				currentAlpha = currentAlpha + add;
				Color newColor = redBodySprite.color;
				newColor.a = currentAlpha;
				
				redBodySprite.color = newColor;
			}
		}
		
	}

	
	protected virtual void OnTriggerEnter(Collider iCollider)
	{
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			// Only the first qualifying contact counts, and a wandering mosquito ignores body
			// parts.
			if (hasCollided == false && isWandering == false) {
				
				SendBossDamage(iCollider);
				StartCoroutine("SuckBlood");
				
				hasCollided = true;
				AudioRepeatScript soundScript = gameObject.GetComponent<AudioRepeatScript>();
				if (soundScript != null) {
					soundScript.StopLoop();
					soundScript.enabled = false;
				}
				
				if (boss != null) {
					boss.AttachToBoss(gameObject, iCollider.gameObject);
					// Removing the Rigidbody after attaching stops physics from moving the
					// mosquito while it is attached.
					Destroy(GetComponent<Rigidbody>());
				}
			}

		}
	}
	
	protected virtual IEnumerator SuckBlood() {
		sucking = true;
		
		if (mosquitoBody != null) {
			mosquitoBody.SetActive(true);
			SoundManager.instance.PlaySound(collideBossSounds);
			GHTool.ScaleTo(mosquitoBody, new Vector3(growScaleExplodeX, growScaleExplodeY, 1), numSuck*ballMoveTime);
			destroyPSPrefab = explodeBloodPS;
		}
		
		if (mosquitoBodyRed != null) {
			mosquitoBodyRed.SetActive(true);
			redBodySprite = mosquitoBodyRed.GetComponent<tk2dSprite>();
			currentAlpha = startAlpha;
		}
		
		
		
		tk2dSprite mySprite = this.GetComponent<tk2dSprite>();
		int newSpriteID = mySprite.GetSpriteIdByName(newHeadSprite);

		// An ID of 0 leaves the current head sprite in place.
		if (newSpriteID != 0) {
			mySprite.spriteId = newSpriteID;
		}
		
		if (suckBall != null) {
			suckBall.SetActive(true);
			for (int i=0; i < numSuck; i ++) {
				
				// With numSuck 5, the sound plays on passes 0, 2 and 4.
				if ((i%2)==0) {
					SoundManager.instance.PlaySound(collideBossSounds);
				}
				
				// Each pass restarts the ball at its start position and zero scale and tweens it
				// to the end marker. The pass then waits that same time, so passes run back to
				// back.
				GHTool.Move(suckBall, ballStartLoc, ballEndLoc, ballMoveTime);
				GHTool.Scale(suckBall, ballStartScale, ballEndScale, ballMoveTime);
				yield return new WaitForSeconds(ballMoveTime);
			}
		}
		
		else {
			yield return new WaitForSeconds(numSuck*ballMoveTime);
		}
		
		DestroyWeapon();
	}
	


	
	
	private IEnumerator DelayWingsDown(float sleep) {
		if (wingLeft != null && wingRight != null) {
			yield return new WaitForSeconds(sleep);
			Vector3 LeftWingAngle = new Vector3(0, 0,  rotateAngle);
			Vector3 RightWingAngle = new Vector3(0,0, -rotateAngle);
			Quaternion LocRot = Quaternion.identity;
			LocRot.eulerAngles = RightWingAngle;
			GHTool.RotateTo(wingRight, LocRot.eulerAngles, flapTime);
			LocRot.eulerAngles = LeftWingAngle;
			GHTool.RotateTo(wingLeft, LocRot.eulerAngles, flapTime);
		
			StartCoroutine("DelayWingsUp", flapTime);
		}
		
	}
	
	private IEnumerator DelayWingsUp(float sleep) {
		// sucking is tested before the wait, so a stroke already under way finishes. The loop then
		// ends after a down-stroke, leaving the wings at ±rotateAngle.
		if (wingLeft != null && wingRight != null  && sucking == false) {
			yield return new WaitForSeconds(sleep);
			Vector3 LeftWingAngle = new Vector3(0, 0,  0);
			Vector3 RightWingAngle = new Vector3(0,0, 0);
			Quaternion LocRot = Quaternion.identity;
			LocRot.eulerAngles = RightWingAngle;
			GHTool.RotateTo(wingRight, LocRot.eulerAngles, flapTime);
			LocRot.eulerAngles = LeftWingAngle;
			GHTool.RotateTo(wingLeft, LocRot.eulerAngles, flapTime);
		
			StartCoroutine("DelayWingsDown", flapTime);
		}
		
	}
	
	
	
}
