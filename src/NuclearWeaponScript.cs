/*
 * Drops a nuclear bomb that sinks at a fixed rate each frame, detonates by height rather than on
 * collision, and then deals repeated damage to the boss until a timer ends the weapon. Start hides
 * the main menu button, which Update shows again when the weapon ends. Once the weapon has
 * detonated, Update schedules the hits with cooldownTimer. The first hit goes through
 * DoExplosionWithDamage, which pushes the cooldown to 2.3s to match the ExplodeSoon coroutine's
 * delayed blast. Later hits call DoDamage at random points near the impact, alternating between
 * the left and right side.
 */
using System.Collections ;
using System.Collections.Generic ;
using UnityEngine ;

public class NuclearWeaponScript : RPGWeaponScript
{
    /// <summary>
    /// Seconds since detonation; the weapon is destroyed once this reaches explodeTime.
    /// </summary>
    private float explodeTimer ;
    protected float explodeTime = 6 ;
    public float explodeYPos = -0.75f ;
    protected int dmgCount ;
    protected bool firstEx = true;
    protected float timeBetweenExplosions = 0.5f ;

    public GameObject explosionInitial ;

    protected Vector3 animationPos ;
    private bool madeBossBlack ;

    private bool detonated;
    private Vector3 impactPOS;
    /// <summary>
    /// Counts down each frame; a hit fires whenever it is at or below zero after detonation.
    /// </summary>
    private float cooldownTimer;
    /// <summary>
    /// Starts false, so the side sequence is right, left, right and so on; the first position is
    /// unused because the first hit goes to impactPOS.
    /// </summary>
    private bool flipExplosion;
    private Vector3 randExPos;

    protected bool zoomingOut;
    public float zoomOutTime = 30f;

    public GameObject nukeAnimationPrefab;
    private GameObject nukeLWFAnimation;

    public AudioClip dropSound;

    /// <summary>
    /// Does not call base.Start, so the RPG creation sound is not played here.
    /// </summary>
    protected override void Start ()
    {
        HUD.instance.CloseMainMenu();

        if( GameModel.IsIPad() )
        {
            // On iPad the button is moved to x = 3 with y and z kept, instead of being hidden.
            HUD.instance.openMenuButton.transform.localPosition = new Vector3(3, HUD.instance.openMenuButton.transform.localPosition.y, HUD.instance.openMenuButton.transform.localPosition.z);
        }
        else
        {
            HUD.instance.HideMainMenuButton();
        }

        nukeLWFAnimation = Instantiate(nukeAnimationPrefab, new Vector3(-1.8f, 4.2f, 0f), Quaternion.identity);
    }

    protected override void Update ()
    {
        base.Update();
        if(cooldownTimer > 0f) { cooldownTimer -= Time.deltaTime; }

        if( !detonated )
        {
            if (theTransform.position.y < explodeYPos)
            {
                detonated = true;
                impactPOS = theTransform.position;
                // The bomb is parked off screen, and every later hit uses the stored impactPOS.
                theTransform.position = GHConst.POS_OFF_SCREEN;
            }
        }

        // This fires one unit above the detonation height, so the zoom and animation start just
        // before impact; zoomingOut makes it run once.
        if(theTransform.position.y < explodeYPos + 1f && !zoomingOut)
        {
            zoomingOut = true;
            TriggerZoomAndExplode();
        }

        if( explodeTimer >= explodeTime && detonated)
        {
            //end the weapon
            HUD.instance.ShowMainMenuButton();
            DestroyWeapon();
        }
        else if( detonated )
        {
            explodeTimer += Time.deltaTime ;
        }

        // Timing example: detonation at t≈0 sets the cooldown to 2.3s. Update hits then land at
        // about 2.3, 2.8, 3.3 and so on, until explodeTimer reaches 6.
        if( detonated && cooldownTimer <= 0f)
        {
            cooldownTimer = timeBetweenExplosions;

            if( flipExplosion )
            {
                // The x range is from -4 to 0 on the left; y ranges from 1.6 below to 0.6 above
                // the impact height.
                randExPos = new Vector3(Random.Range(-4.0f, 0.0f), Random.Range(impactPOS.y - 1.6f, impactPOS.y + 0.6f) , 0.0f);
                flipExplosion = false;
            }
            else
            {
                randExPos = new Vector3(Random.Range(0.0f, 4.0f), Random.Range(impactPOS.y - 1.6f, impactPOS.y + 0.6f), 0.0f);
                flipExplosion = true;
            }

            if( firstEx )
            {
                DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, impactPOS);
                StartCoroutine(createFlash(0.5f));
                firstEx = false;
                
            }
            else
            {            
                DoDamage(explosionRadius, explosionForce, explosionUpwardMult, randExPos);
            }
        }
        else
        {
            // This runs on every frame without a hit, so it includes cooldown frames after
            // detonation, when the bomb is already off screen.
            theTransform.position += new Vector3(0.0f, -0.04f, 0.0f);
        }
    }


    /// <summary>
    /// Empty on purpose, to stop the RPG base from exploding on contact.
    /// </summary>
    protected override void OnCollisionEnter(Collision iCollision)
    {
       
    }

    public override void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
    {
        animationPos = iPosition ;
        if( explosionPSInFrontOfBoss )
        {
            animationPos.z = BOSS_Z_OFFSET ;
        }
        // This replaces the 0.5s set in Update, so the random hits wait for the delayed blast.
        cooldownTimer = 2.3f; //The wait til the explosion
        StartCoroutine( ExplodeSoon(iRadius, iPower, iUpwardMult, iPosition) );
        
    }

    public IEnumerator ExplodeSoon(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
    {
        SoundManager.instance.PlaySound(dropSound, new Vector3(0.0f, 0.0f ,0.0f));
        yield return new WaitForSeconds(2.3f); //The wait til the explosion

        // The blast effect uses the prefab indexed by weapon level and is spawned at the origin;
        // damage still uses iPosition.
        DoExplosion(explosionPrefab[weaponLevelInInt], iPower, 0f, iRadius, iUpwardMult, new Vector3(0.0f, 0.0f, 0.0f));
         
        DoDamage(iRadius, iPower, iUpwardMult, iPosition);
    }

    public void DoDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
    {
        // A zero or negative power does nothing: it causes no damage, no force and no severed
        // limbs.
        if (iPower > 0f)
        {
            BodyPart closestBP = PlayScene.instance.GetBoss().body;
            
            SendBossDamage(closestBP);

            AddForceAndTorque( iPower, 0f, iRadius, iUpwardMult, iPosition ) ;
            // Each limb gets its own random value of 10 plus or minus 2.
            PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.Head, Vector3.zero, false, true, 10f + Random.Range(-2.0f, 2.0f));
            PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.RightHand, Vector3.zero, false, true, 10f + Random.Range(-2.0f, 2.0f));
            PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.LeftHand, Vector3.zero, false, true, 10f + Random.Range(-2.0f, 2.0f));
            PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.RightFoot, Vector3.zero, false, true, 10f + Random.Range(-2.0f, 2.0f));
            PlayScene.instance.GetBoss().SeverBossLimb(BodyPartType.LeftFoot, Vector3.zero, false, true, 10f + Random.Range(-2.0f, 2.0f));
        }
    }

    /// <summary>
    /// The flash starts at detonation. It holds for 80% of waitTime, then for the remaining 20%
    /// before the shake and fade-out; at 0.5 this is 0.4s and 0.1s.
    /// </summary>
    protected IEnumerator createFlash( float waitTime )
    {
        PlayScene.instance.whiteLightController.SetPositionFront();
        PlayScene.instance.whiteLightController.SetAlpha(1f, 0.3f);
        yield return new WaitForSeconds(waitTime * 0.8f);

        // Only at weapon level 1, and once per weapon, the boss is turned to 0.2 grey.
        if(weaponLevelInInt == 1 && !madeBossBlack)
        {
            madeBossBlack = true;
            float gs = 0.2f; 
            PlayScene.instance.GetBoss().changeEntireBossColour(new Color(gs,gs,gs,1f), 0.2f, true, true, 20f);
        }

        yield return new WaitForSeconds(waitTime * 0.2f);
        PlayScene.instance.mainCamera.GetComponent<CameraScript>().shakeCamera(0.15f, 0.00029f) ;
        PlayScene.instance.whiteLightController.SetAlpha(0, 1);
    }

    private void TriggerZoomAndExplode()
    {
        PlayScene.instance.mainCameraScript.ZoomToSize(3.5f, 2f, 2f, 0.5f);

        // The spawned animation may already be gone, so it is checked before playing the clip.
        if(nukeLWFAnimation != null)
        {
            nukeLWFAnimation.GetComponent<LWFSprite>().PlayClipOnce(1, 115);
        }
    }
}
