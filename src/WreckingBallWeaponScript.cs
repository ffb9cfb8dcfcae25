/*
 * Swings a wrecking ball as a pendulum about an anchor above the screen center. swingTimer moves
 * back and forth between -swingTime and +swingTime and maps linearly onto an angle between minus
 * and plus swingAngle. A wall contact on the expected side plays an effect and a sound and re-arms
 * a single boss hit, and a boss contact deals damage once per arming. At higher level indexes a
 * rider may appear, with music.
 */
using UnityEngine;

public class WreckingBallWeaponScript : WeaponScript
{
    public AudioClip wreckingBallMusic;
    public GameObject explosionPSOnWallRight;
    public GameObject wreckingBallRider;

    // All weapon specific
    public float swingTime = 1.0f;
    public float anchorDistance = 3;
    /// <summary>
    /// Indexed by weapon level index; the ball swings between minus and plus this angle.
    /// </summary>
    public float[] swingAngleLevel = new float[] { 75f, 80f };
    public float hitCoolDownTime = 0.2f;    // Cool down time after collide with boss. To make sure not collide to boss too often.
    public float[] riderChance = new float[] { 0f, 0.5f };
    

    // Wrecking ball movement specific
    protected bool hasCollidedBoss = true;
    protected bool hasCollidedWall = false;
    protected float swingTimer = -1f;
    protected bool swingingRight = true;
    protected float swingAngle = 75.0f;
    protected Vector3 anchorPosition = Vector3.zero;
    /// <summary>
    /// Names the side whose next wall contact counts: true means the right wall.
    /// </summary>
    protected bool wallRight = false;
    protected int swingCount = 0;

    protected override void Start()
    {
        base.Start();

        // The anchor sits at x 0 and anchorDistance up, at the ball's own depth.
        anchorPosition = new Vector3(0, anchorDistance, theTransform.position.z);
        swingAngle = swingAngleLevel[weaponLevelInInt];

        // Rider odds by level index are 0 at index 0 and 50% at index 1, and the music plays only
        // when the rider appears.
        if (UnityEngine.Random.value < riderChance[weaponLevelInInt])
        {
            SoundManager.instance.PlaySound(wreckingBallMusic, Vector3.zero);
        }
        else
        {
            wreckingBallRider.SetActive(false);
        }

        // Set motion starting direction
        if (UnityEngine.Random.value <= .5f)
        {
            swingingRight = false;
        }
        else
        {
            swingingRight = true;
        }

        if (swingingRight)
        {
            // swingTimer still holds its start value of -1, so with the default swingTime of 1 the
            // ball starts at -swingAngle. The other branch starts it at +swingAngle.
            float setRotation = (swingTimer / swingTime) * swingAngle;
            // Rotating by the target minus the current z angle sets an absolute angle. Because
            // eulerAngles.z reads from 0 to 360, a target of -37.5 against a current 322.5 gives
            // -360, which leaves the pose unchanged.
            transform.RotateAround(anchorPosition, Vector3.forward, setRotation - transform.rotation.eulerAngles.z);

            wallRight = false;
        }
        else
        {
            swingTimer = swingTime;
            float setRotation = (swingTimer / swingTime) * swingAngle;
            transform.RotateAround(anchorPosition, Vector3.forward, setRotation - transform.rotation.eulerAngles.z);

            wallRight = true;
        }
    }

    protected override void Update()
    {
        if (swingingRight)          //Rotate To the Right
        {
            swingTimer += Time.deltaTime;
            if (swingTimer >= swingTime)
            {
                swingingRight = false;
                swingTimer = swingTime;
                // Each arrival at the right end counts one swing.
                ++swingCount;
            }

            // The angle is linear in the timer: with swingTime 1 and swingAngle 75, a timer of 0.5
            // gives 37.5 degrees.
            float setRotation = (swingTimer / swingTime) * swingAngle;
            transform.RotateAround(anchorPosition, Vector3.forward, setRotation - transform.rotation.eulerAngles.z);
        }
        else    //Rotate To the Left
        {
            swingTimer -= Time.deltaTime;
            // Arriving at the left end plays the wall effect here, regardless of any physics
            // contact.
            if (swingTimer <= -swingTime)
            {
                swingingRight = true;
                swingTimer = -swingTime;

                // wall wreckingball collision
                if (GetExplosionPrefabOnWall() != null)
                {
                    #region Explosion PS
                    PlayScene.instance.InstantiateManagedGO(GetExplosionPrefabOnWall(), transform.position, transform.rotation);
                    #endregion Explosion PS
                }
            }

            float setRotation = (swingTimer / swingTime) * swingAngle;
            transform.RotateAround(anchorPosition, Vector3.forward, setRotation - transform.rotation.eulerAngles.z);
        }

        // Reads as (wallRight and x > 0) or (not wallRight and x < 0). Once the ball is on the
        // side of the next expected wall, a new wall contact can count.
        if (wallRight && theTransform.position.x > 0 || !wallRight && theTransform.position.x < 0)
        { 
            hasCollidedWall = false;
        }
    }

    protected override void OnCollisionEnter(Collision iCollision)
    {
        GameObject iExplosionPrefab = null;
        // Allows one boss hit per arming; the flag stays set until a counted wall contact clears
        // it.
        if ((iCollision.gameObject.tag == GHConst.TAG_BODY_PART) && !hasCollidedBoss)
        {
            iExplosionPrefab = GetExplosionPrefabOnBoss();

            // Play the special collision ground sound.
            SoundManager.instance.PlaySound(collideBossSounds, iCollision.transform.position);
            hasCollidedBoss = true;

            // Give damage to Boss.
            SendBossDamage(iCollision);
        }
        else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
        {
            // Check for wrecking ball movement collision
            if (!hasCollidedWall && 
                ((theTransform.position.x < 0 && !wallRight) || (theTransform.position.x > 0 && wallRight)))
            {
                if (theTransform.position.x < 0)
                {
                    wallRight = true;
                    iExplosionPrefab = GetExplosionPrefabOnWall();
                }
                else
                {
                    wallRight = false;
                    // The right wall uses its own effect prefab, while the left wall uses the
                    // level's wall prefab.
                    iExplosionPrefab = explosionPSOnWallRight;
                }

                SoundManager.instance.PlaySound(collideWallSounds, iCollision.transform.position);
                hasCollidedBoss = false;
                hasCollidedWall = true;
            }
        }

        if (iExplosionPrefab != null)
        {
            // Play explosion(s).
            DoExplosion(iExplosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);

            // Create Remains
            if (remainPrefabs.Length > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so the index is always
                // valid.
                CreateRemains(iCollision.gameObject, iCollision.transform.position, remainPrefabs[UnityEngine.Random.Range(0, remainPrefabs.Length)]);
            }
        }
    }
}
