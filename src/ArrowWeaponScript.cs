/*
 * Controls a projectile that sticks into what it hits. After a short flight delay it can also
 * stick to walls. When it attaches, it removes its Rigidbody and attaches either to the boss
 * through the boss object or to the hit transform. It can optionally restore its launch rotation
 * and disable its collider, and it then runs the base collision handling.
 */
#pragma warning disable 0168
#pragma warning disable 0219

public class ArrowWeaponScript : HomingWeaponScript 
{
    public bool willAttachToBoss = true;
    public bool willAttachToWall = true;
    public bool destroyColliderAfterStabbed = true;

    protected UnityEngine.FixedJoint stabJoint;
    protected bool hasAttached = false;
    protected bool hasStabbedBoss = false;
    /// <summary>
    /// Stays false for MIN_FLY_TIME_TO_STAB_WALL seconds after Start, so an arrow that spawns
    /// touching a wall does not stick at once.
    /// </summary>
    protected bool canCollideWall = false;
    protected const float MIN_FLY_TIME_TO_STAB_WALL = 0.02f;

    protected UnityEngine.Quaternion initialRotation;
    public bool LookRotation;

    #region Actions
    protected override void Start()
    {
        base.Start();

        StartCoroutine(StartCanCollideTimer());
        // Saved so a stuck arrow can be reset to its launch orientation when LookRotation is off.
        initialRotation = theTransform.rotation;
    }

    protected override void Update()
    {
        base.Update();

        // While flying, the arrow points along its velocity, and the zero check avoids calling
        // LookRotation on a zero vector.
        if(LookRotation == true && hasAttached == false && GetComponent<UnityEngine.Rigidbody>().velocity != UnityEngine.Vector3.zero)
        {
            UnityEngine.Quaternion rotation = UnityEngine.Quaternion.LookRotation(this.GetComponent<UnityEngine.Rigidbody>().velocity, new UnityEngine.Vector3(0f, 0f, -1f));
            rotation.x = 0f;
            rotation.y = 0f;
            gameObject.transform.rotation = rotation;
        }
    }

    protected override void OnCollisionEnter(UnityEngine.Collision iCollision)
    {
        UnityEngine.Transform tf = iCollision.transform;

        if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            // Boss parts ignore the wall timer, and hasAttached stops a later hit from attaching
            // the arrow again.
            if (hasAttached == false && willAttachToBoss == true)
            {
                hasAttached = true;
                hasStabbedBoss = true;
            }

            if (PlayScene.instance.IsBackWall(tf.position))
            {

            }
        }
        else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
        {
            if (hasAttached == false && willAttachToWall == true && canCollideWall == true)
            {
                hasAttached = true;
            }
        }
        else
        {
            if (hasAttached == false && willAttachToWall == true && canCollideWall == true)
            {
                hasAttached = true;
            }
        }

        if (hasAttached == true)
        {
            // Removing the Rigidbody stops physics, so the arrow stays where it stuck.
            Destroy(gameObject.GetComponent<UnityEngine.Rigidbody>());

            if (hasStabbedBoss == true)
            {
                // Boss hits go through the boss so the arrow follows the body part, while other
                // hits are parented directly to the hit transform.
                boss.AttachToBoss(gameObject, iCollision.gameObject);
            }
            else
            {
                theTransform.parent = iCollision.transform;
            }

            if (LookRotation == false)
            {
                theTransform.rotation = initialRotation;
            }

            if (destroyColliderAfterStabbed == true)
            {
                gameObject.GetComponent<UnityEngine.Collider>().enabled = false;
            }
        }

        base.OnCollisionEnter(iCollision);
    }
    #endregion
    #region Coroutines
    protected System.Collections.IEnumerator StartCanCollideTimer()
    {
        yield return new UnityEngine.WaitForSeconds(MIN_FLY_TIME_TO_STAB_WALL);

        canCollideWall = true;
    }
    #endregion
}
