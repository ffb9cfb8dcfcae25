/*
 * Pre-spawns hidden shard objects when the weapon starts, then on a hard enough collision plays an
 * explosion, pushes nearby rigidbodies and, where blood is allowed, scatters the shards around the
 * impact point. Body parts hit at a third of the explosion threshold take boss damage. The
 * exploded flag keeps the explosion to one time and tells DestroyWeapon whether the shards were
 * released, so shards outlive the weapon only after an explosion with blood allowed.
 */
using UnityEngine;
using System;

public class ShardMakerWeaponScript : WeaponScript 
{
    public WeaponID weaponNeeded;
    public int numOfShards = 3;
    protected bool exploded;
    public Color shardColor = Color.white;
    protected GameObject[] allShards;
    public GameObject[] explosionPS = new GameObject[2];
    public float velocityToExplode = 2.5f;
    public bool showPSOnWall;
	// Use this for initialization
	protected override void Start () 
	{		
		base.Start();
        // Entries stay null when a prefab fails to load, which is why later loops skip nulls.
        allShards = new GameObject[numOfShards];

		for(int i = 0; i < numOfShards; ++i)
		{
	        GameObject prefabGO = null;
            // Integer Random.Range excludes its upper bound, so this picks one of the Shard1 to
            // Shard4 prefabs.
            prefabGO = Resources.Load("Weapons/Shard" + UnityEngine.Random.Range(1, 5) + "Prefab") as GameObject;
	    	if(prefabGO)
	    	{      
				// Parked far from the play area and deactivated until DoExplosion moves it into
				// place.
				GameObject finalGO = GameObject.Instantiate(prefabGO, new Vector3(1000,1000,100000), Quaternion.identity) as GameObject;
                if(finalGO != null)
                {
                    finalGO.transform.parent = PlayScene.instance.GetCurrentStage().transform;
                }

				finalGO.active = false;
                allShards[i] = finalGO;

	            float rotAngle = 180;
	            Vector3 eulerAngle = Vector3.zero;
	            // Each shard gets its own random z rotation between -180 and 180 degrees.
	            eulerAngle.z = UnityEngine.Random.Range(-rotAngle, rotAngle);
	            finalGO.transform.eulerAngles = eulerAngle;

                finalGO.GetComponent<ShardsWeaponScript>().setColor(shardColor);
	    	}
		}		
	}
	
	protected override void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
        Vector3 psPos = iPosition;

        if (explosionPSInFrontOfBoss)
        {
            psPos.z = -0.7f;
        }

        if (iExplosionPrefab != null)
        {          
            GameObject.Instantiate(iExplosionPrefab, psPos, Quaternion.identity);
        }

        SoundManager.instance.PlaySound(explosionSounds, iPosition);
       
        // Rigidbodies within iRadius are pushed only when the explosionForce field exceeds 1.
        if(explosionForce > 1)
        {
            Collider[] colliders = Physics.OverlapSphere(iPosition, iRadius);
            foreach (Collider n in colliders)
            {               
                if(n == null) continue;
                if(n.GetComponent<Rigidbody>() != null)
                {
                    n.GetComponent<Rigidbody>().AddExplosionForce(iForce, iPosition, iRadius, iUpwardMult);
                }
            }
        }

        if(GameModel.instance.CanDoBlood())
        {
            // Shards appear only when blood is allowed; otherwise they stay hidden and DestroyWeapon
            // destroys them.
            foreach (GameObject shard in allShards)
            {
                if (shard == null) continue;
                shard.GetComponent<ShardsWeaponScript>().addToShardCount();
                shard.active = true;
                Vector3 shardPos = iPosition;
                float posVariability = 0.6f;
                // The x offset stays within ±0.3 and the y offset within 0 to 0.6, so shards start
                // level with or above the impact.
                shardPos.x += (UnityEngine.Random.value - 0.5f) * posVariability;
                shardPos.y += (UnityEngine.Random.value) * posVariability;
                shardPos.z = BOSS_Z_OFFSET;
                shard.transform.position = shardPos;
                // The force ranges from 50 to 100, applied from the impact point with radius 2.5.
                shard.GetComponent<Rigidbody>().AddExplosionForce(100 * (UnityEngine.Random.value * 0.5f + 0.5f), iPosition, 2.5f);
            }
        }
	}

    protected override void OnCollisionEnter(Collision collision)
    {   
        if(!exploded)
        {
            // The squared speed is compared directly with velocityToExplode, so the default 2.5
            // means about 1.58 units per second, and body-part damage starts near 0.83.
            float velocityMag = collision.relativeVelocity.sqrMagnitude;
            if(collision.gameObject.tag == GHConst.TAG_BODY_PART && velocityMag >= velocityToExplode / 3)
            {                
                SendBossDamage(collision);
            }

            if(velocityMag >= velocityToExplode)
            {
                // Set before DestroyWeapon runs, so that method sees the explosion and keeps the
                // released shards.
                exploded = true;
                SoundManager.instance.PlaySound(collideBossSounds, transform.position);
                DoExplosion(explosionPS[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
                DestroyWeapon();
            }
        }

        // The wall sound still plays after the weapon has exploded.
        if(collision.gameObject.tag == GHConst.TAG_WALL)
        {
            SoundManager.instance.PlaySound(collideWallSounds, transform.position);
        }
    }

	public override void DestroyWeapon()
	{
		// Shards are destroyed unless an explosion released them (it does only where blood is shown).
		if(!exploded || !GameModel.instance.CanDoBlood())
		{
			foreach(GameObject shard in allShards)
			{
				if(shard != null)
				{					
					GameObject.Destroy(shard);
				}
			}
		}
				
		base.DestroyWeapon();
	}

    /// <summary>
    /// The flag decides whether DestroyWeapon destroys the shards.
    /// </summary>
    protected  void SetIsExploded(bool e)
    {
        exploded = e;
    }
}
