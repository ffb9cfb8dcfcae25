using UnityEngine;

/// <summary>
/// A bow that jumps to the touch, aimed from the boss's head through the finger. Pulling the finger
/// back aims it, holding fires arrows after coolDownInitialAutoFire and a release fires one; each
/// arrow flies from the finger through the bow. The bow reloads loadingTime before the cooldown
/// ends, and now and then a loaded arrow is a slow one, shown in slow motion.
/// </summary>
public class BowAndArrowWeaponManager : WeaponManager
{
	public GameObject loadedArrow;
	public Transform arrowTransform;
	public AudioClip loadingSound;
	public float loadingTime = 0.375f;
	public bool bowInFrontOfBoss = true;
	public float slowArrowChance = 0.1f;
	
	protected BossScript boss = null;
	protected bool slowNextArrow = false;
	
	protected override void Start()
	{
		base.Start();
		boss = PlayScene.instance.GetBoss();
		LoadBow();
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		bool fireArrow = false;
		if(!boss)
		{
			boss = PlayScene.instance.GetBoss();
		}
		
		if(iTouchType == TouchType.OnBegan)
		{
			Vector3 aimVector = Vector3.zero;
			if(boss != null)
			{
				aimVector = Vector3.Scale(iBeganPos - boss.head.transform.position, new Vector3(1, 1, 0)).normalized;
			}
			RotateBow(aimVector);
			
			Vector3 newLocation = iBeganPos - aimVector * 0.3f;
			newLocation.z = bowInFrontOfBoss ? BOSS_Z_OFFSET : -0.48f;
			theTransform.position = newLocation;
			
			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if(iTouchType == TouchType.OnMoved)
		{
			RotateBow(Vector3.Scale(iEndedPos - theTransform.position, new Vector3(1, 1, 0)));
			
			if(initialAutoFireTimer <= 0 && coolDownTimer <= 0)
			{
				fireArrow = true;
				coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
			}
		}
		else if(iTouchType == TouchType.OnEnded)
		{
			if(coolDownTimer <= 0)
			{
				fireArrow = true;
				coolDownTimer = coolDownClick[GetWeaponLevel()];
			}
		}
		
		if(fireArrow)
		{
			Vector3 arrowPosition = (arrowTransform != null) ? arrowTransform.position : theTransform.position;
			// The arrow starts on the bow and is launched along finger -> bow.
			Vector3 fingerPosition = iEndedPos;
			fingerPosition.z = arrowPosition.z;
			WeaponScript weaponScript = CreateWeapon(iTouchedGO, fingerPosition, arrowPosition, launchForce, iTouchType);
			if(weaponScript != null)
			{
				if(loadedArrow != null)
				{
					loadedArrow.SetActive(false);
				}
				CancelInvoke("LoadBow");
				Invoke("LoadBow", Mathf.Max(0f, coolDownTimer - loadingTime));
			}
		}
		
		if(iTouchType == TouchType.OnEnded)
		{
			theTransform.position = GHConst.POS_OFF_SCREEN;
		}
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		base.LaunchWeapon(iWeaponScript, iLaunchVector, iLaunchForce, iTapToAutoAim);
		
		if(slowNextArrow)
		{
			slowNextArrow = false;
			PlayScene.instance.AlterTime(0.25f, 1f);
		}
	}
	
	protected virtual void RotateBow(Vector3 aimVector)
	{
		if(aimVector != Vector3.zero)
		{
			Quaternion toRotation = Quaternion.LookRotation(aimVector, new Vector3(0, 0, 1));
			toRotation.x = 0;
			toRotation.y = 0;
			theTransform.rotation = toRotation;
		}
	}
	
	protected virtual void LoadBow()
	{
		if(loadedArrow != null)
		{
			loadedArrow.SetActive(true);
		}
		SoundManager.instance.PlaySound(loadingSound, theTransform.position);
		slowNextArrow = Random.value < slowArrowChance;
	}
}
