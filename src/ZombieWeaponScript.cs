/*
 * Walks a zombie along the stage floor from just outside one screen edge to the mirrored point
 * over ten seconds, then destroys it. While it touches a boss body part it deals damage and an
 * explosion at most once per cooldown. A hit from a gun weapon makes it drop a poop and advances
 * an objective, and an attack sound repeats at random intervals of 2 to 6 seconds.
 */
using UnityEngine;
using System.Collections;

public class ZombieWeaponScript : LWFWeaponScript
{
    public GameObject poopPrefab;
    protected bool makingPoop = false;
    protected float direction = 1;
    protected float cooldown = 1f;
    protected float lifetime = 10f;
    protected float x_offset = 0.5f;
    protected float y_offset = 0.4f;

    protected override void Awake()
    {
        base.Awake();
        // Without the animation script the weapon is destroyed at once, because later setup plays
        // its animations.
        if (lwfScript == null)
        {
            Debug.LogError("lwfScript doesn't exist!");
            DestroyWeapon();
        }
    }

    protected override void Start()
    {
        SetColliderActive(true);

        SoundManager.instance.PlaySound(creationSounds, gameObject);
    }

    public override void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel)
    {
        base.InitWeaponScript(iWeaponPosition, iWeaponLevel);
        if (UnityEngine.Random.value < 0.5f)
        {
            direction = -1;
        }

        Camera camera = HUD.instance.hudCamera;
        float height = camera.orthographicSize;
        float width = height * camera.aspect;

        // The start x is one screen half-width plus x_offset beyond an edge. With an orthographic
        // size of 5 and an aspect of 1.5 the half-width is 7.5, so the zombie starts at ±8 and
        // ends at ∓8.
        Vector3 startPosition = new Vector3(direction * (width + x_offset), PlayScene.instance.getStageFloorY() + y_offset, theTransform.position.z);
        Vector3 endPosition = startPosition;
        endPosition.x *= -1;
        theTransform.position = startPosition;
        Vector3 flipTransform = theTransform.localScale;
        // Multiplying the x scale by -direction mirrors the sprite when it starts from the right
        // (direction 1) and leaves it as it is from the left.
        flipTransform.x *= -direction;
        theTransform.localScale = flipTransform;
        if (UnityEngine.Random.value < 0.5f)
        {
            lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim0, true);
        }
        else
        {
            lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim1, true);
        }

        GHTool.MoveTo(gameObject, endPosition, lifetime);
        Invoke("DestroyWeapon", lifetime);

        playAttackSound();
    }

    protected override void OnCollisionEnter(Collision collider)
    {
        // The first contact is handled as a stay, so damage applies on the impact frame.
        OnCollisionStay(collider);

        if (!makingPoop && poopPrefab != null && collider.gameObject.GetComponent<GunWeaponScript>() != null)
        {
            // set the objective for making zombies poop
            ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia12, 1);

            StartCoroutine(CreatePoops(1));
        }
    }

    protected void OnCollisionStay(Collision collider)
    {
        if (alreadyHit)
        {
            return;
        }
        if (collider.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            alreadyHit = true;

            // damages the boss
            SendBossDamage(collider);

            // explosion
            DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, collider.transform.position);
            SoundManager.instance.PlaySound(collideBossSounds, collider.transform.position);

            // alreadyHit blocks further hits until resetAttack runs one cooldown (1 second) later.
            Invoke("resetAttack", cooldown);
        }
    }

    protected IEnumerator CreatePoops(int numToCreate)
    {
        makingPoop = true;

        for (int i = 0; i < numToCreate; ++i)
        {
            // Vector3.left times direction times -0.3 shifts the poop 0.3 × direction along x,
            // toward the edge the zombie came from.
            PlayScene.instance.InstantiateManagedGO(poopPrefab,
                transform.position + Vector3.forward * 0.1f + Vector3.left * direction * -0.3f + Vector3.down * 0.22f,
                Quaternion.identity);
            yield return new WaitForSeconds(1.0f);
        }

        // makingPoop stays set through the wait after the last poop, so another gun hit within
        // that second makes no poop.
        makingPoop = false;
    }

    protected void playAttackSound()
    {
        SoundManager.instance.PlaySound(creationSounds, theTransform.position);
        float timeToNextSound = UnityEngine.Random.Range(2.0f, 6.0f);
        // Reschedules itself, so the sound keeps repeating every 2 to 6 seconds.
        Invoke("playAttackSound", timeToNextSound);
    }

    protected void resetAttack() { alreadyHit = false; }
}
