/*
 * Drives an airborne trooper that sways and sinks while firing at the current boss. Start sets its
 * height, picks a random first sway direction, and launches two endless coroutines. FloatDown
 * alternates torque and pushes down on the Rigidbody. Shoot periodically knocks the boss sideways,
 * damages its head and spawns an explosion near its body. Update and Shoot both fill the shared
 * boss field lazily from PlayScene, and Update turns the gun joint toward the boss head each
 * frame, flipping the whole object horizontally when the boss is to its right.
 */
#pragma warning disable 0168
#pragma warning disable 0219

public class AirTroopWeaponScript : WeaponScript 
{
    public float downForce;
    public float sideForce;
    public float betweenPush;

    public UnityEngine.GameObject gunJoint;

    public float shotRate;

    public UnityEngine.AudioClip shotSound;
    public UnityEngine.GameObject firePS;
    public UnityEngine.Transform muzzle;
    public float bulletForce;
    public float fireRate;

    /// <summary>
    /// Direction of the next sway torque; it is randomized in Start and flipped after every push in
    /// FloatDown.
    /// </summary>
    private bool pushRight = false;

    private BossScript boss;

    /// <summary>
    /// Added to the start height, so the trooper begins this much above the base value.
    /// </summary>
    private float wallBuffer = 0.5f;

    #region Actions
    protected override void Start()
    {
        base.Start();

        // The start height is 1.3333334 + 0.5 = 1.8333334 on iPad, and 1 + 0.5 = 1.5 otherwise.
        float iPadXScale = GameModel.IsIPad() ? 1.3333334f : 1f;

        UnityEngine.Vector3 pos = transform.position;
                        pos.y = iPadXScale + wallBuffer;
        transform.position = pos;

        transform.rotation = UnityEngine.Quaternion.identity;

        if (UnityEngine.Random.value > 0.5f)
        {
            pushRight = true;
        }
        else
        {
            pushRight = false;
        }

        // Both coroutines run for the object's lifetime, and FloatDown reads pushRight, so
        // pushRight must be set before this call.
        StartCoroutine(FloatDown());

        StartCoroutine(Shoot());
    }

    protected override void Update()
    {
        base.Update();

        // The boss may not exist yet at spawn, so it is fetched lazily; without one there is
        // nothing to aim at.
        if (!boss)
        {
            boss = PlayScene.instance.GetCurrentBoss();
            if (!boss)
            {
                return;
            }
        }

        UnityEngine.Vector3 targetPos = gunJoint.transform.position;
        UnityEngine.Vector3 bossPos = boss.headTransform.position;

        // Scale is reset to 1 every frame before the flip is decided, so the mirroring never
        // accumulates across frames.
        UnityEngine.Vector3 scale = transform.localScale;
        scale.x = 1;
        transform.localScale = scale;

        UnityEngine.Vector3 realTarget = bossPos - targetPos;

        // Using -Z as the up hint and zeroing x and y keeps only the part of the rotation about Z,
        // so the gun turns in the 2D plane.
        UnityEngine.Quaternion rotation = UnityEngine.Quaternion.LookRotation(realTarget, new UnityEngine.Vector3(0f, 0f, -1f));
        rotation.x = 0f;
        rotation.y = 0f;

        UnityEngine.Vector3 euler = rotation.eulerAngles;

        // When the boss is to the right, the angle is mirrored (30 becomes 330) and the body is
        // flipped with scale.x = -1, so the mirrored gun still points at the head.
        if (bossPos.x > targetPos.x)
        {
            euler.z = 360 - euler.z;
            rotation.eulerAngles = euler;
            gunJoint.transform.rotation = rotation;

            scale.x = -1;
            transform.localScale = scale;
        }
        else
        {
            gunJoint.transform.rotation = rotation;
        }
    }
    #endregion

    #region CoRoutines
    protected System.Collections.IEnumerator FloatDown()
    {
        // The first push uses half the side force so the sway starts from the center, and each
        // later push swings a full width the other way.
        if (pushRight)
        {
            GetComponent<UnityEngine.Rigidbody>().AddTorque(UnityEngine.Vector3.forward * sideForce / 2);
        }
        else
        {
            GetComponent<UnityEngine.Rigidbody>().AddTorque(UnityEngine.Vector3.back * sideForce / 2);
        }

        pushRight = !pushRight;

        while (true)
        {
            // Angular velocity is cleared before each push so torques do not build up and spin the
            // trooper.
            GetComponent<UnityEngine.Rigidbody>().angularVelocity = UnityEngine.Vector3.zero;
            if (pushRight)
            {
                GetComponent<UnityEngine.Rigidbody>().AddTorque(UnityEngine.Vector3.forward * sideForce);
            }
            else
            {
                GetComponent<UnityEngine.Rigidbody>().AddTorque(UnityEngine.Vector3.back * sideForce);
            }

            pushRight = !pushRight;

            GetComponent<UnityEngine.Rigidbody>().AddForce(UnityEngine.Vector3.down * downForce);

            yield return new UnityEngine.WaitForSeconds(betweenPush);
        }
    }

    protected System.Collections.IEnumerator Shoot()
    {
        // fireRate is only the delay before the first shot; shotRate spaces every later shot.
        yield return new UnityEngine.WaitForSeconds(fireRate);

        while (true)
        {
            if (!boss)
            {
                boss = PlayScene.instance.GetCurrentBoss();
            }

            yield return new UnityEngine.WaitForSeconds(shotRate);

            // The boss is checked again after the wait because it may be missing or dead; no shot
            // is made in either case.
            if (boss && !boss.IsBossDead())
            {
                UnityEngine.Vector3 shootVector = boss.headTransform.position - gunJoint.transform.position;
                shootVector.z = 0f;

                UnityEngine.Quaternion rotation = gunJoint.transform.rotation;

                // This applies the same mirroring as Update, so the muzzle flash matches the
                // flipped gun.
                if (shootVector.x > 0f)
                {
                    UnityEngine.Vector3 euler = rotation.eulerAngles;
                    euler.z = 360 - euler.z;
                    rotation.eulerAngles = euler;
                }

                SoundManager.instance.PlaySound(shotSound, muzzle.position, 0.5f);

                UnityEngine.GameObject fire = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(firePS, muzzle.position, UnityEngine.Quaternion.identity);
                fire.transform.parent = muzzle;
                fire.transform.rotation = rotation;


                // The push sign follows the boss's side: a boss to the left gives -1, so the hit
                // always shoves the boss away from the trooper.
                float value = 1f;

                if (shootVector.x < 0f)
                {
                    value = -1;
                }

                // Half the time the boss's body is pushed, otherwise its head.
                if (UnityEngine.Random.value > 0.5f)
                {
                    boss.bodyTransform.GetComponent<UnityEngine.Rigidbody>().AddForce(value * UnityEngine.Vector3.right * bulletForce);
                }
                else
                {
                    boss.headTransform.GetComponent<UnityEngine.Rigidbody>().AddForce(value * UnityEngine.Vector3.right * bulletForce);
                }

                SendBossDamage(boss.head);


                // The explosion lands within 0.3 units of the body in both x and y.
                UnityEngine.Vector3 newPos = boss.body.transform.position;
                    newPos.x -= UnityEngine.Random.Range(-0.3f, 0.3f);
                    newPos.y -= UnityEngine.Random.Range(-0.3f, 0.3f);
                DoExplosion(newPos);
            }
        }
    }
    #endregion
}
