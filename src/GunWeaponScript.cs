/*
 * A projectile weapon that reacts when it hits something. Start attaches an optional trail effect
 * as a child. The first collision plays an explosion and sound, and may spawn remains. Every hit
 * on a boss body part can then add a bullet hole or sever a limb. DestroyWeapon detaches the trail
 * before the base teardown runs.
 */
using UnityEngine;

public class GunWeaponScript : WeaponScript
{
	public bool destroyOnCollision = false;
	public bool bloodOnCamera = false;
	public bool bulletHoles = true;
	public float bulletChance = .3f;
	public GameObject trailPS;
	protected GameObject trailPSGO;
	protected Rigidbody thePhysics;
	/// <summary>
	/// The array is indexed by weaponLevelInInt, so its length must cover every value that field
	/// can take.
	/// </summary>
	public float[] chanceToSeverLimbsOnHit = new float[2];

	// Use this for initialization
	protected override void Start() 
	{
		base.Start();
		thePhysics = GetComponent<Rigidbody>();
		if(trailPS != null)
		{
			trailPSGO = Object.Instantiate(trailPS, theTransform.position, theTransform.localRotation) as GameObject;
			if(trailPSGO != null)
			{
				trailPSGO.transform.parent = theTransform;
			}
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision) 
	{	
		// The explosion, sound, boss damage and remains happen only on the first contact, because
		// hasCollided is set afterwards whatever was hit.
		if(!hasCollided)
		{
			GameObject newObj = null;
			if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				newObj = GetExplosionPrefabOnBoss();
				SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position, .35f);
				SendBossDamage(iCollision);
			}
			else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
			{
				newObj = GetExplosionPrefabOnWall();
				SoundManager.instance.PlaySound(collideWallSounds, iCollision.transform.position, .35f);
			}
			else
			{
				newObj = GetExplosionPrefabOnWall();
				SoundManager.instance.PlaySound(collideWallSounds, iCollision.transform.position, .35f);
			}
			DoExplosion(newObj, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);

			if (remainPrefabs.Length > 0)
			{
				CreateRemains(iCollision.gameObject, iCollision.transform.position, remainPrefabs[UnityEngine.Random.Range(0, remainPrefabs.Length)]);
			}
		}
		hasCollided = true;

		// This block is not guarded by hasCollided. Bullet holes and limb severing can therefore
		// happen on every contact with a boss body part, not just the first.
		if (GameModel.IsRatedR() && iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			BossScript currentBossScript = PlayScene.instance.GetCurrentBoss();

			// Add bullet holes to the boss
			if (GameModel.IsRatedR() && currentBossScript != null && !currentBossScript.IsBossDead() && bulletHoles && UnityEngine.Random.value < bulletChance)
				currentBossScript.addBulletHole(iCollision.gameObject);

			// Chance to sever limbs on hit
			if (!iCollision.gameObject.name.Contains("head") && UnityEngine.Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt])
			{
				if (iCollision.gameObject.name.Contains("body"))
				{
					float limbToCut = UnityEngine.Random.value;
					BodyPartType bpt = BodyPartType.LeftFoot;
					// A random value picks one of four limbs in bands of a quarter. For example,
					// 0.6 lands in the third band and gives RightHand, while 0.8 keeps the
					// LeftFoot default.
					if (limbToCut < .25f)
						bpt = BodyPartType.LeftHand;
					else if (limbToCut < .5f)
						bpt = BodyPartType.RightFoot;
					else if (limbToCut < .75f)
						bpt = BodyPartType.RightHand;

					currentBossScript.SeverBossLimb(bpt);
				}
				else
				{
					currentBossScript.SeverBossLimb(iCollision.gameObject);
				}
			}
		}

		if (destroyOnCollision)
			DestroyWeapon();
	}

	public override void DestroyWeapon()
	{
		// The trail is unparented first, so destroying the weapon's hierarchy does not take the
		// trail object with it.
		if(trailPSGO != null)
		{
			trailPSGO.transform.parent = null;
		}
		base.DestroyWeapon();
	}
}
