/*
 * Drives a shard projectile that can embed in the boss. A shard starts able to stab one time in
 * five, and hitting a wall arms it. An armed hit on a body part sticks the shard at the contact
 * point, deals damage, removes its physics and attaches it to the boss. A check 0.2 s later
 * removes it if it no longer overlaps that body part. The static shardCount counts live shards:
 * addToShardCount increments it and DestroyWeapon decrements it.
 */
using UnityEngine;
using System.Collections;

public class ShardsWeaponScript : WeaponScript
{		

    public int shardNumber;
    /// <summary>
    /// Shared across all shards; it only rises when a caller invokes addToShardCount.
    /// </summary>
    public static int shardCount;
    private bool canStab;
    public float DESTROY_TIME_ON_BOSS = 15.0f;
    public GameObject bloodPS;

    private GameObject stabbedBodyPart;

    protected virtual void Reset()
    {
    }

    protected override void Start ()
    {
        base.Start();

        if (Random.value < 0.2f)
        {
            canStab = true;
        }
    }

    protected override void OnCollisionEnter(Collision collision) 
    {
        // Base collision handling runs first, then the stab check.
        base.OnCollisionEnter(collision);

        if (canStab &&
            collision.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            StabBoss(collision);
        }
        else if(collision.gameObject.tag == GHConst.TAG_WALL)
        {
            canStab = true;
        }
    }

    public void setColor(Vector4 iColor)
    {
        tk2dSprite tsp = gameObject.GetComponent<tk2dSprite>();

        if (tsp)
            tsp.color = iColor;

        return;
    }

    private IEnumerator DestroyIfTooFarFromBoss()
    {
        yield return new WaitForSeconds(0.2f);
        // After 0.2 s, a probe of radius 0.02 must still touch the stabbed body part, or the shard
        // is destroyed.
        Collider[] colliders = Physics.OverlapSphere(transform.position, 0.02f);

        var needToDestroy = true;
        foreach (var c in colliders)
        {
            if(!c)
                continue;

            if (c.gameObject == stabbedBodyPart)
            {
                needToDestroy = false;
            }
        }

        if (needToDestroy)
        {
            DestroyWeapon();
        }
    }

    private void StabBoss(Collision collision)
    {
        var contact = collision.contacts[0];
        // Points the shard's up axis into the surface, along the reversed contact normal.
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, -contact.normal);
        Vector3 pos = contact.point;
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        tk2dSprite tsp = gameObject.GetComponent<tk2dSprite>();
        // Switches to the embedded sprite, e.g. shardNumber 2 uses "Shard2_2".
        tsp.spriteId = tsp.GetSpriteIdByName("Shard" + shardNumber + "_2");
        // Stops this script's running coroutines before the destroy timer restarts with the longer
        // on-boss time.
        StopAllCoroutines();
        ResetDestroyTimer(DESTROY_TIME_ON_BOSS);

        // In rated-R mode, half of all stabs spawn a blood effect parented to the shard.
        if (GameModel.IsRatedR() && (Random.value > 0.5f))
        {
            GameObject blood = (GameObject)GameObject.Instantiate(bloodPS);
            blood.transform.position = gameObject.transform.position;
            blood.transform.parent = gameObject.transform;

            StartCoroutine(DestroyBlood(blood));
        }

        SendBossDamage(collision);

        pos.z = BOSS_Z_OFFSET;
        // Disarming the shard and removing its collider and Rigidbody keep it from colliding again
        // once it is stuck.
        canStab = false;
        Destroy(GetComponent<Collider>());
        Destroy(GetComponent<Rigidbody>());
        transform.position = pos;
        transform.rotation = rot;

        BossScript boss = PlayScene.instance.GetCurrentBoss();
        if (boss != null)
        {
            boss.AttachToBoss(gameObject, collision.gameObject);
        }

        stabbedBodyPart = collision.gameObject;
        StartCoroutine(DestroyIfTooFarFromBoss());
    }

    protected IEnumerator DestroyBlood(GameObject blood)
    {
        // Turns off looping after a random 0 to 3 s, so the effect runs out on its own.
        yield return new WaitForSeconds(Random.value * 3f);
        if (blood.GetComponent<ParticleSystem>())
        {
            blood.GetComponent<ParticleSystem>().loop = false;
        }
    }

    public void addToShardCount()
    {
        shardCount++;
    }

    public override void DestroyWeapon()
    {
        shardCount--;
        base.DestroyWeapon();
    }
}
