/*
 * Runs a thrown kamikaze weapon that explodes once on its first qualifying trigger contact.
 * Calling sendHamster shows the hamster object and keeps the AudioSource of its sound, so the
 * explosion can stop it. A body part explodes the weapon at once. A wall only counts after a short
 * timer that the first wall contact starts. Either hit spawns the explosion and remains, shakes
 * the camera and destroys the weapon.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class KamikazeWeaponScript : WeaponScript {
    public GameObject hamster;
    public AudioClip hamsterSound;
    /// <summary>
    /// Kept so the looping hamster sound can be stopped when the weapon explodes; it stays null if
    /// sendHamster never ran or the hamster was null.
    /// </summary>
    protected AudioSource hamsterSoundClip;

    /// <summary>
    /// These one-shot flags stop a second boss hit or wall hit from exploding again before
    /// DestroyWeapon takes effect.
    /// </summary>
    private bool hasHitBoss = false;
    private bool hasHitWall = false;
    private bool collideOnWall = false;
    private bool timerStarted = false;

    private const float WALL_COLLIDE_TIMER = 0.2f; //Wait this time before counting collision on wall.
    
    public virtual void sendHamster() {
        if (hamster != null)
        {
            hamster.SetActive(true);
            hamsterSoundClip = SoundManager.instance.PlaySound(hamsterSound, gameObject.transform.position);
        }
    }
    
    public void OnTriggerEnter(Collider iCollider) {

        GameObject explosionPrefab = null;
        bool doSpecialExplodes = false;

        // A boss body part takes priority over a wall, and it needs no delay.
        if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasHitBoss)
        {            
            explosionPrefab = GetExplosionPrefabOnBoss();
            SoundManager.instance.PlaySound(collideBossSounds, gameObject.transform.position);                            
            SendBossDamage(iCollider);

            doSpecialExplodes = true;
            hasHitBoss = true;
        }

        else if(iCollider.gameObject.tag == GHConst.TAG_WALL && !hasHitWall)
        {
            //1. Check if can collide to wall
            if (!collideOnWall && !timerStarted)
            {
                // Setting the flag before starting the coroutine keeps repeated wall entries
                // within the 0.2 s window from starting extra timers. That first contact itself
                // never explodes.
                timerStarted = true;
                StartCoroutine(StartWallCollideTimer());
            }

            //2. explode only if can collide on wall
            if(collideOnWall)
            {
                // Only wall entries that arrive after the timer has finished reach this point, for
                // example a second wall touch 0.3 s after the first.
                explosionPrefab = GetExplosionPrefabOnWall();
                SoundManager.instance.PlaySound(collideWallSounds, gameObject.transform.position);            
            
                doSpecialExplodes = true;
                hasHitWall = true;
            }            
        }

        if (doSpecialExplodes)
        {
            DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, gameObject.transform.position);

            //리멘폭탄 
            if (remainPrefabs.Length > 0)
            {
                // Only the first remains prefab is used, attached to whatever object was hit.
                CreateRemains(iCollider.gameObject, iCollider.transform.position, remainPrefabs[0]);
            }

            if (hamsterSoundClip != null)
                hamsterSoundClip.Stop();
            PlayScene.instance.mainCameraScript.shakeCamera(0.115f, 0.015f);
            DestroyWeapon();
        }
    }

    protected IEnumerator StartWallCollideTimer() {
        yield return new WaitForSeconds(WALL_COLLIDE_TIMER);

        // From now on, any new wall trigger entry makes the weapon explode.
        collideOnWall = true;

        yield break;
    }
}
