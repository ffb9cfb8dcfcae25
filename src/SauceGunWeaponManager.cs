/*
 * Controls a sauce-bottle gun from touch events: a touch places and faces the bottle next to the
 * boss head, dragging aims and auto-fires on a cooldown, and lifting fires once more when manual
 * firing is allowed, then hides the gun off screen. Each shot spends ammo and goes through
 * CreateWeapon, which spawns the projectile, hands it the sauce index, launches it and spawns a
 * spray effect whose speed and emission shrink as the bottle runs low. An empty bottle triggers
 * ReloadGun, and Update then steps a pumping cycle timed to the reload length. The static
 * WeaponNumber picks the sauce for every instance.
 */
using System.Collections;
using UnityEngine;

public class SauceGunWeaponManager : GunWeaponManager {
    public GameObject gunImage;	
	protected int times = 3;
	protected float setDelay = .2f;
	protected float pumpDelayTime;
	protected bool pumped;
	protected bool pumping;
	protected bool start_pump;
	protected int times_cur;
	protected float initialDelay;
	public float waterSpeed = 10;
	private float ratio = 1f;
	/// <summary>
	/// Fraction of a full bottle below which shots weaken; ratio falls linearly from 1 at that fill
	/// level to 0 at empty.
	/// </summary>
	protected float threshold = .3f;	
	public AudioClip Squeeze;
	private float lastHitTimeStamp;
	private bool isEmptyBottle;
	private int counter;
	private bool justReloaded;
	private string[] sauceName = new string[]{"Siracha","Mustard","Wasabi"};
	private bool isSiracha, isMustard, isWasabi;
	/// <summary>
	/// Static, so every sauce gun and the projectiles they create share one index into sauceName
	/// and shotPSOnBulletCreationPrefab.
	/// </summary>
	public static int WeaponNumber = 0;
	public float chanceForHotWater = 0.5f;

    public override void WeaponManagerAction( GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType )
	{
		float myCoolDownClick = coolDownClick[GetWeaponLevel()];
		float myCoolDownAutoFire = coolDownAutoFire[GetWeaponLevel()];
		bool canLaunchWeapon = false;
		justReloaded = false;
		if (!boss)
		{	
			boss = PlayScene.instance.GetBoss();
		}
		if ( iTouchType == TouchType.OnBegan )
		{
			weaponActive = true;		
			int weaponBottleLevel = GetWeaponLevel();			
			////randomize sauce color		
			if(weaponBottleLevel == 1){				
				float a = UnityEngine.Random.value;			
				if(a <= .33f){
					WeaponNumber = 0;
				} else if(a <= .66f){
					WeaponNumber = 1;
				} else{
					WeaponNumber = 2;
				}
			}
			////the bottle sauce color is the same as the weapon color
			GHTool.SwitchImageTo(gunImage, sauceName[WeaponNumber] + "_full");
			Vector3 bossDir = Vector3.zero;
			if( boss != null )
			{
				bossDir = (boss.head.transform.position - iBeganPos).normalized;
			}
			
			// The gun sits 0.3 units from the touch toward the boss head, or at the touch point
			// when there is no boss; z puts it in front of or behind the boss.
			Vector3 adjustedPos = iBeganPos + (bossDir * .3f);
			if (isGunInFrontOfBoss){
				adjustedPos.z = -.54f;
			}else{
				adjustedPos.z = -.48f;
			}
			theTransform.position = adjustedPos;
			
			if( boss != null )
			{
				RotateLauncher( theTransform.localPosition - boss.head.transform.position );
				
				flipScale = 1.0f;
				
				// flipScale mirrors the sprite when the boss head is left of the gun; it also sets
				// the direction the trigger is turned back on release.
				if( boss.head.transform.position.x < theTransform.position.x )
				{
					flipScale = -1.0f;
				}
				
				Vector3 temp = theTransform.localScale;
				theTransform.localScale = new Vector3( flipScale * Mathf.Abs(temp.x), temp.y, temp.z );
			}
				initialAutoFireTimer = coolDownInitialAutoFire;

		}
		else if ( iTouchType == TouchType.OnMoved ) 
		{			
			Vector3 dir = iEndedPos - theTransform.position;
			RotateLauncher( dir );
		
			if(initialAutoFireTimer <=0f && coolDownTimer <= 0f)
			{
				canLaunchWeapon = true;
				coolDownTimer = myCoolDownAutoFire;
			}
		}
		else if ( iTouchType == TouchType.OnEnded )
		{
			if ( allowManualFiring  &&  coolDownTimer <= 0f )
			{
				
				canLaunchWeapon = true;
				coolDownTimer = myCoolDownClick;
			}
		}
		// Checked after the fire decision, so an empty bottle cancels the shot, starts a reload
		// and shows the full bottle image again.
		if (ammoRemain <= 0 )
		{
			ReloadGun();
			canLaunchWeapon = false;
			if(gunImage != null && TriggerRotated)
			{
				GHTool.SwitchImageTo(gunImage, sauceName[WeaponNumber] + "_full");
				TriggerRotated = false;
			}
		}
		if( canLaunchWeapon )
		{
			
			// Ammo is spent before CreateWeapon, so its ratio uses the count left after this shot.
			ammoRemain --;

			
			// The squeeze sound and empty-bottle image play only on the first shot after the image
			// was last reset to full.
			if(gunImage != null  && !TriggerRotated){
				if (Squeeze != null){
					SoundManager.instance.PlaySound(Squeeze, theTransform.position);				
				}	

				GHTool.SwitchImageTo(gunImage, sauceName[WeaponNumber] + "_empty");
				TriggerRotated = true;
			}
			
			WeaponScript createdWeaponScript = CreateWeapon( iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType );
			
			if( createdWeaponScript == null ) return;

			if( bulletShellPrefab != null  &&  bulletShellPopTransform != null )
			{
				PopBulletShell( bulletShellPopTransform.position );
			}
		}
		
		if ( iTouchType == TouchType.OnEnded )
		{
			theTransform.position = GHConst.POS_OFF_SCREEN;

			if( WeaponTrigger != null  &&  TriggerRotated )
			{
				
				
				// On release a rotated trigger is turned back by TriggerRotation in the flip
				// direction.
				WeaponTrigger.transform.Rotate(0f, 0f, flipScale * Mathf.Abs(TriggerRotation));
				TriggerRotated = false;
			}
			weaponActive = false;

			
		}
	}

	protected IEnumerator bottleEmptyDelay(){
		yield return new WaitForSeconds(1.0f);
		GHTool.SwitchImageTo(gunImage, sauceName[WeaponNumber] + "_full");
	}
	protected override void Update ()
	{
		base.Update ();
		// The pump cycle alternates phases of pumpDelayTime: the first frame of one phase sets
		// pumped, the first frame of the next clears it and counts one pump, so times = 3 pumps
		// take six phases.
		if (pumpDelayTime > 0){
			if(!pumping && !pumped){
				
				pumping = true;
				pumped = true;
			}else if(!pumping){
				pumping = true;
				pumped = false;
				times_cur += 1;
			}
			
		}
		if (initialDelay > 0){
			initialDelay-=Time.deltaTime;
		}
		
		
		// Phases only count down once ReloadGun's 0.2 s initialDelay has passed.
		if (initialDelay <= 0 && pumpDelayTime > 0){
			pumpDelayTime-=Time.deltaTime;
		}
		if (start_pump && initialDelay <= 0 && pumpDelayTime <= 0){
			pumping = false;
			if(times_cur < times)
			{
				// Six phases of (reloadTime − 0.2)/6 plus the initial 0.2 s span the whole reload;
				// with reloadTime 1.4 each phase lasts 0.2 s.
				pumpDelayTime = (reloadTime[GetWeaponLevel()] - setDelay)/(times * 2);
				
			}else if(times_cur >= times)
			{
				// After the last pump the cycle resets and stays idle until the next ReloadGun.
				times_cur = 0;
				start_pump = false;
			}
		
		}
		
		
		
	}
		
	protected override void ReloadGun(){
		initialDelay = setDelay;
		start_pump = true;
		// A full bottle launches at full strength again.
		ratio = 1f;
		base.ReloadGun();
	}

	public void updateHitTimeStamp(){
		lastHitTimeStamp = Time.time;
	}

	/// <summary>
	/// Refills the bottle to the level's ammoCount and creates a shot with no cooldown, touch or
	/// ammo checks.
	/// </summary>
	public void PublicCreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType){
		ammoRemain = ammoCount[GetWeaponLevel()];
		CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
	}

	public  bool colorHasChanged(){
		return isMustard;
	}

	public int weaponLevel(){
		return SauceGunWeaponManager.WeaponNumber;
	}
	
    protected override WeaponScript CreateWeapon( GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType )
	{
		WeaponScript createdWeaponScript = null;
		int weaponLevel =  GetWeaponLevel();
		
		GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon( weaponPrefab );
		
		if( weaponGO != null )
		{
			createdWeaponScript = weaponGO.GetComponent<WeaponScript>();
			createdWeaponScript.InitWeaponScript( muzzleTransform.position, GetWeaponLevel() );
			// Copies the static sauce index onto the projectile, so the weapon prefab must carry a
			// SauceGunWeaponScript.
			createdWeaponScript.GetComponent<SauceGunWeaponScript>().WeaponNumber = WeaponNumber;
			
			// Points from the end touch toward the start position, flattened to z = 0; as called
			// from WeaponManagerAction the start is the gun position.
			Vector3 launchVector = iBeganPos - iEndedPos;
			launchVector.z = 0;
			if( accuracyAngle[weaponLevel] == 0f )
			{
				LaunchWeapon( createdWeaponScript, launchVector, iLaunchForce, tapToAutoAim );
			}
			else
			{
				// A spread of accuracyAngle degrees is centred on the aim; 10 gives a random turn
				// of up to 5 degrees either way about z.
				float randomAngle = UnityEngine.Random.Range( -accuracyAngle[weaponLevel] * .5f, accuracyAngle[weaponLevel] * .5f );
				
				launchVector = (Quaternion.Euler( 0, 0, randomAngle ) * launchVector);
				
				LaunchWeapon( createdWeaponScript, launchVector, iLaunchForce, tapToAutoAim );
			}
			
			GameObject shotGO = shotPSOnBulletCreationPrefab[WeaponNumber];
			
			if( shotGO != null )
			{
				Vector3 startPos = muzzleTransform.position;
				startPos.z = -0.7f;
				Quaternion r = Quaternion.LookRotation(launchVector, new Vector3(0,0,1));
				// Zeroing x and y leaves only the z and w parts, so the effect turns only about
				// the z axis.
				r.x =0;
				r.y =0;
				shotGO = PlayScene.instance.InstantiateManagedGO( shotGO, startPos, r  );
				Transform shotTransform = null;
				
				if( shotGO != null )	shotTransform = shotGO.transform;
				
				if( shotTransform != null ) 
				{
					shotTransform.GetComponent<ParticleSystem>().transform.Rotate(90,90,0);
                    // This runs after LaunchWeapon above, so the ratio set here shapes this shot's
                    // spray but the next projectile's launch force. With ammoCount 20 and
                    // threshold 0.3 the cutoff is 6; with 3 left ratio is 0.5, halving startSpeed
                    // and scaling emissionRate by 0.8.
                    ratio = 1f;
					if (ammoRemain < ammoCount[GetWeaponLevel()]*threshold){ 
						 ratio = ammoRemain/(ammoCount[GetWeaponLevel()] *threshold);
					}
				

					shotTransform.GetComponent<ParticleSystem>().startSpeed = waterSpeed * ratio;
					shotTransform.GetComponent<ParticleSystem>().emissionRate = shotTransform.GetComponent<ParticleSystem>().emissionRate * (ratio+.3f);				
						
					if (weaponLevel ==1){
						// Level 1 also sets the child Pool effect's particle size to 0.3, so the
						// shot prefab needs a child named Pool.
						Transform spray = shotTransform.Find("Pool");
						spray.GetComponent<ParticleSystem>().startSize = .3f;
						
					}
					
				}
				
			}
			
			
			
			
		}
		

		return createdWeaponScript;
	}
	
    protected override void LaunchWeapon( WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim )
	{
		// this could be made a lot better by calculating the time it takes for a bullet to reach the target
		// based on the weapon speed and the boss's speed.
		// this basic implementation will not predict on the weapon flight time.
		
		Vector3 launchVector = iLaunchVector;
		
		// ratio holds the value from the latest shot created (1 again after a reload), so a low
		// bottle also launches weaker projectiles.
		iWeaponScript.GetComponent<Rigidbody>().AddForce( launchVector.normalized * iLaunchForce * ratio, ForceMode.Impulse );
		
		Quaternion r = Quaternion.LookRotation(launchVector, new Vector3(0,0,-1));
		// Same z-only turn as the spray effect, here with a reversed up vector.
		r.x =0;
		r.y =0;
		iWeaponScript.transform.rotation = r;
	}
	
}
