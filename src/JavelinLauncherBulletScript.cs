/*
 * Moves a bullet through timed stages toward a bomb and then detonates it. LaunchBullet stores the
 * path and durations, sets one stage flag at a time, and waits out each stage. Meanwhile Update
 * lerps the position for whichever flag is set: start to relaunch point, relaunch to mid point, a
 * still hold, then hold to end point. After the end stage the bullet object is destroyed and the
 * bomb's Explode is called. InitializeCustomization skins the sprites and shows the FPS image
 * until the relaunch stage switches to the 2D one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JavelinLauncherBulletScript : MonoBehaviour
{
	public GameObject BulletImage2D;
	public GameObject BulletImageFPS;
	public AudioClip[] bulletSound;
	
	public bool	lerping=false;
	
	protected bool relaunchStep=false;
	protected bool midStep=false;
	protected bool endStep=false;
	
	protected float relaunchTimer=0f;
	protected float midTimer=0f;
	protected float endTimer=0f;
	
	protected float bulletRelaunchTime=0f;
	protected float bulletMidTime=0f;
	protected float bulletEndTime=0f;
	
	protected Vector3 bulletInitPos = Vector3.zero;
	protected Vector3 bulletRelaunchPos = Vector3.zero;
	protected Vector3 bulletMidPos = Vector3.zero;
	protected Vector3 bulletHoldPos = Vector3.zero;
	protected Vector3 bulletEndPos = Vector3.zero;
	
	public virtual void set2DImage()
	{
		if (BulletImage2D != null)
		{
			BulletImage2D.SetActive(true);
		}
		if (BulletImageFPS != null)
		{
			BulletImageFPS.SetActive(false);
		}
	}
	
	public virtual void setFPSImage()
	{
		if (BulletImage2D != null)
		{
			BulletImage2D.SetActive(false);
		}
		if (BulletImageFPS != null)
		{
			BulletImageFPS.SetActive(true);
		}
	}
	
	public virtual IEnumerator LaunchBullet(Vector3 initPos, Vector3 relaunchPos, Vector3 midPos,
		Vector3 endPos, float relaunchTime, float midTime, float holdTime,
		float endTime, float endScale, C4WeaponScript bomb
		)
	{
		if (bulletSound != null)
		{
			bulletInitPos = initPos;
			bulletRelaunchPos = relaunchPos;
			bulletMidPos = midPos;
			bulletEndPos = endPos;
			bulletRelaunchTime = relaunchTime;
			bulletMidTime = midTime;
			bulletEndTime = endTime;
			
			gameObject.transform.position = initPos;
			relaunchStep = true;
			
			yield return new WaitForSeconds(relaunchTime);
			
			// The view swaps to the 2D image at the moment the bullet reaches its relaunch point.
			set2DImage();
			SoundManager.instance.PlaySound(bulletSound);
			
			midStep = true;
			relaunchStep = false;
			
			yield return new WaitForSeconds(midTime);
			
			// No stage flag is set during the hold, so Update leaves the bullet where it is placed
			// below.
			midStep = false;
			
			// The hold point keeps the mid point's y and z but takes the target's x, e.g. mid (0,
			// 3, z) and end (2, -1, z) give (2, 3, z).
			Vector3 holdPos = midPos;
			holdPos.x = endPos.x;
			gameObject.transform.position = holdPos;
			bulletHoldPos = holdPos;
			
			yield return new WaitForSeconds(holdTime);
			
			Vector3 moveVector = endPos - holdPos;
			// Atan2(x, y) measures the angle from the +y axis, and negating it turns the sprite's
			// up direction along the move. For a straight drop (0, -4) the angle is 180°, so the z
			// rotation is -180°.
			float lookAngle = Mathf.Atan2(moveVector.x, moveVector.y);
			Vector3 endRotation = new Vector3(0f, 0f, -lookAngle*180f/Mathf.PI);
			
			gameObject.transform.rotation = Quaternion.Euler(endRotation);		
			gameObject.transform.localScale = new Vector3(endScale, endScale, 1f);
			endStep = true;	
			
			yield return new WaitForSeconds(endTime);
			
			Destroy(gameObject);
			
			bomb.Explode();
		}
	}
	
	protected virtual void Update()
	{
		// Each timer grows only while its flag is set and is never reset. Lerp clamps the fraction
		// at 1, so the bullet rests on the stage target once the timer passes that stage's
		// duration.
		if (relaunchStep == true)
		{
			relaunchTimer += Time.deltaTime;
			base.gameObject.transform.position = Vector3.Lerp(bulletInitPos, bulletRelaunchPos, relaunchTimer/bulletRelaunchTime);
		}
		else if (midStep == true)
		{
			midTimer += Time.deltaTime;
			base.gameObject.transform.position = Vector3.Lerp(bulletRelaunchPos, bulletMidPos, midTimer/bulletMidTime);
		}
		else if (endStep == true)
		{
			endTimer += Time.deltaTime;
			base.gameObject.transform.position = Vector3.Lerp(bulletHoldPos, bulletEndPos, endTimer/bulletEndTime);
		}
	}
	
	public virtual void InitializeCustomization(SkinID skinID)
	{
		WeaponCustomizationSprite sprite = GetComponent<WeaponCustomizationSprite>();
		WeaponCustomizationSprite[] sprites = GetComponentsInChildren<WeaponCustomizationSprite>(true);
		
		WeaponCustomizationSprite[] totalSprites = null;
		// Combines the sprite on this object with the results of the search over this object and
		// its children, inactive ones included. The own sprite goes last, and nothing is skinned
		// when neither search finds anything.
		if (sprite == null && sprites != null && sprites.Length > 0) 
		{
			totalSprites = sprites;
		} 
		else if (sprite != null && (sprites == null || sprites.Length <= 0)) 
		{
			totalSprites = new WeaponCustomizationSprite[1];
			totalSprites[0] = sprite;
		} 
		else if (sprite != null && sprites != null && sprites.Length > 0) 
		{
			totalSprites = new WeaponCustomizationSprite[sprites.Length + 1];
			for (int i = 0; i < sprites.Length; i++) 
			{
				totalSprites[i] = sprites[i];
			}
			totalSprites[totalSprites.Length - 1] = sprite;
		} 
		else 
		{
			return;
		}
		
		foreach (WeaponCustomizationSprite wcSprite in totalSprites) 
			wcSprite.SetSkin(skinID);
		
		setFPSImage();
	}
	
}
