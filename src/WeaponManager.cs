using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every weapon manager. The selected manager turns the touches that WeaponManagerHandler
/// passes it into weapons: a hold fires after coolDownInitialAutoFire, every coolDownAutoFire, and
/// a release fires when coolDownClick has run out. Each weapon is created at the touch and thrown
/// along the swipe, up to maximumCount of them. After deselection the manager is destroyed once
/// DEFAULT_WEAPON_MANAGER_DESTROY_TIME has passed and none of its weapons is left.
/// </summary>
public class WeaponManager : MonoBehaviour
{
	protected const float MIN_SWIPE_SPEED = 0.2f;
	protected const float BOSS_Z_OFFSET = -0.54f;
	protected const float DEFAULT_WEAPON_MANAGER_DESTROY_TIME = 5f;
	
	public GameObject weaponPrefab;
	public float launchForce = 500f;
	public bool tapToAutoAim = false;
	public bool registerWeapon = true;
	public bool disablePlaySceneDragging = false;
	
	// All per-level arrays are indexed by GetWeaponLevel(): 0 until the weapon is maxed, then 1.
	// A negative maximumCount means no cap.
	public int[] maximumCount = new int[]{-1, -1};
	public bool maxCountPreventsCreation = true;
	public float[] coolDownClick = new float[]{0.2f, 0.1f};
	public float[] coolDownAutoFire = new float[]{0.2f, 0.1f};
	public float coolDownInitialAutoFire = 0.3f;
	
	/// <summary>
	/// The touch this manager is serving, or NO_TOUCH_INDEX/HACK_TOUCH_INDEX when it serves none.
	/// </summary>
	public int currentTouchIndex = WeaponManagerHandler.NO_TOUCH_INDEX;
	
	protected WeaponID weaponID = WeaponID.None;
	protected Transform theTransform = null;
	protected int currentWeaponCount = 0;
	protected float coolDownTimer = 0;
	protected float initialAutoFireTimer = 0;
	protected bool isCustomizable = false;
	protected SkinID currentSkin = SkinID.None;
	
	protected virtual void Awake()
	{
		theTransform = transform;
	}
	
	protected virtual void Start()
	{
	}
	
	protected virtual void Update()
	{
		if(coolDownTimer > 0)
		{
			coolDownTimer -= Time.deltaTime;
		}
		if(initialAutoFireTimer > 0)
		{
			initialAutoFireTimer -= Time.deltaTime;
		}
	}
	
	public virtual void InitWeaponManager(WeaponID iWeaponID)
	{
		weaponID = iWeaponID;
		
		// A new manager starts hidden. Only the FPS managers turn the FPS camera back on.
		theTransform.position = GHConst.POS_OFF_SCREEN;
		PlayScene.instance.FPSCamera.enabled = false;
		
		WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(iWeaponID);
		if(weaponInfo != null)
		{
			isCustomizable = weaponInfo.isCustomizable;
			currentSkin = weaponInfo.skinID;
			// Removed in OnDestroy, so a skin change never reaches a destroyed manager.
			weaponInfo.updatedWeaponSkinDelegate += SkinChangeHandler;
		}
	}
	
	public virtual void ReselectWeaponManager()
	{
		// A manager picked again before its destroy timer ran out is kept.
		StopCoroutine("DestroyManagerSoon");
	}
	
	public virtual void DeselectWeaponManager()
	{
		StopCoroutine("DestroyManagerSoon");
		StartCoroutine("DestroyManagerSoon");
	}
	
	public virtual void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		int weaponLevel = GetWeaponLevel();
		
		if(iTouchType == TouchType.OnBegan)
		{
			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if(iTouchType == TouchType.OnMoved)
		{
			// Holding fires only after the initial delay, then once per auto-fire cooldown.
			if(initialAutoFireTimer <= 0 && coolDownTimer <= 0)
			{
				coolDownTimer = coolDownAutoFire[weaponLevel];
				CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, launchForce, iTouchType);
			}
		}
		else if(iTouchType == TouchType.OnEnded)
		{
			if(coolDownTimer <= 0)
			{
				coolDownTimer = coolDownClick[weaponLevel];
				CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, launchForce, iTouchType);
			}
		}
	}
	
	protected virtual WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weaponScript = null;
		int weaponLevel = GetWeaponLevel();
		
		bool canCreate = false;
		if(currentWeaponCount < maximumCount[weaponLevel] || maximumCount[weaponLevel] < 0 || !maxCountPreventsCreation)
		{
			canCreate = true;
		}
		
		// At a cap that does not block creation, the oldest weapon of this id makes room.
		if(canCreate && maximumCount[weaponLevel] > 0 && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null)
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		
		if(canCreate)
		{
			GameObject weaponGO = null;
			if(registerWeapon)
			{
				weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			}
			else
			{
				weaponGO = Instantiate(weaponPrefab) as GameObject;
			}
			
			if(weaponGO != null)
			{
				weaponScript = weaponGO.GetComponent<WeaponScript>();
				weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;
				
				weaponScript.InitWeaponScript(iEndedPos, weaponLevel);
				LaunchWeapon(weaponScript, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim);
			}
		}
		
		if(isCustomizable && weaponScript != null)
		{
			weaponScript.InitializeCustomization(currentSkin);
		}
		
		return weaponScript;
	}
	
	protected virtual void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		Rigidbody weaponBody = iWeaponScript.GetComponent<Rigidbody>();
		if(weaponBody == null)
		{
			return;
		}
		
		Vector3 launchVector = iLaunchVector;
		launchVector.z = 0;
		
		// A tap has no swipe to follow: the weapon is dropped where it is, or thrown at the boss's
		// head when the weapon aims by itself.
		if(launchVector.sqrMagnitude < 0.001f)
		{
			BossScript boss = PlayScene.instance.GetBoss();
			if(!iTapToAutoAim || boss == null)
			{
				return;
			}
			launchVector = boss.head.transform.position - iWeaponScript.transform.position;
			launchVector.z = 0;
		}
		
		// Each extra finger on the screen weakens the throw.
		float force = iLaunchForce * PlayScene.instance.GetWeaponMultitouchNerfAmount();
		weaponBody.AddForce(launchVector.normalized * force, ForceMode.Acceleration);
		
		Quaternion lookRot = Quaternion.LookRotation(launchVector, Vector3.back);
		lookRot.x = 0;
		lookRot.y = 0;
		iWeaponScript.transform.rotation = lookRot;
	}
	
	protected virtual void DestroyWeaponHandler(WeaponScript iWeaponScript)
	{
		if(currentWeaponCount > 0)
		{
			currentWeaponCount--;
		}
	}
	
	/// <summary>
	/// 0 until the weapon is maxed, then 1.
	/// </summary>
	protected int GetWeaponLevel()
	{
		WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(weaponID);
		if(weaponInfo != null && weaponInfo.weaponLevel == WeaponLevel.Maxed)
		{
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Called right after this manager took a new touch. When the screen is full of touches at once,
	/// as something laid on it gives, the manager lets the touch go: holding it cannot keep a weapon
	/// firing, and the next touch may claim the manager.
	/// </summary>
	public void CheckBottleHack()
	{
		if(Input.touchCount >= PlaySceneController.maxFingers)
		{
			currentTouchIndex = WeaponManagerHandler.HACK_TOUCH_INDEX;
		}
	}
	
	protected virtual IEnumerator DestroyManagerSoon()
	{
		yield return new WaitForSeconds(DEFAULT_WEAPON_MANAGER_DESTROY_TIME);
		CheckAndDestroyWeaponManager();
	}
	
	/// <summary>
	/// Destroys this manager unless it is the selected weapon again or one of its weapons is still out.
	/// </summary>
	protected void CheckAndDestroyWeaponManager()
	{
		if(PlayScene.instance.GetCurrentWeaponID() != weaponID && currentWeaponCount <= 0)
		{
			Destroy(gameObject);
		}
	}
	
	protected void SkinChangeHandler(WeaponID iWeaponID, SkinID iSkinID)
	{
		currentSkin = iSkinID;
	}
	
	protected virtual void OnDestroy()
	{
		WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(weaponID);
		if(weaponInfo != null)
		{
			weaponInfo.updatedWeaponSkinDelegate -= SkinChangeHandler;
		}
	}
}
