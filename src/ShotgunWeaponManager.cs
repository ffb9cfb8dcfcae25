/*
 * Runs a shotgun that fires several pellets per shot from one shared ammo count. It reloads either
 * a whole magazine or shell by shell while a cover is shown and hidden, and animates a pump slide.
 * WeaponManagerAction handles touches: OnBegan places and aims the gun, OnMoved aims and
 * auto-fires, and OnEnded fires manually and moves the gun off screen. Reloading is started from
 * WeaponManagerAction and, while the reloading flag is set, firing is blocked. DoPump only records
 * a start time, and Update drives the pump animation through WaitAndPump on later frames.
 */
using UnityEngine;
using System.Collections;

public class ShotgunWeaponManager : GunWeaponManager {
	public GameObject cover;
	public int bulletsPerShot = 4;
	public float[] bulletReloadTime = new float[2];		// Shotgun uses separate vars to keep track of reloading given bullets instead of entire magazine
	public AudioClip reloadBulletSound;					// Sound that plays when one bullet is reloaded
	public AudioClip shotSound;							// Sound that plays when one bullet is fired
	private bool reloading = false;						// Track when to start or end a new reload
	private bool doShell = true;                        // used for the shell pop up timing related to the pump action
	/// <summary>
	/// This is set once a shell has popped during a pump, so the shell pops at most once per pump.
	/// </summary>
	private bool didOneShell = false;
    public GameObject pump;
    public float pumpDist = 0.002f;
    public float[] pumpTime = new float[2];
    public float[] pumpDelay = new float[2];
    protected Transform pumpT;
    protected Vector3 pumpPos;
    protected Vector3 pumpDir;
    protected Vector3 pumpOrigin;
    /// <summary>
    /// A value of −1 means no pump is running, and Update skips WaitAndPump.
    /// </summary>
    protected float pumpStart = -1f;
    protected float thisPumpDelay;

    protected override void Awake()
    {
        base.Awake();
        if (pump != null)
        {
            pumpT = pump.transform;
            pumpPos = pump.transform.localPosition;
            // The pump's resting local position, which each pump starts from and returns to.
            pumpOrigin = pumpT.localPosition;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (pumpStart > 0f)
        {
            WaitAndPump();
        }
    }
    
    
	
	//Run when the player starts\continues\ends firing the weapon
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
    {
	   	float clickCooldown;
    	float dragCooldown;
		bool readyToFire = false;
		
		clickCooldown = coolDownClick[GetWeaponLevel()];
        dragCooldown = coolDownAutoFire[GetWeaponLevel()];
        
         if (boss == false)
         {
             boss = PlayScene.instance.GetBoss();
         }
 
        if(iTouchType == TouchType.OnBegan)
        {
			weaponActive = true;
            // Show the ShotGun
 			Vector3 unitBossDirection = Vector3.zero;
            if(boss != null)
            {
	            Vector3 tempDirection = (boss.head.transform.position - iBeganPos);
                unitBossDirection = tempDirection.normalized;
            }
			
			Vector3 realtimePos = iBeganPos + (unitBossDirection * 0.3f);
			//set depth for shotGun
            if(isGunInFrontOfBoss)
			{
				realtimePos.z = BOSS_Z_OFFSET;
			}
			else
			{
				realtimePos.z = -0.48f;
			}
			theTransform.position = realtimePos;
			
            recoilOrigin = theTransform.localPosition;
            if(boss != null)
            {
                RotateLauncher(theTransform.localPosition - boss.head.transform.position);
				flipScale = 1f;
				// The gun is mirrored on x to face the boss: −1 when the head is left of the gun.
				// The absolute value keeps repeated flips from cancelling out.
				if(boss.head.transform.position.x < theTransform.position.x){
					flipScale = -1f;
				}else{
					flipScale = 1f;
				}
				Vector3 localScale = theTransform.localScale;
				theTransform.localScale = new Vector3(flipScale * Mathf.Abs(localScale.x), localScale.y, localScale.z);
            }
            
            // This delay must run out before drag auto-fire can start.
            initialAutoFireTimer = coolDownInitialAutoFire;
        }
        else if(iTouchType == TouchType.OnMoved)
        {
			Vector3 touchPos = iEndedPos - theTransform.position;

		    RotateLauncher(touchPos);
        
            // Auto-fire needs both the initial delay and the drag cooldown to be finished. Each
            // shot then restarts the cooldown.
            if(initialAutoFireTimer <= 0f && coolDownTimer <= 0f)
            {
                readyToFire = true;
                coolDownTimer = dragCooldown;
            }
        }
        		//If player stops dragging and the mouse button is up
		else if(iTouchType == TouchType.OnEnded && allowManualFiring)
		{  
			if(coolDownTimer <= 0f)
			{
				readyToFire = true;
				coolDownTimer = clickCooldown;
			}
		}
        
        // Check if need to reload, when running out of bullets
      	if(ammoRemain <= 0 && reloading == false){
			ReloadGun();
			readyToFire = false;
			reloading = true;
		}
		
		// Don't shoot when reloading
		if(reloading == true){
			readyToFire = false;
		}
      
                
        //Handle the firing
		if(readyToFire == true)
		{			
			// One shot uses one unit of ammo however many pellets it fires.
			ammoRemain --;
            
            // Fire all the bullets from the shot
			for (int i = 0; i < bulletsPerShot; i ++){
				
                WeaponScript weapon = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
                if(weapon == null)
                {
                    // If a pellet fails to spawn, the rest of the pellets are skipped; the shot and
                    // the touch end as usual.
                    break;
                }
				
			}
			// Play whole shot's worth of sound after
			DoPump(pumpDelay[GetWeaponLevel()]);
            SoundManager.instance.PlaySound(shotSound, base.transform.position);

            if(recoilDist.Length > 0 && recoilTime.Length > 0)
            {
				DoRecoil(iEndedPos - theTransform.position);
            }
            
            if(ammoClip != null && bulletShellPrefab != null && bulletShellPopTransform != null)
            {
                PopBulletShell(bulletShellPopTransform.position);
            }
        }

        if (iTouchType == TouchType.OnEnded)
        {
			//MoveOff
            theTransform.position = GHConst.POS_OFF_SCREEN;
            
            // If the trigger was left rotated, it is turned back in the facing direction and the
            // flag is cleared so this happens only once.
            if(WeaponTrigger != null && TriggerRotated)
            {
                WeaponTrigger.transform.Rotate(0, 0, flipScale * Mathf.Abs(TriggerRotation));
                TriggerRotated = false;
            }

			weaponActive = false;
        }

	}

	
    protected override void ReloadGun()
    {
		StartCoroutine(waitAndReloadBullet(reloadTime[GetWeaponLevel()]));
    }

    protected IEnumerator waitAndReloadBullet(float waitSeconds){

		if(ammoRemain < 0){
			ammoRemain = 0;
		}
		
		// With an ammo clip assigned, the magazine refills all at once after reloadTime while the
		// reload animation plays.
		if(ammoClip != null){
			
			StartCoroutine(executeReloadAnimation(this.reloadTime[GetWeaponLevel()]));
			yield return new WaitForSeconds(this.reloadTime[GetWeaponLevel()]);
            ammoRemain = ammoCount[GetWeaponLevel()];
			reloading = false;
			
		}else{
			
			// bullet cover visibility
			float currentReloadTime = this.bulletReloadTime[GetWeaponLevel()];
			
			yield return new WaitForSeconds(currentReloadTime);
			
			// Otherwise shells go in one at a time, each taking bulletReloadTime split between
			// cover hidden and cover shown. For example, with 0.5 s and 4 shells from empty: 0.5 s
			// of waiting plus 4 × 0.5 s, so 2.5 s in total.
			while(ammoRemain < ammoCount[GetWeaponLevel()]){
				
				//Reload sound effect
				ammoRemain++;
				SoundManager.instance.PlaySound(reloadBulletSound, transform.position);
				
				//Hide cover
				SetCoverDraw(false);
				yield return new WaitForSeconds(currentReloadTime * 0.5f);
				
				//Show cover
				SetCoverDraw(true);
				yield return new WaitForSeconds(currentReloadTime * 0.5f);
			}
            // A zero-delay pump starts at once, and WaitAndPump neither pops a shell nor touches
            // the cover for it.
            DoPump(0f);
			SoundManager.instance.PlaySound(clipReloadSound, transform.position);
			reloading = false;
		}
    }
    
    protected virtual void DoPump(float ipumpDelay)
    {
        if (!pump)
        {
            return;
        }

        // Restarting puts the pump back at rest, so a pump called while another is running begins
        // cleanly.
        pumpT.localPosition = pumpOrigin;
        pumpStart = Time.time;
        pumpDir = Vector3.down * pumpDist;
        thisPumpDelay = ipumpDelay;
    }

	private void SetCoverDraw(bool idraw){
		if(!cover){return;}
		if(idraw){
            cover.SetActive(true);
		}else{
            cover.SetActive(false);
		}
	}
    
    /// <summary>
    /// Steps the pump animation by elapsed time since pumpStart. It waits thisPumpDelay, slides
    /// down for half of pumpTime, slides back for the other half, then resets. For example, with
    /// delay 0.2 and pumpTime 0.4 from t = 10: it waits until 10.2, moves down until 10.4, returns
    /// until 10.6, and finishes after that.
    /// </summary>
    protected void WaitAndPump()
    {
        float offsetStartTime = pumpStart + thisPumpDelay;
        int weaponLevel = GetWeaponLevel();
        if (Time.time <= offsetStartTime)
        {
            didOneShell = false;
        }
        else if (Time.time <= offsetStartTime + pumpTime[weaponLevel] * 0.5f)
        {
            if (cover && thisPumpDelay != 0f)
            {
                SetCoverDraw(false);
            }
            pumpT.localPosition = Animate(pumpOrigin, pumpOrigin + pumpDir, Time.time - offsetStartTime, pumpTime[weaponLevel] * 0.5f); //background and weapons are on different layers

        }else if (Time.time <= offsetStartTime + pumpTime[weaponLevel])
        {
            doShell = true;
            if (thisPumpDelay == 0f)
            {
                doShell = false;
            }
            // The shell pops on the first frame of the return stroke, and only for delayed pumps,
            // meaning those after a shot.
            if (bulletShellPrefab != null && bulletShellPopTransform != null && doShell && !didOneShell)
            {
                PopBulletShell(bulletShellPopTransform.position);
                didOneShell = true;
            }
            pumpT.localPosition = Animate(pumpOrigin + pumpDir, pumpOrigin, Time.time - (offsetStartTime + pumpTime[weaponLevel] * 0.5f), pumpTime[weaponLevel] * 0.5f); //background and weapons are on different layers
        }else if (Time.time > offsetStartTime + pumpTime[weaponLevel])
        {
            if(cover && thisPumpDelay != 0f)
            {
                SetCoverDraw(true);
            }
            pumpT.localPosition = pumpOrigin;
            // Setting −1 stops Update from calling this method until the next DoPump.
            pumpStart = -1f;
        }
    }


}
