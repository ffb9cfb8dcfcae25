/*
 * Runs the nuke from touches. A touch begin, limited by a 1.5 s cooldown, starts the reticle on
 * the boss head; a touch move after more than launchTime of aiming launches; a touch end drops the
 * aim unless a launch is in flight. Launching waits flyTime, spawns the nuke above the head, then
 * blocks relaunch for mushroomTime. canLaunchAgain and NukeAimScript's timer and isAiming gate
 * each step.
 */
using UnityEngine;
using System.Collections;

public class NuclearWeaponManagerScript : FPSWeaponManager 
{	
	public NukeAimScript nukeAimScript;
	public AudioClip launchDetectedSound;
	public AudioClip launchSound;
	public AudioClip laserSound;
	public AudioClip aimingSound;
	public float launchVolume = 0.8f;
	public float nukeStartY = 2.5f;
	
	protected bool launched = false;
    private bool touchBeginInCoolDown = false; 

	private float launchTime = 2.5f;
	private float flyTime = 2.0f;
	private float mushroomTime = 10.0f;
	protected bool canLaunchAgain = true;
	protected float startLaunchTime = -1;
    private float touchCoolDownTime = 1.5f; 
    protected float launchedTime = -100.0f;

    protected override void Start()
    {
        base.Start();
    
    }
	
	protected override void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// Plays the aiming sound at 0.5 s and again at 1.3 s after aiming starts, each only while
	/// still aiming and launching is allowed.
	/// </summary>
	private IEnumerator PlayAimingSoundSoon(Vector3 iPos)
	{
		float aimVolume = 0.4f;
		yield return new WaitForSeconds(0.5f);
		if (canLaunchAgain == true && nukeAimScript.isAiming == true)
		{
			SoundManager.instance.PlaySound(aimingSound, iPos, aimVolume);
        }

		yield return new WaitForSeconds(0.8f);
		if (canLaunchAgain == true && nukeAimScript.isAiming == true)
		{
			SoundManager.instance.PlaySound(aimingSound, iPos, aimVolume);
		}
	}

    private IEnumerator StartTouchBeginCoolDown() 
    {
        touchBeginInCoolDown = true; 
        yield return new WaitForSeconds(touchCoolDownTime);
        touchBeginInCoolDown = false; 

    }
	
	public override void WeaponManagerAction (
        GameObject iTouchedGO, 
        Vector3 iBeganPos, 
        Vector3 iEndedPos,
        TouchType iTouchType)
	{
		// Keeps the manager's x on the camera's x before any touch is handled.
		theTransform.position = new Vector3(maincamera.transform.position.x, 
        theTransform.position.y, theTransform.position.z);
		
		if (iTouchType == TouchType.OnBegan)
		{
			// must wait 
			if (touchBeginInCoolDown == false && canLaunchAgain == true)
			{
                // Started before the head check, so a missing head still starts the cooldown.
                StartCoroutine(StartTouchBeginCoolDown());
				Transform headTransform = PlayScene.instance.GetCurrentBoss().headTransform;
				if (headTransform == null)
				{
                    print("NULL HEAD");
					return;
				}
                
				SoundManager.instance.PlaySound(laserSound, headTransform.position);
				StartCoroutine(PlayAimingSoundSoon(headTransform.position));
				nukeAimScript.StartAiming(headTransform);
			}
		}
		else if (iTouchType == TouchType.OnMoved)
		{
			// The reticle timer only climbs while aiming, so a launch needs more than 2.5 s of
			// aiming followed by a touch move.
			if (canLaunchAgain == true && nukeAimScript.timer > launchTime)
			{
				startLaunchTime = -1;
				Transform headTransform = PlayScene.instance.GetCurrentBoss().headTransform;
				// Sounds play at the touch point if the boss has no head transform.
				Vector3 headPos = iEndedPos;
				if (headTransform != null)
				{
					headPos = headTransform.position;
				}
				
				if (launchSound != null)
				{	
					SoundManager.instance.PlaySound(launchSound, headPos, launchVolume);
				}
				if (launchDetectedSound != null)
				{
					SoundManager.instance.PlaySound(launchDetectedSound, headPos);
				}
				
				launchedTime = Time.time;
				LaunchNuke();
			}
		}
		else if (iTouchType == TouchType.OnEnded)
		{
			// An ended touch during flyTime keeps the reticle up; ExecuteLaunch stops it later.
			if (launched == false)
			{
				nukeAimScript.StopAiming();
			}
		}
		
	}
	
	protected void LaunchNuke()
	{
		StartCoroutine(ExecuteLaunch());
	}
	
	/// <summary>
	/// With defaults, launched stays true for 2 s until the nuke spawns, and aiming stops 0.5 s
	/// after that. canLaunchAgain returns 10 s after the spawn, 12 s after launch.
	/// </summary>
	protected IEnumerator ExecuteLaunch()
	{
		
		launched = true;
		canLaunchAgain = false;
		yield return new WaitForSeconds(flyTime);
		CreateNuke();
		launched = false;
		
		StartCoroutine(nukeAimScript.StopAimingSoon(0.5f));
		yield return new WaitForSeconds(mushroomTime);
		print ("CAN LAUNCH AGAIN");
		canLaunchAgain = true;
	}
	
	/// <summary>
	/// Spawns the nuke at the head's x (0 without a head), at nukeStartY and z 0, facing down.
	/// Zeroing x and y keeps only the z and w parts of the rotation.
	/// </summary>
	protected WeaponScript CreateNuke()
	{
		WeaponScript w = null;
		int weaponLevel = GetWeaponLevel();
		Transform headTransform = PlayScene.instance.GetBossHeadTransform();
		float posX = 0;
		if (headTransform != null)
		{
			posX = headTransform.position.x;
		}
		GameObject weapon = WeaponManagerHandler.InstantiateWeapon(weaponPrefab, 
			new Vector3(posX, nukeStartY, 0));
		if (weapon != null)
		{
			w = weapon.GetComponent<WeaponScript>();
			w.InitWeaponScript(new Vector3(posX, nukeStartY, 0), GetWeaponLevel());
			Vector3 dir = new Vector3(0, -1, 0);
			Quaternion rotDir = Quaternion.LookRotation(dir, new Vector3(0, 0, -1));
			rotDir.x = 0;
			rotDir.y = 0;
			w.transform.rotation = rotDir;
            if (isCustomizable == true && w != null)
            {
                w.InitializeCustomization(currentSkin);
            }
		}
		
		return w;
		
	}
}
