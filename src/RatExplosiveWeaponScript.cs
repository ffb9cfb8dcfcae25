/*
 * Drives a crawling rat bomb that homes in on the boss along the floor, runs its own sprite frame
 * animation and beeps then explodes when it touches a body part. Update lazily looks up the boss,
 * steers and caps speed only near the floor, then steps the animation frames.
 */
using UnityEngine;
using System.Collections;

public class RatExplosiveWeaponScript : GrenadeWeaponScript 
{
	public float homingForce = 100;
	public float homingMaximumSpeed = 2.0f;
	public float homingRotateSpeed = 500;
	public float turnCoolDown = 0.2f;
	protected bool canTurn = true;
	
	public bool homingEnabled = false;
	
	protected bool grounded = false;
	protected BossScript boss;
	public AudioClip bombBeep;
	public float beepTime = 0.2f;
	
	//variables for sprite animation
	public int minframe;
	public int maxframe;
	public bool isEndOfAnimation = false;
	private tk2dSprite mySprite;
	public int currentFrame;
	public float AnimationRate = 1.0f;
	public bool isAnimating = true;
	private float spriteTimer = 0;
	public string spriteName = string.Empty;
	public bool isLooping = true;
	
	protected override void Start()
	{
		base.Start();
		// The boss may still be missing here; Update retries and skips all work each frame until
		// it is found.
		boss = PlayScene.instance.GetBoss();
		mySprite = GetComponent<tk2dSprite>();
		currentFrame = minframe;
	}
	
	public void SetFrame(int i)
	{
		// Sprite names are spriteName followed by the frame number, e.g. "rat" and 3 give "rat3".
		int spriteId = mySprite.GetSpriteIdByName (spriteName + i);
		mySprite.spriteId = spriteId;
	}

	protected override void Update()
	{
		if(boss==null) boss = PlayScene.instance.GetBoss();
		
		if(boss==null) return;
		//distance between bombplayer and the floor
		float distY = PlayScene.instance.getStageFloorY() - theTransform.position.y;
		// distY > -0.15 means the rat is less than 0.15 units above the floor, so homing runs only
		// on or near the floor.
		if(distY > -0.15f)
		{
			homingEnabled = true;
		} else
		{
			homingEnabled = false;
		}
		
		if(homingEnabled)
		{
			if(gameObject.GetComponent<Rigidbody>()!=null)
			{
				float tempF = homingForce*Time.deltaTime;
				Vector3 aimPos = boss.body.transform.position - gameObject.transform.position;
				// Vertical distance is dropped so the push stays horizontal.
				aimPos.y = 0;
				if(canTurn)
				{
					// Mirrors the sprite to face the boss; the turnCoolDown delay stops rapid
					// flipping when the rat is level with the boss.
					if( (aimPos.x < 0 && theTransform.localScale.x != -1) || (aimPos.x > 0 && theTransform.localScale.x != 1) )
					{
						GHTool.ScaleBy(gameObject, new Vector3(-1,1,1),0);
						
						canTurn = false;
						StartCoroutine(enableTurning());
					}
				}
				gameObject.GetComponent<Rigidbody>().AddForce(aimPos.normalized*tempF,ForceMode.Acceleration);
				if(gameObject.GetComponent<Rigidbody>().velocity != Vector3.zero)
				{
					Quaternion lookRot = Quaternion.LookRotation(gameObject.GetComponent<Rigidbody>().velocity,new Vector3(0,0,-1));
					lookRot.x = 0;
					lookRot.y = 0;
					lookRot = Quaternion.identity;
					gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation,lookRot,Time.deltaTime*homingRotateSpeed);
				}
				// Clamps speed to homingMaximumSpeed while keeping direction.
				if(gameObject.GetComponent<Rigidbody>().velocity.magnitude > homingMaximumSpeed)
				{
					gameObject.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity.normalized*homingMaximumSpeed;
				}
			}
		}
		
		if(isAnimating)
		{
			// A frame changes on the first Update after AnimationRate seconds pass, then the timer
			// restarts at 0.
			if(spriteTimer < AnimationRate)
			{
				spriteTimer+=Time.deltaTime;
			}else
			{
				spriteTimer = 0;
				// Shows minframe through maxframe inclusive: with minframe 1 and maxframe 3 it
				// shows 1, 2, 3 and then either wraps to 1 or, when not looping, stays on 3.
				if(currentFrame < maxframe+1)
				{
					int spriteId = mySprite.GetSpriteIdByName (spriteName + currentFrame);
					mySprite.spriteId = spriteId;
					
					currentFrame++;
				}
				else if (isLooping)
				{
					currentFrame = minframe;
					int spriteId = mySprite.GetSpriteIdByName (spriteName + currentFrame);
					mySprite.spriteId = spriteId;
					currentFrame++;
				}
			}
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision) 
	{
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			// Each body-part collision starts its own beep-and-explode sequence.
			StartCoroutine("BeepAndExplode");
		}
	}
	
	protected IEnumerator enableTurning()
	{
		yield return new WaitForSeconds(turnCoolDown);
		canTurn = true;
	}
	
	protected IEnumerator BeepAndExplode()
	{
		SoundManager.instance.PlaySound(bombBeep,transform.position);
		yield return new WaitForSeconds(beepTime);
		DoExplosion(gameObject.transform.position);
	}
}
