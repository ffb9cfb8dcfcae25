/*
 * A MonoBehaviour base for thrown or placed weapons: it positions the weapon in depth, rolls an
 * alternate sprite, and on its first collision plays an effect and sound, pushes nearby
 * rigidbodies, damages a struck boss body part and may attach a remains object. Per-level arrays
 * (damage, coins, explosion effects) are indexed by weaponLevelInInt, so InitWeaponScript must run
 * before any collision or explosion. When blood is disabled, Awake swaps blood effects for wall
 * effects. A skin subscription and a named timer coroutine tie the object's lifetime to
 * DestroyWeapon, which OnDestroy follows by raising destroyWeaponDelegate.
 */
using UnityEngine;
using System.Collections;

public class WeaponScript : MonoBehaviour 
{
	public delegate void DestroyWeaponDelegate(WeaponScript iWeaponScript);
	/// <summary>
	/// Depth used for weapons drawn in front of the boss; InitWeaponScript uses -0.48 when they are
	/// behind.
	/// </summary>
	protected const float BOSS_Z_OFFSET = -0.54f;

	public WeaponID weaponID;
	public WoundID woundID;
	public float explosionTorque = 0;
	public float explosionForce = 0;
	public bool doWallExplosionOnOthers = false;
	public float explosionRadius = 2f;
	public float explosionUpwardMult = 1f;
	public AudioClip[] creationSounds = null;
	public AudioClip[] collideWallSounds = null;	
	public AudioClip[] collideBossSounds = null;
	public AudioClip[] explosionSounds = null;
	/// <summary>
	/// Indexed directly by weapon level, so each array needs an entry for every level used; level 1
	/// reads the second value.
	/// </summary>
	public float[] damage = new float[]{1, 1};
	public float[] coinsPerHit = new float[]{1, 1.5f};
	public bool canHaveRemains = false;
	public GameObject[] remainPrefabs = null;
	public bool canDetonateOtherObject = false;
	public float destroyTime = 30;
	public GameObject destroyPSPrefab;
	public bool destroyFadeOut = false;
	public float destroyFadeOutTime = 0;
	public AudioClip[] destroySounds = null;
	public bool weaponInFrontOfBoss = true;
	public bool explosionPSInFrontOfBoss = true;
	/// <summary>
	/// Each explosion prefab array is also indexed by weapon level; the RR arrays are chosen over
	/// the plain ones only when GameModel.IsRatedR() is true and that level's entry is non-null.
	/// </summary>
	public GameObject[] explosionPSOnBossPrefab = new GameObject[2];
	public GameObject[] explosionPSOnWallPrefab = new GameObject[2];
	public GameObject[] explosionPSRROnBossPrefab = new GameObject[2];
	public GameObject[] explosionPSRROnWallPrefab = new GameObject[2];
	/// <summary>
	/// The three alternateImage arrays are parallel by index: a name, its chance, and a damage
	/// multiplier applied when that image is chosen.
	/// </summary>
	public string[] alternateImageNames = null;
	public float[] alternateImagePercentage = null;
	public float[] alternateImageCriticalMultiplier = null;
	public bool alternateImageRestrictedByLevel = true;

	protected bool hasCollided = false;
	/// <summary>
	/// Stays -1 unless SetAlternateImage actually swaps the sprite, so no critical multiplier
	/// applies otherwise.
	/// </summary>
	protected int alternateImageIndex = -1;
	protected Transform theTransform = null;

	public DestroyWeaponDelegate destroyWeaponDelegate = null;

	protected bool isDestroyed = false;
	protected bool isCustomizable = false;
	protected SkinID currentSkin = SkinID.None;
	protected WeaponCustomizationSprite[] weaponCustomizationSprites = null;
	
	public int weaponLevelInInt{get; protected set;}

	protected virtual void Awake()
	{
		// CheckForBlood runs from Awake, before InitWeaponScript sets the level.
		theTransform = transform;
		CheckForBlood();
	}

	protected virtual void Start()
	{				
		// Started by name so ResetDestroyTimer can stop it with the string form of StopCoroutine.
		StartCoroutine("AutoDestoryGameObject");
		SoundManager.instance.PlaySound(creationSounds, transform.position);
	}

	protected virtual void Update()
	{
	}

	protected virtual void CheckForBlood()
	{
		// Downgrades Bruise, Cut and Swollen wounds to NoWound and replaces boss effects whose
		// lowercased name contains "blood" with a wall effect. weaponLevelInInt is still 0 at
		// Awake, so each replacement is the level-0 wall prefab.
		if(!GameModel.instance.CanDoBlood())
		{
			if(woundID == WoundID.Bruise || woundID == WoundID.Cut || woundID == WoundID.Swollen){
				woundID = WoundID.NoWound;
			}
				
			if(explosionPSOnBossPrefab != null)
			{
				for(int i=0; i < explosionPSOnBossPrefab.Length; i++)
				{
					GameObject explosionPSOnBossPrefabGO = explosionPSOnBossPrefab[i];
					if(explosionPSOnBossPrefabGO != null && explosionPSOnBossPrefabGO.name != null)
					{
						string name = explosionPSOnBossPrefabGO.name.ToLower();
						if(name.Contains("blood"))
						{
							explosionPSOnBossPrefab[i] = GetExplosionPrefabOnWall();
						}
					}
				}
			}

			if(explosionPSRROnBossPrefab != null)
			{
				for(int i=0; i < explosionPSRROnBossPrefab.Length; i++)
				{
					GameObject explosionPSRROnBossPrefabGO = explosionPSRROnBossPrefab[i];
					if(explosionPSRROnBossPrefabGO != null && explosionPSRROnBossPrefabGO.name != null)
					{
						string name = explosionPSRROnBossPrefabGO.name.ToLower();
						if(name.Contains("blood"))
						{
							explosionPSRROnBossPrefab[i] = GetExplosionPrefabOnWall();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets depth and level; SetAlternateImage runs after the level is stored because its level
	/// restriction reads it.
	/// </summary>
	public virtual void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel)
	{
		Vector3 vec = iWeaponPosition;
		if(weaponInFrontOfBoss){
			vec.z = BOSS_Z_OFFSET;
		}else{
			vec.z = -0.48f;
		}
		
		theTransform.position = vec;
		weaponLevelInInt = iWeaponLevel;
				
		SetAlternateImage();
	}
	
	/// <summary>
	/// Collects WeaponCustomizationSprite components from this object and from
	/// GetComponentsInChildren into one array, applies the skin to each, then subscribes to skin
	/// changes. Returns early, without marking a skin or subscribing, when none are found.
	/// </summary>
	public virtual void InitializeCustomization(SkinID skinID)
	{
		isCustomizable	= true;

		WeaponCustomizationSprite weaponCustomizationSprite = GetComponent<WeaponCustomizationSprite>();
		WeaponCustomizationSprite[] weaponCustomizationSprites = GetComponentsInChildren<WeaponCustomizationSprite>();

		if(weaponCustomizationSprite == null && weaponCustomizationSprites != null && weaponCustomizationSprites.Length > 0)
		{
			this.weaponCustomizationSprites = weaponCustomizationSprites;
		}
		else if(weaponCustomizationSprite != null)
		{
			if(weaponCustomizationSprites == null || weaponCustomizationSprites.Length <= 0)
			{
				this.weaponCustomizationSprites = new WeaponCustomizationSprite[1];
				this.weaponCustomizationSprites[0] = weaponCustomizationSprite;
			}
			else if(weaponCustomizationSprite != null && weaponCustomizationSprites != null && weaponCustomizationSprites.Length > 0)
			{
				this.weaponCustomizationSprites = new WeaponCustomizationSprite[weaponCustomizationSprites.Length + 1];
				for(int i=0; i<weaponCustomizationSprites.Length; i++)
				{
					this.weaponCustomizationSprites[i] = weaponCustomizationSprites[i];
				}
				this.weaponCustomizationSprites[this.weaponCustomizationSprites.Length - 1] = weaponCustomizationSprite;
			}
		}
		else
		{
			return;
		}
			
		currentSkin = skinID;
		
		foreach(WeaponCustomizationSprite wcs in this.weaponCustomizationSprites)
		{
			wcs.SetSkin(currentSkin);
		}
		
		// Unsubscribed in OnDestroy, which is why isCustomizable is set above.
		GameModel.instance.weaponModel.GetWeaponInfo(weaponID).updatedWeaponSkinDelegate += new WeaponInfo.UpdatedWeaponSkinDelegate(SkinChangeHandler);			
	}

	protected virtual void SkinChangeHandler(WeaponID wepID, SkinID sknID)
	{
		// Events for another weapon id are logged and ignored.
		if(weaponID != wepID)
		{
			Debug.LogWarning("Mismatched weapon id");
			return;
		}
		
		currentSkin = sknID;
		
		foreach(WeaponCustomizationSprite wcs in this.weaponCustomizationSprites)
		{
			wcs.SetSkin(currentSkin);
		}
	}

	public virtual void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{

	}

	/// <summary>
	/// Only the first collision triggers effects, damage and remains; later ones just re-set
	/// hasCollided. A body-part hit uses the boss effect and sends full damage; anything else uses
	/// the wall effect.
	/// </summary>
	protected virtual void OnCollisionEnter(Collision iCollision)
	{
		if(!hasCollided)
		{
			GameObject remainPrefab = null;
			if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				remainPrefab = GetExplosionPrefabOnBoss();
				SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position);
				SendBossDamage(iCollision);
			}
			else if(iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers){
				remainPrefab = GetExplosionPrefabOnWall();
				SoundManager.instance.PlaySound(collideWallSounds, iCollision.transform.position);
			}
			else
			{
				remainPrefab = GetExplosionPrefabOnWall();
				SoundManager.instance.PlaySound(collideWallSounds, iCollision.transform.position);
			}
					
			DoExplosion(remainPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
						
			if(remainPrefabs.Length > 0)
			{
				// Picks one remains prefab at random (max index is exclusive) and hands over the
				// struck object so the remains can be parented to it.
				CreateRemains(iCollision.gameObject, iCollision.transform.position, remainPrefabs[Random.Range(0, remainPrefabs.Length)]);
			}		
		}
		
		hasCollided = true;
	}
	
	/// <summary>
	/// Creates remains only on a body part, or on a stage object or weapon that allows remains, and
	/// parents them so they move with it. With no collided object it instead probes a 0.01 sphere
	/// at z = 1 and parents to the first collider on layer 16. Returns null when nothing is
	/// created.
	/// </summary>
	protected virtual GameObject CreateRemains(GameObject iCollidedGO, Vector3 iCollidedPos, GameObject iRemainPrefab)
	{
		GameObject remainObj = null;
		GameObject parentObj = null;
		
		Vector3 pos = iCollidedPos;
		bool canBeCreated = false;
		
		if(iRemainPrefab == null)
		{
			return null;
		}
		
		if(iCollidedGO != null)
		{
			WeaponScript ws = iCollidedGO.GetComponent<WeaponScript>();
			BodyPart bp = iCollidedGO.GetComponent<BodyPart>();
			StageObjectScript so = iCollidedGO.GetComponent<StageObjectScript>();
			
			if(bp != null)
			{
				// Places remains on a body part at a fixed depth instead of the contact depth.
				pos.z = -0.51026f;
				canBeCreated = true;
			}
			else if(so != null && so.canHaveRemains)
			{
				canBeCreated = true;
			}
			else if(ws != null && ws.canHaveRemains)
			{
				canBeCreated = true;
			}
			
			if(canBeCreated && parentObj == null)
			{
				remainObj = PlayScene.instance.InstantiateManagedGO(iRemainPrefab, pos, Quaternion.identity);
				parentObj = iCollidedGO;
			}
		}
		else
		{
			pos.z = 1;
			Collider[] cols = Physics.OverlapSphere(pos, 0.01f);
			for(int i=0; i<cols.Length; i++)
			{
				GameObject go = cols[i].gameObject;
				if(go.layer == 16)
				{
					parentObj = go;
					remainObj = PlayScene.instance.InstantiateManagedGO(iRemainPrefab, pos, Quaternion.identity);
					break;
				}
			}
		}
		
		if(remainObj != null && parentObj != null)
		{
			remainObj.transform.parent = parentObj.transform;
		}
		
		return remainObj;
	}
	
	/// <summary>
	/// Public entry for triggering this weapon's explosion elsewhere: falls back from the wall
	/// effect to destroyPSPrefab and then to the boss effect, so a weapon with only one of these
	/// configured still shows something.
	/// </summary>
	public virtual void DoExplosion(Vector3 iPosition)
	{	
		GameObject remainPrefab = GetExplosionPrefabOnWall();
		if(remainPrefab == null){
			remainPrefab = destroyPSPrefab;
		}
		if(remainPrefab == null){
			remainPrefab = GetExplosionPrefabOnBoss();
		}
		DoExplosion(remainPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iPosition);
	}
	
	/// <summary>
	/// Only the spawned effect is moved to z = -0.7; the sound and the physics push use the
	/// unmodified position.
	/// </summary>
	protected virtual void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		Vector3 pos = iPosition;
		if(explosionPSInFrontOfBoss){
			pos.z = -0.7f;
		}
		
		if(iExplosionPrefab != null)
		{
			PlayScene.instance.InstantiateManagedGO(iExplosionPrefab, pos, Quaternion.identity);
		}
		
		SoundManager.instance.PlaySound(explosionSounds, iPosition);
		AddForceAndTorque(iForce, iTorque, iRadius, iUpwardMult, iPosition);
	}
	
	protected void AddForceAndTorque(float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		// Both values at 0.1 or below skip the sphere query entirely, so no objects are detonated
		// either.
		if(iForce > 0.1f || iTorque > 0.1f)
		{ 
			Collider[] cols = Physics.OverlapSphere(iPosition, iRadius);
			
			foreach(Collider col in cols)
			{
				if(col == null) continue;

				if(canDetonateOtherObject)
				{
					DetonateObject(col.gameObject);
				}

				if(col.GetComponent<Rigidbody>() != null)
				{
					// Torque is around the z axis only, spinning bodies in the screen plane.
					col.GetComponent<Rigidbody>().AddTorque(0, 0, iTorque);
					col.GetComponent<Rigidbody>().AddExplosionForce(iForce, iPosition, iRadius, iUpwardMult);
				}
			}
		}
	}
	
	protected GameObject GetExplosionPrefabOnBoss()
	{
		GameObject remainObj = null;
		
		// Returns null when the level is beyond both arrays or the chosen entry is empty.
		if(GameModel.IsRatedR() && weaponLevelInInt < explosionPSRROnBossPrefab.Length && explosionPSRROnBossPrefab[weaponLevelInInt] != null)
		{
			remainObj = explosionPSRROnBossPrefab[weaponLevelInInt];
		}
		else if(weaponLevelInInt < explosionPSOnBossPrefab.Length)
		{
			remainObj = explosionPSOnBossPrefab[weaponLevelInInt];
		}
		
		return remainObj;
	}
	
	protected GameObject GetExplosionPrefabOnWall()
	{
		GameObject remainObj = null;
		if(GameModel.IsRatedR() && weaponLevelInInt < explosionPSRROnWallPrefab.Length && explosionPSRROnWallPrefab[weaponLevelInInt] != null)
		{
			remainObj = explosionPSRROnWallPrefab[weaponLevelInInt];
		}
		else if(weaponLevelInInt < explosionPSOnWallPrefab.Length)
		{
			remainObj = explosionPSOnWallPrefab[weaponLevelInInt];
		}
		
		return remainObj;
	}


	/// <summary>
	/// Melee overloads: a dragged weapon deals full damage, while a single hit scales both damage
	/// and coins by 0.1 and always allows an expression change through the three-argument Collision
	/// overload.
	/// </summary>
	protected void SendBossMeleeDamage(Collision iCollision, bool iIsBeingDragged)
	{
		SendBossMeleeDamage(iCollision, iIsBeingDragged, true);
	}
	
	protected void SendBossMeleeDamage(Collision iCollision, bool iIsBeingDragged, bool iCanSetExpression)
	{
		// melee does negligible one hit damage but drags on partial damage.
		float hitDamageMultiplier = 0.1f;

		BodyPart bp = iCollision.gameObject.GetComponent<BodyPart>();
		if(bp != null)
		{
			if(iIsBeingDragged)
			{
				SendBossDamage(iCollision, iCanSetExpression);
			}
			else
			{
				SendBossDamage(iCollision, hitDamageMultiplier, hitDamageMultiplier);
			}
		}
	}
	
	/// <summary>
	/// The Collision, Collider and BodyPart overloads fill in defaults (multipliers 1, expression
	/// allowed) and resolve the BodyPart before reaching the four-argument BodyPart version.
	/// </summary>
	protected void SendBossDamage(Collision iCollision)
	{
		SendBossDamage(iCollision, true);
	}
	
	protected void SendBossDamage(Collision iCollision, bool iCanSetExpression)
	{
		BodyPart bp = iCollision.gameObject.GetComponent<BodyPart>();
		if(bp != null)
		{
			SendBossDamage(bp, iCanSetExpression);
		}
	}
	
	protected void SendBossDamage(Collider iCollider)
	{
		SendBossDamage(iCollider, true);
	}
	
	protected void SendBossDamage(Collider iCollider, bool iCanSetExpression)
	{
		SendBossDamage(iCollider, 1f, 1f, iCanSetExpression);
	}
	
	protected void SendBossDamage(Collider iCollider, float iCoinMultiplier, float iDamageMultiplier, bool iCanSetExpression)
	{
		BodyPart bp = iCollider.gameObject.GetComponent<BodyPart>();
		if(bp != null)
		{
			SendBossDamage(bp, iCoinMultiplier, iDamageMultiplier, iCanSetExpression);
		}
	}
	
	protected virtual void SendBossDamage(BodyPart iBodyPart)
	{
		SendBossDamage(iBodyPart, true);
	}
		
	protected virtual void SendBossDamage(BodyPart iBodyPart, bool iCanSetExpression)
	{
		SendBossDamage(iBodyPart, 1f, 1f, iCanSetExpression);
	}
	
	/// <summary>
	/// Damage is the level's base value times the alternate-image critical multiplier (when
	/// positive) and iDamageMultiplier. The chance of a random 2–10 health-impact multiplier is
	/// damage/200: 50 damage gives a 25% chance, and 200 or more always rolls one.
	/// </summary>
	protected virtual void SendBossDamage(BodyPart iBodyPart, float iCoinMultiplier, float iDamageMultiplier, bool iCanSetExpression)
	{		
		if(iBodyPart != null && iBodyPart.bossScript != null)
		{
			float damageDone = damage[weaponLevelInInt];
			
			if(alternateImageIndex > -1 && alternateImageIndex < alternateImageCriticalMultiplier.Length 
			   && alternateImageCriticalMultiplier[alternateImageIndex] > 0)
			{
				damageDone *= alternateImageCriticalMultiplier[alternateImageIndex];
			}
			
			damageDone *= iDamageMultiplier;
			
			float coinsAwarded = coinsPerHit[weaponLevelInInt];
			coinsAwarded *= iCoinMultiplier;
			
			float healthImpactMultiplier = 0f;
			
			if(Random.value < (damageDone / 200f))
			{
				healthImpactMultiplier = Random.Range(2f, 10f);
			}
			
			iBodyPart.bossScript.AttackBoss(damageDone, coinsAwarded, woundID, weaponID, iBodyPart, healthImpactMultiplier, iCanSetExpression);
		}
	}

	protected virtual void SendBossDamage(Collision iCollision, float iCoinMultiplier, float iDamageMultiplier)
	{
		SendBossDamage(iCollision, iCoinMultiplier, iDamageMultiplier, true);
	}
	
	/// <summary>
	/// Unlike the BodyPart version, this applies no critical multiplier and no health-impact roll,
	/// and calls the shorter AttackBoss overload.
	/// </summary>
	protected virtual void SendBossDamage(Collision iCollision, float iCoinMultiplier, float iDamageMultiplier, bool iCanSetExpression)
	{
		BodyPart bp = iCollision.gameObject.GetComponent<BodyPart>();
		if(bp != null && bp.bossScript != null)
		{
			float damageDone = damage[weaponLevelInInt];
			damageDone *= iDamageMultiplier;
			
			float coinsAwarded = coinsPerHit[weaponLevelInInt];
			coinsAwarded *= iCoinMultiplier;
			
			bp.bossScript.AttackBoss(damageDone, coinsAwarded, woundID, weaponID, bp);
		}
	}
	
	protected virtual void FlattenBoss(Collider iCollider, float iTime)
	{
		BodyPart bp = iCollider.gameObject.GetComponent<BodyPart>();
		if(bp != null)
		{
			SendBossFlatten(bp, iTime);
		}
	}
	
	protected virtual void FlattenBoss(Collision iCollision, float iTime)
	{
		BodyPart bp = iCollision.gameObject.GetComponent<BodyPart>();
		if(bp != null)
		{
			SendBossFlatten(bp, iTime);
		}
	}
	
	/// <summary>
	/// Empty here, so FlattenBoss does nothing unless a subclass overrides this.
	/// </summary>
	protected virtual void SendBossFlatten(BodyPart iBodyPart, float iTime)
	{
	}


	/// <summary>
	/// Walks the chance list subtracting each percentage until the random value fits: with {0.1,
	/// 0.2} and 0.25, index 0 leaves 0.15, which then falls within index 1. At level 0 with the
	/// restriction on, the list is cut to zero entries so no alternate image is chosen.
	/// </summary>
	protected virtual void SetAlternateImage()
	{
		float randVal = Random.value;
		int numOfImages = alternateImagePercentage.Length;
		int ignoreLevel = 1;
		if(alternateImageRestrictedByLevel && weaponLevelInInt < ignoreLevel && numOfImages > weaponLevelInInt)
		{
			numOfImages = weaponLevelInInt;
		}
		
		for(int i=0; i < numOfImages; i++)
		{
			if(randVal > alternateImagePercentage[i]){
				randVal -= alternateImagePercentage[i];
			}else{
				tk2dSprite currentSprite = gameObject.GetComponent<tk2dSprite>();
				
				if(currentSprite != null && i < alternateImageNames.Length && alternateImageNames[i] != null && alternateImageNames[i].Trim() != string.Empty)
				{
					int spriteID = currentSprite.GetSpriteIdByName(alternateImageNames[i]);
					// A sprite id of 0 is not accepted, so the default sprite stays and
					// alternateImageIndex remains -1.
					if(spriteID > 0){
						currentSprite.spriteId = spriteID;
						gameObject.name += "_" + alternateImageNames[i];
						alternateImageIndex = i;
					}
				}
				
				break;
			}
		}
	}
	
	protected void DetonateObject(GameObject iGO)
	{
		DetonatableObjectScript dos = iGO.GetComponent<DetonatableObjectScript>();
		if(dos != null)
		{
			dos.DetonateNow();
		}
	}

	/// <summary>
	/// isDestroyed keeps repeated calls, such as the timer firing after a manual destroy, from
	/// spawning a second effect. Destroy is deferred to the end of the frame, so the transform is
	/// still readable for the effect position.
	/// </summary>
	public virtual void DestroyWeapon()
	{
		if(isDestroyed){
			return;
		}
		else
		{
			isDestroyed = true;
			Destroy(gameObject);
			if(destroyPSPrefab != null){
				PlayScene.instance.InstantiateManagedGO(destroyPSPrefab, gameObject.transform.position, Quaternion.identity);
				SoundManager.instance.PlaySound(destroySounds, transform.position);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		// Removes the handler added by InitializeCustomization so the weapon info no longer calls
		// into a destroyed object.
		if(isCustomizable && GameModel.instance.weaponModel.GetWeaponInfo(weaponID) != null){
			GameModel.instance.weaponModel.GetWeaponInfo(weaponID).updatedWeaponSkinDelegate -= new WeaponInfo.UpdatedWeaponSkinDelegate(SkinChangeHandler);
		}
		
		if(destroyWeaponDelegate != null)
		{
			destroyWeaponDelegate(this);
		}
	}

	protected IEnumerator AutoDestoryGameObject()
	{
		// A destroyTime of zero or less means the weapon is never auto-destroyed; otherwise it
		// waits destroyTime, plus the fade-out time and a small margin when fading.
		if(destroyTime > 0){
			yield return new WaitForSeconds (destroyTime);
			if(destroyFadeOut){
				yield return new WaitForSeconds(destroyFadeOutTime + 0.001f);
			}
			DestroyWeapon();
		}
	}
	
	/// <summary>
	/// Restarts the countdown from now with the new duration; the parameterless overload restarts
	/// with the current destroyTime.
	/// </summary>
	public void ResetDestroyTimer(float newDestroyTime)
	{
		destroyTime = newDestroyTime;
		StopCoroutine("AutoDestoryGameObject");
		StartCoroutine("AutoDestoryGameObject");
	}
	
	public void ResetDestroyTimer()
	{
		StopCoroutine("AutoDestoryGameObject");
		StartCoroutine("AutoDestoryGameObject");
	}
}
