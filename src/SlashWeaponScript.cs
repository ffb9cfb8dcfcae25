/*
 * A weapon that follows the player's drag and knocks back and damages what it touches, but only
 * while it moves fast enough. Start spawns an optional particle effect as a child and starts a
 * coroutine that samples the position to set isSlashing. DoSlash, called repeatedly, moves the
 * weapon toward the touch and switches emission from that flag. OnTriggerEnter acts on contacts
 * only while isSlashing is set and the cooldown, counted down in Update, has run out.
 */
using UnityEngine;
using System.Collections;

public class SlashWeaponScript : WeaponScript {
    public bool canOnlySlashBoss = true;
    public float explosionCoolDown = 0.3f;

    public float hitVelocitySquare;
    public Vector2 dragOffset = new Vector2 (0, 0);
    public bool showBrightLight = false;
    public GameObject slashingEffect;
    protected GameObject slashingEffectGO;
    protected ParticleSystem slashingPS;
    protected float explosionCoolDownTimer;
    protected bool isSlashing;
    protected Vector3 lastDeltaPosition = Vector3.zero;
    protected float currentVelocitySquare;
    public float minimumSlashingVelocitySquare = 0.15f;
    /// <summary>
    /// Sampling interval in seconds; the threshold above is squared distance per sample, so 0.15
    /// means moving about 0.39 units within 0.05 s.
    /// </summary>
    protected float VELOCITY_DELTA = 0.05f;

    protected BossScript BS;

    protected override void Awake()
    {
        base.Awake();
    }

    //Initialization
    protected override void Start()
    {
        base.Start();
        BS = PlayScene.instance.GetBoss();
        if (slashingEffect != null)
        {
            slashingEffectGO = GameObject.Instantiate(slashingEffect);
            if (slashingEffectGO != null)
            {
                // The effect sits at the SphereCollider's center offset, or at the object's own
                // position when there is no SphereCollider.
                slashingEffectGO.transform.position = gameObject.transform.position + (gameObject.GetComponent<SphereCollider>() == null ? Vector3.zero : gameObject.GetComponent<SphereCollider>().center);
                slashingEffectGO.transform.parent = gameObject.transform;
                slashingPS = slashingEffectGO.GetComponent<ParticleSystem>();
            }
        }
        StartCoroutine(CheckSlashingVelocity());
    }

    //Update is called once per frame
    protected override void Update()
    {
        // Counting stops once the timer is negative, so it ends at most one frame below zero,
        // which OnTriggerEnter treats as ready.
        if (explosionCoolDownTimer >= 0)
        {
            explosionCoolDownTimer -= Time.deltaTime;
        }
    }

    protected virtual void OnTriggerEnter(Collider icollider)
    {
        if (isSlashing && explosionCoolDownTimer <= 0)
        {
            GameObject GO = icollider.gameObject;
            // The cooldown restarts on any trigger contact while slashing, even one that is then
            // skipped by the check below (not the boss, or with no body to lift).
            explosionCoolDownTimer = explosionCoolDown;
            // Boss body parts always qualify; other colliders qualify only when canOnlySlashBoss
            // is false and they carry a Rigidbody.
            if (GO.tag == GHConst.TAG_BODY_PART || (!canOnlySlashBoss && icollider.GetComponent<Rigidbody>() != null))
            {
                var velocity = icollider.GetComponent<Rigidbody>().velocity;
                // Vertical speed becomes at least explosionForce: with a force of 5, vy 2 becomes
                // 5 and vy 7 becomes 12.
                if (velocity.y <= explosionForce)
                {
                    velocity.y = explosionForce;
                }
                else
                {
                    velocity.y += explosionForce;
                }
                if (!GO.GetComponent<Rigidbody>().isKinematic)
                {
                    GO.GetComponent<Rigidbody>().velocity = velocity;
                }
                if (explosionPSOnBossPrefab[weaponLevelInInt] != null)
                {
                    DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult,icollider.transform.position);
                }
                if (GO.tag == GHConst.TAG_BODY_PART)
                {
                    SoundManager.instance.PlaySound(collideBossSounds, transform.position);
                    SendBossDamage(GO.GetComponent<BodyPart>());

                    // The part named "body" gets twice the lifted velocity, replacing the value
                    // set above; any other part passes the lifted velocity to the boss body
                    // instead.
                    if (GO.name == "body")
                    {
                        if (!GO.GetComponent<Rigidbody>().isKinematic)
                        {
                            GO.GetComponent<Rigidbody>().velocity = velocity * 2;
                        }
                    }
                    else
                    {
                        GameObject B = PlayScene.instance.GetBoss().body.gameObject;
                        if (!B.GetComponent<Rigidbody>().isKinematic)
                        {
                            B.GetComponent<Rigidbody>().velocity = velocity;
                        }
                    }
                }
            }
        }
        // Toggling the other collider ends its current trigger contact, so an object still
        // overlapping can raise OnTriggerEnter again later.
        icollider.enabled = false;
        icollider.enabled = true;
    }

    public virtual void DoSlash(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos)
    {
        // Only the end position drives movement.
        Vector3 beginPos = iEndedPos;
        if(isSlashing)
        {
            if (slashingPS != null)
            {
                slashingPS.enableEmission = true;
            }
        }
        else
        {
            if (slashingPS != null)
            {
                slashingPS.enableEmission = false;
            }
        }
        Vector3 newPos = beginPos;
        newPos.x += dragOffset.x;
        newPos.y += dragOffset.y;
        // Depth is fixed: BOSS_Z_OFFSET in front of the boss, otherwise -0.48.
        newPos.z = weaponInFrontOfBoss ? BOSS_Z_OFFSET : -0.48f;
        // Each call covers half the remaining distance: from x 0 toward 4 gives 2, then 3, then
        // 3.5.
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newPos, 0.5f);
    }

    /// <summary>
    /// Empty hook that subclasses can override.
    /// </summary>
    public virtual void DoneSlash()
    {

    }

    protected IEnumerator CheckSlashingVelocity()
    {
        while (true)
        {
            var GO = gameObject;
            // Squared distance moved since the previous sample, compared with the threshold to set
            // isSlashing.
            currentVelocitySquare = (GO.transform.position - lastDeltaPosition).sqrMagnitude;
            if (currentVelocitySquare >= minimumSlashingVelocitySquare)
            {
                isSlashing = true;
            }
            else
            {
                isSlashing = false;
            }

            lastDeltaPosition = transform.position;
            yield return new WaitForSeconds(VELOCITY_DELTA);
        }
    }
}
