using UnityEngine;
using System.Collections;

/// <summary>
/// WeaponScript class designed to handle logic and collision behavior for the whip weapon
/// </summary>
public class WhipWeaponScript : WeaponScript
{
    public GenericLWFScript lwfScript;
    public AudioClip whipSound;

    protected BossScript boss;
    protected Collider thisCollider;
    protected LWFSprite lwfSprite;

    protected bool alreadyHit;
    protected bool isWeaponActive;
    protected bool isStoppingAnimation;

    public Vector2 dragOffset = new Vector2(0, 0);

    //all weapon specific
    public float[] autofireCooldown = new float[] { 0.5f, 0.25f }; // per weapon level
    /// <summary>
    /// With startUpFrame 6 and activeFrame 3, the collider can be on for frames 6 through 9
    /// inclusive. An activeFrame of 0 leaves only frame 6.
    /// </summary>
    protected int startUpFrame = 6; // is the first frame that this can collide with the target
    protected int activeFrame = 3; // how many frames the weapon is collidable after the first active frame, inclusive. so at the highest level this is 0, it will only have one frame that the weapon collides

    protected override void Start()
    {
        base.Start();
        isWeaponActive = false;
        isStoppingAnimation = false;
        alreadyHit = false;

        boss = PlayScene.instance.GetBoss();

        // ensure the weapon can't ever damage upon start
        thisCollider = GetComponent<Collider>();
        if (thisCollider != null)
        {
            thisCollider.enabled = false;
        }
        if (lwfScript != null && lwfScript.lwfSprite != null)
        {
            lwfSprite = lwfScript.lwfSprite;
            lwfSprite.animationCompleteDelegate += AnimationCompleteHandler;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (lwfSprite != null)
        {
            // Outside the window the collider is off and alreadyHit is cleared, so the next swing
            // can hit. Inside the window the collider stays on only until the first hit.
            if (lwfSprite.currentFrame < startUpFrame || lwfSprite.currentFrame > startUpFrame + activeFrame)
            {
                thisCollider.enabled = false;
                alreadyHit = false;
            }
            else if (!alreadyHit)
            {
                thisCollider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Method that defines what happens when this weapon has collided with a game object
    /// </summary>
    /// <param name="collider">The colliding game object</param>
    protected virtual void OnTriggerEnter(Collider collider)
    {
        // One hit per swing. This flag is cleared only when the animation leaves the active frame
        // window.
        if (alreadyHit)
        {
            return;
        }
        if (collider.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            // Play the special collision ground sound.
            SoundManager.instance.PlaySound(collideBossSounds, collider.transform.position);

            GameObject iExplosionPrefab = GetExplosionPrefabOnBoss();

            // Send damage to boss.
            SendBossDamage(collider);

            // Play explosion(s).
            DoExplosion(iExplosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collider.transform.position);
            if (collider.GetComponent<Rigidbody>() != null)
            {
                // Pushes the struck part away from the whip. ForceMode.Acceleration ignores mass,
                // so every part gets the same push for the same offset.
                collider.GetComponent<Rigidbody>().AddForce((collider.transform.position - theTransform.position) * 400, ForceMode.Acceleration);
            }

            alreadyHit = true;
        }
    }

    /// <summary>
    /// Handler method for moving the weapon object.
    /// </summary>
    /// <param name="iTouchedGO">Touched Game Object.</param>
    /// <param name="iBeganPos">Began pos.</param>
    /// <param name="iEndedPos">Ended pos.</param>
    /// <param name="lerpTime">Lerp time.</param>
    public virtual void MoveWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float lerpTime)
    {
        Vector3 newPos = iEndedPos;
        Vector3 zPos = newPos;
        zPos.x += dragOffset.x;
        zPos.y += dragOffset.y;
        // The depth depends on weaponInFrontOfBoss. x and y follow the touch, shifted by
        // dragOffset.
        zPos.z = weaponInFrontOfBoss ? BOSS_Z_OFFSET : -0.48f;
        if (lerpTime <= 0)
        {
            theTransform.position = zPos;
        }
        else
        {
            theTransform.position = Vector3.Lerp(theTransform.position, zPos, lerpTime);
        }
    }

    public virtual void StartWhip()
    {
        isStoppingAnimation = false;
        // Animation and sound start only if the whip is not already active. A repeat call during a
        // swing just re-aims it.
        if (!isWeaponActive)
        {
            isWeaponActive = true;
            lwfScript.PlayAnimation();
            SoundManager.instance.PlaySound(whipSound, transform.position);
        }
        if (boss == null)
        {
            boss = PlayScene.instance.GetBoss();
        }
        if (boss != null)
        {
            Vector3 startToEnd = (theTransform.position - boss.body.transform.position);
            Quaternion direction = Quaternion.LookRotation(startToEnd, Vector3.forward);
            // Zeroing x and y keeps only the roll about z, so the whip stays in the screen plane
            // and points away from the boss body.
            direction.x = 0;
            direction.y = 0;
            theTransform.rotation = direction;

            // On one side of the boss the whip is mirrored on y so its art is not drawn upside
            // down. The 90 degree turn is applied after the flip.
            if (direction.eulerAngles.z > 180)
            {
                theTransform.localScale = Vector3.one;
            }
            else
            {
                theTransform.localScale = new Vector3(1, -1, 1);
            }

            theTransform.Rotate(0, 0, 90f);
        }
    }

    public virtual void StopWhip()
    {
        isStoppingAnimation = true;
    }

    // do the cooldown or stop the animation
    protected void AnimationCompleteHandler(int startFrame, int endFrame)
    {
        // If a stop was requested, the whip parks off screen and resets. Otherwise the next strike
        // is scheduled after the per-level cooldown: 0.5 s at level 0, 0.25 s at level 1.
        if (isStoppingAnimation)
        {
            transform.position = GHConst.POS_OFF_SCREEN;
            lwfScript.StopAnimation();
            isWeaponActive = false;
            isStoppingAnimation = false;
        }
        else
        {
            // Only one cooldown runs at a time. The string form is needed because StopCoroutine by
            // name stops only coroutines started by name.
            StopCoroutine("DoCooldown");
            StartCoroutine("DoCooldown", autofireCooldown[weaponLevelInInt]);
        }
    }

    // makes sure the weapon doesn't cause multiple damage per second, also allows the autofire.
    private IEnumerator DoCooldown(float time)
    {
        yield return new WaitForSeconds(time);
        {
            // Clearing the flag lets StartWhip replay the animation and sound.
            isWeaponActive = false;
        }
        // This is the autofire: while the touch is held, the whip restarts itself. A touch
        // released during the cooldown parks it, as the end of a swing would.
        if (!isStoppingAnimation)
        {
	        StartWhip();
        }
        else
        {
            AnimationCompleteHandler(0, 0);
        }
    }
}
