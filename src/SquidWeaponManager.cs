/*
 * Drives a squid-shaped water gun from touch input: a touch places and aims the launcher near the
 * boss head, dragging auto-fires on a cooldown, and lifting the finger can fire one manual shot.
 * Each shot spends one round, spawns a projectile through CreateWeapon and pushes it with
 * LaunchWeapon, while the spray's speed and emission drop as the clip nears empty. An empty clip
 * calls ReloadGun, which resets the launch strength, plays a short sprite animation and starts a
 * pump timer that Update steps through over the reload time. The static WeaponNumber is shared by
 * every instance and picks the shot effect and the tag given to each projectile.
 */
using UnityEngine;
using System.Collections;

//weapon manager, for accepting user's input(of any type) and handling weapons accordingly
public class SquidWeaponManager : GunWeaponManager {
    public GameObject gunImage;
    /// <summary>
    /// Length of the current pump phase; Update counts it down and refills it with (reloadTime -
    /// setDelay) / (times * 2) per phase.
    /// </summary>
    protected float pumpDelayTime = 0;
    protected bool pumped = false;
    protected bool pumping = false;
    /// <summary>
    /// Pump strokes per reload; each stroke takes two phases, which is why the phase length is
    /// divided by times * 2.
    /// </summary>
    protected int times = 3;
    protected bool start_pump = false;
    protected int times_cur = 0;
    protected float initialDelay = 0;
    /// <summary>
    /// Pause after ReloadGun before pumping starts; it is taken off reloadTime so that the pause
    /// plus all phases add up to the whole reload time.
    /// </summary>
    protected float setDelay = 0.2f;
    public AudioClip Squeeze;
    private float lastHitTimeStamp;
    private int counter = 0;
    public float waterSpeed = 10.0f;

    /// <summary>
    /// Scales launch force and spray; it is 1 after a reload and lowered in CreateWeapon once ammo
    /// falls below threshold of a full clip.
    /// </summary>
    private float ratio = 1.0f;
    /// <summary>
    /// Fraction of a full clip below which shots weaken; 0.3 of a 10-round clip gives a limit of 3
    /// rounds.
    /// </summary>
    protected float threshold = 0.3f;
    public float chanceForHotWater = 0.5f;

    private bool justReloaded;
    public GameObject baseSprite, customSprite1;

    //callback method for weapon manager actions
    public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {   
        // Both cooldowns are indexed by the current weapon level: taps use coolDownClick and drags
        // use coolDownAutoFire.
        float fireClickCooldownDelay = coolDownClick[GetWeaponLevel()];
        float fireCooldownDelay = coolDownAutoFire[GetWeaponLevel()];
        bool fireOnce = false;
        justReloaded = false;


        if (!boss) {
            boss = PlayScene.instance.GetBoss();
        }

        if (iTouchType == TouchType.OnBegan) {
            weaponActive = true;
            int tmp_weaponlevel = GetWeaponLevel();
            // At weapon level 1 the shared WeaponNumber is reset to 0.
            if (tmp_weaponlevel == 1) {
                WeaponNumber = 0;
            }
            if (baseSprite != null && customSprite1 != null) {
                GHTool.SwitchImageTo(baseSprite, "Squid_full");
            }
            Vector3 directionTowardsBoss = Vector3.zero;
            
            if(boss != null){
                // Offsets the launcher 0.3 units from the touch toward the boss head; with no boss
                // the offset stays zero.
                directionTowardsBoss = (boss.head.transform.position - iBeganPos).normalized;
            }
            
            Vector3 beginPos = iBeganPos + directionTowardsBoss * 0.3f;
            if (isGunInFrontOfBoss) {
                beginPos.z = BOSS_Z_OFFSET;
            }
            else{
                beginPos.z = -0.48f;
            }
            theTransform.position = beginPos;
            if (boss != null) {
                RotateLauncher(theTransform.localPosition - boss.head.transform.position);
                flipScale = 1f;
                // Mirrors the launcher horizontally when the boss is to its left; flipScale is
                // reused to turn the trigger back on release.
                if (boss.head.transform.position.x < theTransform.position.x) {
                    flipScale = -1f;
                }
                Vector3 localScaleTmp = theTransform.localScale;
                theTransform.localScale = new Vector3(flipScale * Mathf.Abs(localScaleTmp.x), localScaleTmp.y, localScaleTmp.z);
            }
            initialAutoFireTimer = coolDownInitialAutoFire;
        } else if (iTouchType == TouchType.OnMoved) {
            Vector3 barrelDir = iEndedPos - theTransform.position;
            RotateLauncher(barrelDir);
            // A drag fires only after both timers have run out, then arms the auto-fire cooldown.
            if (initialAutoFireTimer <= 0 && coolDownTimer <= 0) {
                fireOnce = true;
                coolDownTimer = fireCooldownDelay;
            }

        } else if(iTouchType == TouchType.OnEnded){     //manual firing
            if (allowManualFiring) {
                if(coolDownTimer <= 0){
                    fireOnce = true;
                    coolDownTimer = fireClickCooldownDelay;
                }
            }
        }

        
        if (ammoRemain <= 0) {
            // The override below restarts the pump timers, resets ratio and starts MakeSquidMove
            // on every call, whatever base.ReloadGun decides; any shot pending in this call is
            // dropped.
            ReloadGun();                        //ReloadGun() will check whether should reload
            fireOnce = false;
            if (baseSprite != null && customSprite1 != null) {
                if (TriggerRotated) {
                    GHTool.SwitchImageTo(baseSprite, "Squid_full");
                    TriggerRotated = false;
                }
            }
        }
        

        // Ammo is taken before CreateWeapon, so the spray strength there is worked out from the
        // count after this shot; the round is given back if no projectile was made.
        if (fireOnce) {
            //fire gun
            ammoRemain--;

            if (baseSprite != null && customSprite1 != null) {
                //first animation
                if (!TriggerRotated) {
                    // TriggerRotated makes the sound and empty sprite play once until the flag is
                    // cleared, not on every auto-fire shot.
                    SoundManager.instance.PlaySound(Squeeze, theTransform.position);
                    GHTool.SwitchImageTo(baseSprite, "Squid_empty");
                    TriggerRotated = true;
                }
            }


            // The launcher position is passed as the start point, so CreateWeapon's launch vector
            // runs from the touch point toward the launcher.
            WeaponScript newWeaponScript = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
            if(newWeaponScript == null){
                ammoRemain++;
            }

            if(newWeaponScript != null && bulletShellPrefab != null && bulletShellPopTransform != null){
                PopBulletShell(bulletShellPopTransform.position);
                
            }
        }

        if (iTouchType == TouchType.OnEnded) {

            //much like when creating weapons
            //to limit proliferation of manager over maximum amount
            theTransform.position = GHConst.POS_OFF_SCREEN;  //SetActive(false) wasn't used in case we need for coroutine

            // Turns the trigger back by the size of TriggerRotation, signed by the launcher's
            // facing.
            if (WeaponTrigger != null && TriggerRotated) {
                WeaponTrigger.transform.Rotate(0, 0, flipScale * Mathf.Abs(TriggerRotation));
                TriggerRotated = false;
            }


            weaponActive = false;
            
        }
    }

    protected override void Update() {
        base.Update();
        // Phases alternate: a phase that starts with pumped false sets it true, and the next one
        // clears it and counts a stroke in times_cur, so with times 3 the counter reaches 3 at the
        // start of the sixth phase.
        if(pumpDelayTime > 0){
            if (!pumping && !pumped)
            {
                pumping = true;
                pumped = true;
            }
            else if (!pumping)
            {
                pumping = true;
                pumped = false;
                times_cur++;
            }
        }

        if (initialDelay > 0) initialDelay -= Time.deltaTime;
        // The phase only counts down once the initial delay has run out.
        if(initialDelay <= 0 && pumpDelayTime > 0) pumpDelayTime -= Time.deltaTime;
        if (start_pump && initialDelay <= 0 && pumpDelayTime <= 0)
        {
            pumping = false;
            
            // With reloadTime 1.4 and setDelay 0.2, each phase lasts (1.4 - 0.2) / 6 = 0.2 s, so
            // six phases plus the delay fill 1.4 s; once times_cur reaches times the counter
            // resets and pumping stops.
            if (times_cur < times)
            {
                pumpDelayTime = (reloadTime[GetWeaponLevel()] - setDelay) / (times * 2);
            }
            else if (times_cur >= times)
            {
                times_cur = 0;
                start_pump = false;
            }

            
        }
    }

    protected override void ReloadGun() {
        // Each call restarts the pump sequence from its initial delay.
        initialDelay = setDelay;
        start_pump = true;
        // A full clip launches at full strength again.
        ratio = 1f;
        base.ReloadGun();
        StartCoroutine(MakeSquidMove());
    }

    /// <summary>
    /// Swaps between the two full sprites twice, 0.1 s apart, about 0.4 s in all; it stops early if
    /// either sprite reference is missing.
    /// </summary>
    IEnumerator MakeSquidMove() {
        int countTmp = 0;
        while (countTmp != 2 && baseSprite != null && customSprite1 != null)
        {
            yield return new WaitForSeconds(0.1f);
            GHTool.SwitchImageTo(baseSprite, "Squid_full1");
            yield return new WaitForSeconds(0.1f);
            GHTool.SwitchImageTo(baseSprite, "Squid_full2");
            countTmp++;
        }
    }
    public void PublicCreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        // Refills the clip and spends no round, so the spray runs at full strength, but the launch
        // force uses whatever ratio was stored before.
        ammoRemain = ammoCount[GetWeaponLevel()];
        CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
    }

    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) {
        WeaponScript weaponScriptReturn = null;
        int tmp_weaponlevel = GetWeaponLevel();
        //chooses prefab to use

        GameObject newWeaponObj = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
        if (newWeaponObj) {
            weaponScriptReturn = newWeaponObj.GetComponent<WeaponScript>();
            // The prefab must carry both WeaponScript and SquidWeaponScript; the squid script
            // receives the shared WeaponNumber.
            weaponScriptReturn.InitWeaponScript(muzzleTransform.position, GetWeaponLevel());
            weaponScriptReturn.GetComponent<SquidWeaponScript>().WeaponNumber = WeaponNumber;
            Vector3 theLaunchVector = iBeganPos - iEndedPos;
            theLaunchVector.z = 0;

            //for calculating Accuracy
            if (accuracyAngle[tmp_weaponlevel] == 0) {
                // Launching happens before ratio is worked out below, so the force uses the ratio
                // left by the previous shot or by ReloadGun.
                LaunchWeapon(weaponScriptReturn, theLaunchVector, iLaunchForce, tapToAutoAim);
            } else {
                // The spread is symmetric: an accuracyAngle of 10 gives a random turn between -5
                // and 5 degrees about z.
                float randAngle = Random.Range(-accuracyAngle[tmp_weaponlevel] * 0.5f, accuracyAngle[tmp_weaponlevel] * 0.5f);

                theLaunchVector = Quaternion.Euler(0, 0, randAngle) * theLaunchVector;
                LaunchWeapon(weaponScriptReturn, theLaunchVector, iLaunchForce, tapToAutoAim);
                
            }

            GameObject particleSystemObjTmp = null;
            // WeaponNumber is static, so every instance shares it and it picks the shot effect
            // used.
            particleSystemObjTmp = shotPSOnBulletCreationPrefab[WeaponNumber];

            if (particleSystemObjTmp != null) {     //instantiates particle system
                Vector3 specialParticleEffectPos = muzzleTransform.position;
                specialParticleEffectPos.z = -0.7f;
                // Zeroing x and y keeps only the z part of the look rotation; Rotate(90, 90, 0)
                // below then turns the effect into place.
                Quaternion arrowLaunchRotation = Quaternion.LookRotation(theLaunchVector, new Vector3(0, 0, 1));
                arrowLaunchRotation.x = 0;
                arrowLaunchRotation.y = 0;
                particleSystemObjTmp = PlayScene.instance.InstantiateManagedGO(particleSystemObjTmp, specialParticleEffectPos, arrowLaunchRotation);
                Transform particleTransformTmp = null;
                if (particleSystemObjTmp != null) {
                    particleTransformTmp = particleSystemObjTmp.transform;
                }
                

                if (particleTransformTmp != null) {
                    particleTransformTmp.Rotate(90, 90, 0);
                    // ratio is only updated here, when a shot particle prefab exists, and reset by
                    // ReloadGun. LaunchWeapon reads whatever value it holds at that moment.
                    ratio = 1;
                    if (ammoRemain < ammoCount[GetWeaponLevel()] * threshold)
                    {
                        // With ammoCount 10 and threshold 0.3 the limit is 3; with 2 rounds left
                        // ratio is 2 / 3 ≈ 0.67, spray speed is 10 * 0.67 ≈ 6.7 and emission is
                        // multiplied by 0.77.
                        ratio = ammoRemain / (ammoCount[GetWeaponLevel()] * threshold);
                    }
                    particleTransformTmp.GetComponent<ParticleSystem>().startSpeed = waterSpeed * ratio;
                    // The added 0.1 keeps some emission when ratio falls to 0 on the last round.
                    particleTransformTmp.GetComponent<ParticleSystem>().emissionRate = particleTransformTmp.GetComponent<ParticleSystem>().emissionRate * (ratio + 0.1f);

                    if (tmp_weaponlevel == 1) {
                        // At weapon level 1 the child named Pool gets a fixed start size of 0.1,
                        // so the effect must have such a child.
                        particleTransformTmp.Find("Pool").GetComponent<ParticleSystem>().startSize = 0.1f;
                    }
                }
            }
            float fAmmoLoaded = ammoRemain / (ammoCount[GetWeaponLevel()] * 0.2f);
        }
        return weaponScriptReturn;
    }

    protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
        Vector3 launchVector = iLaunchVector;
        
        // ForceMode.Acceleration ignores the projectile's mass, so the push depends only on
        // iLaunchForce and ratio.
        iWeaponScript.GetComponent<Rigidbody>().AddForce(launchVector.normalized * iLaunchForce * ratio, ForceMode.Acceleration);
        // The up vector here is (0, 0, -1), the opposite of the one used for the particle effect.
        Quaternion launchRotation = Quaternion.LookRotation(launchVector, new Vector3(0, 0, -1));
        launchRotation.x = 0;
        launchRotation.y = 0;
        iWeaponScript.transform.rotation = launchRotation;
    }

	public void updateHitTimeStamp() {
		// Records the current game time.
		lastHitTimeStamp = Time.time;
	}

    /// <summary>
    /// This returns the shared WeaponNumber, not the value from GetWeaponLevel().
    /// </summary>
    public int weaponLevel()
    {
        return WeaponNumber;
    }

    /// <summary>
    /// Set to 0 when a touch begins at weapon level 1; elsewhere in this class it is only read, to
    /// tag each projectile, pick the shot effect and answer weaponLevel().
    /// </summary>
    public static int WeaponNumber = 0;
}
