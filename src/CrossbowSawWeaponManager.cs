/*
 * Aims and fires a buzzsaw from a crossbow that follows touch input. A touch begin places the bow
 * just short of the touch point, on the line from the boss head, and plays the loading sound.
 * Dragging turns the bow toward the finger and fires whenever both the initial auto-fire delay and
 * the cooldown have run out, and a touch end moves the bow off screen. Each shot spawns a weapon
 * at the Buzzsaw child and launches it from the finger toward the bow with random spread. It then
 * hides the loaded rope and saw and schedules LoadBow.
 */
using UnityEngine;

public class CrossbowSawWeaponManager : WeaponManager
{
	public GameObject Buzzsaw;
    public float[] accuracyAngle = new float[2];
    public AudioClip loadingSound;
	protected AudioSource sawSound;
	public float loadingTime = 0.375f;
	protected BossScript boss;
	public bool bowInFrontOfBoss = true;

	public GameObject RopeUnloaded;
	public GameObject RopeLoaded;

	protected override void Start ()
	{
		base.Start ();

		boss = PlayScene.instance.GetBoss();

		LoadBow();
        
	}
	
	protected override void Update ()
	{
        base.Update();
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO,
	                                         Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{

		bool isExecutedAction = false;
        if (!boss)
        {
            boss = PlayScene.instance.GetBoss();
        }

		if(iTouchType == TouchType.OnBegan)
        {
			Vector3 aimVector = Vector3.zero;
			if(boss != null)
			{			
				// Direction from the boss head to the touch. With no boss it stays zero, RotateBow
				// ignores it and the bow sits exactly at the touch point.
				aimVector = (iBeganPos - boss.head.transform.position).normalized;   
			}
			RotateBow(aimVector);
			
			// Stepping 0.15 back along that direction puts the bow between the touch and the head.
			Vector3 newLocation = iBeganPos - (aimVector * 0.15f);
			if (bowInFrontOfBoss)
            {
                // The z value decides whether the bow draws in front of the boss or at a fixed
                // -0.48.
                newLocation.z = BOSS_Z_OFFSET;
            }
            else
            {
                newLocation.z = -0.48f;
            }
			theTransform.position = newLocation;
            // Delays the first shot of each drag by coolDownInitialAutoFire.
            initialAutoFireTimer = coolDownInitialAutoFire;	
			sawSound = SoundManager.instance.PlaySound(loadingSound, theTransform.position);
		}
		else if (iTouchType == TouchType.OnMoved)
		{
			Vector3 viewVector = iEndedPos - theTransform.position;
			RotateBow(viewVector);
			
			// Both timers must have run out before a shot; firing restarts coolDownTimer from the
			// per-level auto-fire table.
			if (initialAutoFireTimer <= 0f && coolDownTimer <= 0f)
			{
				isExecutedAction = true;
				coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
			}
		}
		else if(iTouchType == TouchType.OnEnded)
		{
			theTransform.position = GHConst.POS_OFF_SCREEN;
			if(sawSound != null){
				sawSound.Stop();
			}
		}

		if (isExecutedAction)
		{
			WeaponScript weaponScript = CreateWeapon(iTouchedGO, Buzzsaw.transform.position, iEndedPos, launchForce, iTouchType);
			if (weaponScript == null)
				return;
			// The shot travels from the finger back through the bow, flattened onto the xy plane.
			Vector3 launchVector = theTransform.position - iEndedPos;
			launchVector.z = 0.0f;
			launchVector.Normalize();
			LaunchWeapon(weaponScript, launchVector, launchForce, tapToAutoAim);
            if (RopeLoaded != null && RopeUnloaded != null)
            {
                RopeUnloaded.SetActive(true);
                RopeLoaded.SetActive(false);
				Buzzsaw.SetActive(false);
            }
			// Reloads loadingTime before the next shot is allowed, e.g. a cooldown of 1.0 and a
			// loadingTime of 0.375 reload after 0.625 s.
			Invoke("LoadBow", coolDownTimer - loadingTime);
		}
	}

    protected override WeaponScript CreateWeapon(GameObject iTouchedGO,
	                                             Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weaponScript = null;
        GameObject weaponGameObject = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
        if (weaponGameObject != null)
        {
            weaponScript = weaponGameObject.GetComponent<WeaponScript>();
            // The weapon spawns at the position passed in as iBeganPos, which WeaponManagerAction
            // sets to the Buzzsaw position.
            weaponScript.InitWeaponScript(iBeganPos, GetWeaponLevel());
        }

        if (isCustomizable && weaponScript != null)
        {
            weaponScript.InitializeCustomization(currentSkin);
        }
		
		return weaponScript;
	}

    protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector,
	                                     float iLaunchForce, bool iTapToAutoAim) //x and y launch factors
    {
        Vector3 adjustedLaunchVector = iLaunchVector;
		int weaponLevel = GetWeaponLevel();
		if(accuracyAngle[weaponLevel] != 0){
			// accuracyAngle is the full spread, so 10 gives a random turn of -5 to 5 degrees about
			// z.
			float randomAngle = Random.Range(-accuracyAngle[weaponLevel] * 0.5f, accuracyAngle[weaponLevel] * 0.5f);
			adjustedLaunchVector = Quaternion.Euler(0,0,randomAngle) * adjustedLaunchVector;
		}

        iWeaponScript.GetComponent<Rigidbody>().AddForce(
		    adjustedLaunchVector.normalized * iLaunchForce, ForceMode.Acceleration); 
        Quaternion toRotation = Quaternion.LookRotation(adjustedLaunchVector, new Vector3(0, 0, -1));
        // Zeroing x and y keeps only the z and w parts, so only the in-plane turn of the look
        // rotation is used.
        toRotation.x = 0; toRotation.y = 0;
        iWeaponScript.transform.rotation = toRotation;         
    }

	protected virtual void RotateBow(Vector3 aimVector)
	{
		// A zero vector has no direction, so the bow keeps its current rotation.
		if (aimVector != Vector3.zero)
		{
			Quaternion toRotation = Quaternion.LookRotation(aimVector, new Vector3(0, 0, 1));
            toRotation.x = 0; toRotation.y = 0;
            gameObject.transform.rotation = toRotation;
		}
	}
	
	protected virtual void LoadBow()
	{
		// The rope swap, the saw and the sound only happen when both rope objects are assigned.
		if (RopeLoaded != null && RopeUnloaded != null)
		{
			RopeUnloaded.SetActive(false);
			RopeLoaded.SetActive(true);
			Buzzsaw.SetActive(true);
			sawSound = SoundManager.instance.PlaySound(loadingSound, theTransform.position);
		}
	}
}
