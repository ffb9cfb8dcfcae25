/*
 * A sand worm attack. It is placed below the stage floor near the touch point and rises to just
 * above the floor. If it hit a boss body part on the way up, it grabs the boss head with a fixed
 * joint before sinking back. punchEnum drives the rise, hang and return, while OnCollisionEnter
 * records the hit and deals damage; setting hasCollided ends hit detection once the rise finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SandWormWeaponScript : WeaponScript {

	protected GameObject floor = null;
	public GameObject outOfGroundPS = null;
	public GameObject backToGroundPS = null;
	public GameObject flyAwayPS = null;
	public AudioClip flyawayBossSound = null;
	public AudioClip flyawayTingSound = null;
	public AudioClip impactScreenSound = null;
	public GameObject screenCrack = null;
	public GameObject disappearTwinklePS = null;
	public GameObject mouthSpriteFront = null;
	public GameObject mouthSpriteFront_custom = null;
	public GameObject mouthSpriteBack = null;
	public GameObject mouthSpriteBack_custom = null;
	public GameObject bloodPS = null;

	public int hitCount = 0;
	private bool isCollidedBoss = false;
	protected Vector3 punchToPos = Vector3.zero;
	public float depthUnderGround = 1;
	public float heightAboveGround = 0.8f;
	public float xOffsetAmount = 2f;
    public bool canAttack = true;
	public int maxHitCount = 10;
	public StageID[] outdoorStages = new StageID[]{StageID.Tibet, StageID.Russia};
	public float inTime = 0.2f;
	public float hangTime = 0.1f;
	public float outTime = 1.5f;


	private Vector3 initialWormPos;
	public AudioClip EarthquakeSound = null;
	private AudioSource quakeSound;
	protected FixedJoint wormBossJoint;


	public override void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel) {
		if (EarthquakeSound != null) {
			quakeSound = SoundManager.instance.PlaySound(EarthquakeSound);
		}

		//mouth puckering
		if(mouthSpriteBack != null && mouthSpriteFront != null){
			GHTool.SwitchImageTo(mouthSpriteBack, "SandWormOpenBack");
			GHTool.SwitchImageTo(mouthSpriteFront, "SandWormOpenFront");
			GHTool.SwitchImageTo(mouthSpriteFront_custom, "SandWormOpenFront_outline");
		}
		PlayScene.instance.mainCameraScript.shakeCamera(0.0515f,0.002f);
		
		Vector3 newWeaponPos = iWeaponPosition;
		
		if (weaponInFrontOfBoss) {
			newWeaponPos.z = -0.58000004f;
		} else {
			newWeaponPos.z = -0.48f;
		}

		floor = PlayScene.instance.GetCurrentStage().bottomWall;
		// Starts depthUnderGround below the bottomWall origin; the x jitter is uniform within
		// ±xOffsetAmount/2, which is ±1 with the default of 2.
		newWeaponPos.y = floor.transform.position.y - depthUnderGround;

		newWeaponPos.x += (UnityEngine.Random.value - 0.5f) * xOffsetAmount;

		theTransform.position = newWeaponPos;
		initialWormPos = newWeaponPos;
		
		punchToPos = iWeaponPosition;
		punchToPos.z = newWeaponPos.z;
		// The target height is the floor box's top plus heightAboveGround. A floor at y=-3 with
		// box height 1 gives -2.5+0.8=-1.7, while the worm starts at -4 with depth 1.
		punchToPos.y = floor.transform.position.y + floor.GetComponent<BoxCollider>().size.y/2 + heightAboveGround;

		// Keeping only z and w turns the worm about the screen axis toward its target.
		Quaternion facePlayer = Quaternion.LookRotation(punchToPos - transform.position, new Vector3(0,0,-1));
		facePlayer.x = 0;
		facePlayer.y = 0;
		transform.rotation = facePlayer;

		weaponLevelInInt = iWeaponLevel;

		if (GameModel.screenRatio == ScreenRatio.iPad) {
			transform.localScale = Vector3.one * PlayScene.instance.mainCamera.orthographicSize;
		}

		doPunch();
	}

	public void doPunch() {
		StartCoroutine(punchEnum(inTime, hangTime, outTime));
	}

	protected void AttachBossToWorm() {
		float distAboveWorm = 0.1f;
		BossScript BS = PlayScene.instance.GetBoss();
		Vector3 originalHeadPos = BS.head.transform.position;
		
		// The head goes 0.2 above the worm's origin, keeps its own z and is flipped 180° about z.
		// Making its collider a trigger stops it colliding while held.
		BS.head.transform.position = new Vector3(theTransform.position.x, 
		                                         theTransform.position.y + 2*distAboveWorm, 
		                                         originalHeadPos.z);
		
		Quaternion angle = Quaternion.identity;
		angle.eulerAngles = new Vector3(0, 0, 180);
		BS.head.transform.rotation = angle;
		BS.head.GetComponent<Collider>().isTrigger = true;

		wormBossJoint = gameObject.AddComponent<FixedJoint>();
		wormBossJoint.connectedBody = BS.head.GetComponent<Rigidbody>();
		// The joint breaks when a force above 1000 acts on it.
		wormBossJoint.breakForce = 1000;

		PlayScene.instance.GetBoss().PlayOuchAction();
		StartCoroutine(DelayDestroyJointHead(0.7f));
	}

	protected IEnumerator DelayDestroyJointHead(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		// The joint is not removed here: lowering breakForce to 10 lets a light force break it,
		// and clearing the field drops the reference.
		if (wormBossJoint != null) {
			wormBossJoint.breakForce = 10;
			wormBossJoint = null;
		}
		BossScript BS = PlayScene.instance.GetBoss();
		if (BS != null) {
			BS.head.GetComponent<Collider>().isTrigger = false;
		}
	}


	protected IEnumerator punchEnum(float durationIn, float hangtime, float durationOut) {
		Vector3 originalPos = gameObject.transform.position;
		
		PlayScene.instance.InstantiateManagedGO(outOfGroundPS, exitGroundPoint(originalPos, punchToPos), Quaternion.identity);
		GHTool.MoveTo(gameObject, punchToPos, durationIn);

		yield return new WaitForSeconds(durationIn);

		PlayScene.instance.InstantiateManagedGO(backToGroundPS, exitGroundPoint(originalPos, punchToPos), Quaternion.identity);
		// From here OnCollisionEnter ignores contacts, so only hits during the rise count.
		hasCollided = true;
		yield return new WaitForSeconds(hangtime);
		GetComponent<Collider>().enabled = false;

		// Set by OnCollisionEnter on a body-part hit; holding the boss adds 10 s before the worm
		// returns.
		if (isCollidedBoss) {
			isCollidedBoss = false;
			AttachBossToWorm();
			yield return new WaitForSeconds(10);
		}

		GHTool.MoveTo(gameObject, originalPos, durationOut);
		
		if (EarthquakeSound != null) {
			StartCoroutine("FadeEarthquakeSound");
		}

		yield return new WaitForSeconds(durationOut);
	}
	protected Vector3 exitGroundPoint(Vector3 orig, Vector3 dest) {
		Vector3 point = Vector3.zero;
		point.z = orig.z - 0.01f;
		// x is halfway between the two points (orig 1 and dest 3 give 2), y is 0.1 below the floor
		// top, and z is 0.01 less than the worm's.
		point.y = -0.1f + floor.transform.position.y + floor.GetComponent<BoxCollider>().size.y/2;
		point.x = orig.x + (dest - orig).x/2;
		return point;
	}

	protected bool isOutdoors() {
		StageID stageId = PlayScene.instance.GetCurrentStageID();
		// Linear match of the current stage against outdoorStages; an empty array gives false.
		for (int i = 0; i < outdoorStages.Length; i++) {
			if (stageId == outdoorStages[i]) {
				return true;
			}
		}
		return false;
	}


	protected override void OnCollisionEnter (Collision iCollision) {
		if (!hasCollided) {
			// Only a body part sets isCollidedBoss and so triggers the head grab. Damage and
			// blood apply only to body parts.
			isCollidedBoss = iCollision.gameObject.tag == GHConst.TAG_BODY_PART;
			// bloodPS is switched on for any collision during the rise, body part or not.
			if(bloodPS != null){
				bloodPS.SetActive(true);

			}

			GameObject bloodPrefab = null;

			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
				StartCoroutine (changeSprite ());
				bloodPrefab = GetExplosionPrefabOnBoss();
				if (collideBossSounds !=null) {
					SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position);
				}
				
				SendBossDamage(iCollision);
				hasCollided = true;
				// The blood is placed at the first contact point of the collision.
				DoExplosion (bloodPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult,
						iCollision.contacts [0].point);
			}
		}
	}

	public IEnumerator changeSprite(){
		// Closes the mouth 0.13 s after the hit, then reapplies the current skin to the first
		// customization sprite.
		yield return new WaitForSeconds(0.13f);
		// mouth change sprite to closed
		if(mouthSpriteBack != null && mouthSpriteFront != null){
			GHTool.SwitchImageTo (mouthSpriteBack, "SandWormClosedBack");
			GHTool.SwitchImageTo (mouthSpriteFront, "SandWormClosedFront");
			GHTool.SwitchImageTo (mouthSpriteFront_custom, "SandWormClosedFront_outline");

			weaponCustomizationSprites [0].SetSkin (currentSkin);
			weaponCustomizationSprites [0].SetSkin (currentSkin);
		}
	}


	private IEnumerator FadeEarthquakeSound () {
		// Ten steps of 0.2 s each multiply the volume by 0.8, leaving about 0.11 of it after 2 s.
		// The coroutine is started by name, so the string in punchEnum must match this method.
		for (int i = 0; i < 10; i++) {
			if (quakeSound) {
				quakeSound.volume *= 0.8f;
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	/// <summary>
	/// Clears hasCollided after the delay, so OnCollisionEnter accepts a hit again.
	/// </summary>
	protected IEnumerator resetHasCollided(float time) {
		yield return new WaitForSeconds(time);
		hasCollided = false;
	}
}
