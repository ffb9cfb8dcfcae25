/*
 * Acts as the play scene's hub, kept in a static singleton set in Awake. Awake finds the weapon,
 * boss and stage handlers on the same GameObject, and most public methods forward straight to
 * them. Per-finger touch events arrive as TouchBegan, then TouchMoved, then TouchEnded. TouchBegan
 * records the object picked under the finger, and the later two reuse it while routing the touch
 * to draggables, stage objects, the weapon handler and dropped items. Reward drops are spawned one
 * at a time by a coroutine and tracked in a static ring buffer of 50. Slow motion and throttled
 * effect instantiation also live here.
 */
using UnityEngine;
using System.Collections;

public class PlayScene: MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it stays null until this component has awoken; if several PlayScene
	/// components wake, the last one wins.
	/// </summary>
	private static PlayScene sharedInstance;		// Singleton instance of PlayScene.
	public static PlayScene instance
	{
		get
		{
			return sharedInstance;
		}
	}

	public GameObject whitePlanePrefab;
	/// <summary>
	/// Created from whitePlanePrefab in Awake; whiteLightController is read from it there.
	/// </summary>
	protected GameObject whitePlane;							// Black white plane for various rendering effects
	public WhiteLightScript whiteLightController {get; set;}	// White-Light script attached to whitePlane.

	// === Handlers === //
	// === Boss ==== //
	private BossHandler bossHandler;
	
	// === Weapon === //
	private WeaponManagerHandler weaponManagerHandler;

	// === Stage === //
	private StageHandler stageHandler;

	// === Control === //
	private GameObject[] allTouchedGO;
	/// <summary>
	/// Indexed by touch index like allTouchedGO; holds the draggable each finger is dragging, set
	/// in TouchBegan and cleared in TouchEnded.
	/// </summary>
	private DraggableObject[] allDraggableObjects;
	private bool isDraggingStageObject = false;

	// === Scene Controls === //
	public Camera mainCamera;
	public Camera FPSCamera;

	// === Prefabs === //
	public GameObject gameCoinPrefab;
	public GameObject gameDiamondPrefab;
	public GameObject gameHeartPrefab;
	public GameObject gameXpPrefab;
	public GameObject gameDropItemPrefab;

	// === Scripts === //
	public CameraScript mainCameraScript;

	// === Juice === //
	private int currentPSCount = 0;
	/// <summary>
	/// Each InstantiateManagedGO call holds one of these slots for minPSDelta seconds, so at most
	/// 10 managed objects are created per 0.1 s window.
	/// </summary>
	private readonly int MAX_PS = 10;
	private readonly float minPSDelta = 0.1f;
	/// <summary>
	/// True from AlterTime until RevertTime finishes.
	/// </summary>
	public bool isInSlowMotion = false;

	public bool setInitExpression = true;

	#region SLOW MOTION
	/// <summary>
	/// Sets Time.timeScale to multiplier for duration real seconds, then restores normal speed.
	/// </summary>
	public void AlterTime(float multiplier, float duration)
	{
		// A pending revert from an earlier call is stopped, so it cannot restore full speed in the
		// middle of this one; the new call restarts the timer.
		if(isInSlowMotion)
		{
			StopCoroutine("RevertTime");
		}

		isInSlowMotion = true;
		Time.timeScale = multiplier;
		// Scales the physics step from the 0.02 s base by the same factor, so physics keeps pace
		// with the slowed clock.
		Time.fixedDeltaTime = 0.02f * Time.timeScale;

		// WaitForSeconds counts scaled time, so duration is multiplied by timeScale to last
		// duration real seconds; e.g. multiplier 0.25 and duration 2 wait 0.5 scaled seconds,
		// which is 2 real seconds.
		float timeInterval = duration * Time.timeScale;
		// Started by name so that StopCoroutine("RevertTime") above can find and stop it.
		StartCoroutine("RevertTime", timeInterval);
	}

	public void AlterTime(float multiplier, float duration, AudioClip soundStart, AudioClip soundEnd)
	{
		AlterTime(multiplier, duration);
	}

	private IEnumerator RevertTime(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		isInSlowMotion = false;
	}
	#endregion

    #region Camera
    public void ZoomCameraToTransform(float iSize, float iDur, Transform iTransform)
    {
        // Looks up CameraScript on mainCamera each call and lets it zoom to iSize over iDur, aimed
        // at iTransform.
        CameraScript csc = mainCamera.GetComponent<CameraScript>();
        csc.ZoomToTransform(iSize, iDur, iTransform);
    }
    #endregion

	#region Unity Functions
	protected void Awake()
	{
		sharedInstance = this;

		// === Component === //
		this.weaponManagerHandler = this.gameObject.GetComponent<WeaponManagerHandler>();
		this.bossHandler = this.gameObject.GetComponent<BossHandler>();
		this.stageHandler = this.gameObject.GetComponent<StageHandler>();
		// Only logs; Awake carries on, and any later forwarding call to a missing handler will hit
		// a null reference.
		if(this.weaponManagerHandler == null || this.stageHandler == null || this.bossHandler == null)
		{
			Debug.LogError("WeaponManagerHandler/BossHandler/StageHandler Component is freaking MISSING!");
		}

		// === Control === //
		this.allTouchedGO = new GameObject[PlaySceneController.maxFingers + 1];
		this.allDraggableObjects = new DraggableObject[PlaySceneController.maxFingers + 1];

		// === Juice === //
		this.whitePlane = Instantiate (whitePlanePrefab) as GameObject;
		this.whiteLightController = whitePlane.GetComponent<WhiteLightScript>();

		// A CameraScript assigned in the inspector is kept; otherwise it is fetched from
		// mainCamera.
		if(this.mainCamera != null && mainCameraScript == null)
		{
			this.mainCameraScript = this.mainCamera.GetComponent<CameraScript>();
		}
		
		// Falls back to a scene object named "FPS Camera" when no camera was assigned.
		if (FPSCamera == null) {
			GameObject fpsCameraGO = GameObject.Find("FPS Camera");
			if(fpsCameraGO == null){
				Debug.LogError("No FPS Camera!");
			}
			else{
				FPSCamera = fpsCameraGO.GetComponent<Camera>();
			}
		}
		
        
        // On iPad both cameras get an orthographic size of 4/3.
        if (GameModel.IsIPad()) {
            this.mainCamera.orthographicSize = 4.0f / 3.0f;
            this.FPSCamera.orthographicSize = 4.0f / 3.0f;
        }

       
	}

	// Use this for initialization
	protected void Start()
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);

		// Subscribes to static delegates, so these handlers run for events raised from any boss or
		// player info.
		BossScript.bossDeathDelegate += BossDeathHandler;
        PlayerInfo.updateXPDelegate += UpdateXPHandler;

	}
	#endregion


	// Call this to reset all stuff when the player enter PlayScene
	public void ResetPlayScene()
	{
		// Resets weapons, then the stage, then bosses without recovering their HP.
		this.weaponManagerHandler.ResetWeapons();
		this.stageHandler.ResetStage();
		this.bossHandler.ResetBosses(false);
	}

	public float GetWeaponMultitouchNerfAmount()
	{
		return this.weaponManagerHandler.GetWeaponMultitouchNerfAmount();
	}

	public bool IsStageLoading()
	{
		return false;
	}

	public float GetStageLoadingPercentage()
	{
		return 0;
	}

	public void LoadDefaultStage()
	{
		stageHandler.LoadDefaultStage();

	}
	
	public void UnloadPlayScene()
	{
		this.weaponManagerHandler.ResetWeapons();
		// Leaves the boss in place but kinematic, then removes the current stage.
		this.bossHandler.MakeBossKinematic();
		this.stageHandler.RemoveCurrentStage();
	}



	// ==================================================
	// OPERATION
	public void ResetBoss(bool iIsRecoverHP)
	{
		bossHandler.ResetBosses(iIsRecoverHP);
	}

	public void ResetBossFromBeingTooFar()
	{
		bossHandler.ResetBosses(false);
	}

	public void DropCoinsOnGround(float iCoins)
	{
		DropCoinsOnGround(iCoins, Vector3.zero);
	}

	/// <summary>
	/// Vector3.zero for iPosition means "no position given", and DropRewardOnGroundEnum then drops
	/// at the boss head or at the default spot.
	/// </summary>
	public void DropCoinsOnGround(float iCoins, Vector3 iPosition)
	{
		// The amount is truncated: 2.9 drops 2 coins, and anything under 1 drops nothing.
		int coins = (int)iCoins;
		
		if(coins >= 1)
		{
			StartCoroutine(DropRewardOnGroundEnum(gameCoinPrefab, coins, iPosition));
		}
	}

	public void DropDiamondsOnGround(float iDiamonds)
	{
		int diamonds = (int)iDiamonds;
		if(diamonds >= 1)
		{
			StartCoroutine(DropRewardOnGroundEnum(gameDiamondPrefab, diamonds, Vector3.zero));
		}
	}

	public void DropHeartsOnGround(int iHearts)
	{
		int hearts = iHearts;
		if(hearts >= 1)
		{
			StartCoroutine(DropRewardOnGroundEnum(gameHeartPrefab, hearts, Vector3.zero));
		}
	}

	public void DropXPOnGround(int iXP)
	{
		int xps = iXP;
		if(xps >= 1)
		{
			StartCoroutine(DropRewardOnGroundEnum(gameXpPrefab, xps, Vector3.zero));
		}
	}

	/// <summary>
	/// Unlike the other drops there is no minimum check here; a count of 0 or less spawns nothing,
	/// because the coroutine's loop never runs.
	/// </summary>
	public void DropRandomWeaponPart(int iCount)
	{
		StartCoroutine(DropRewardOnGroundEnum(gameDropItemPrefab, iCount, Vector3.zero));
	}

	/// <summary>
	/// Shared by all instances as a ring buffer of the most recent drop items; currentDropItemIndex
	/// is the next slot to overwrite.
	/// </summary>
	static int MAX_DROP_ITEMS = 50;
	static int currentDropItemIndex = 0;
	static StageDropItemScript[] allDropItems = new StageDropItemScript[MAX_DROP_ITEMS];

	/// <summary>
	/// Spawns one reward every 0.1 s until iAmount is covered. The value per item is read from the
	/// first spawned item's StageDropItemScript.amount. E.g. iAmount 25 with an item amount of 10
	/// gives 25 → 15 → 5 → -5, so three items.
	/// </summary>
	private IEnumerator DropRewardOnGroundEnum(GameObject iPrefab, int iAmount, Vector3 iPosition)
	{
		float amountStillNeed = iAmount;
		float amountPerItem = 1.0f;
		bool amountSet = false;
		// The boss head is captured once; its position is read again for each item, so later items
		// follow the head if it moves.
		BossScript currentBoss = GetCurrentBoss();
		Transform bossTransform = null;
		if(currentBoss != null)
		{
			bossTransform = currentBoss.head.transform;
		}

		while(amountStillNeed > 0)
		{
			if(iPrefab == gameCoinPrefab)
			{
				SoundManager.instance.PlaySound(SoundEnum.soundImpact14);
			}
			else if(iPrefab == gameDiamondPrefab)
			{
				SoundManager.instance.PlaySound(SoundEnum.soundImpact21);
			}

			Vector3 newPos = new Vector3(0,0,-0.54f);
			if(bossTransform != null)
			{
				newPos = bossTransform.position;
			}

			// An explicit non-zero iPosition overrides the boss head. The origin can never be
			// requested exactly, because zero is the "not given" value.
			if(iPosition != Vector3.zero)
			{
				newPos = iPosition;
			}

			// Every item starts 0.2 above the chosen point and on the fixed z plane -0.54,
			// whatever z the source had.
			newPos.y += 0.2f;
			newPos.z = -0.54f;
			GameObject oneReward = Instantiate(iPrefab, newPos, Quaternion.identity) as GameObject;
			StageDropItemScript stageDropItemScript = oneReward.GetComponent<StageDropItemScript>();
			if(!amountSet)
			{
				amountSet = true;
				amountPerItem = stageDropItemScript.amount;
			}

			AddDropItemToArray(stageDropItemScript);

			// Pushes the item with a force between 200 and 400, centred on its own spawn point,
			// with radius 2 and upward modifier 2.
			oneReward.GetComponent<Rigidbody>().AddExplosionForce(400 * (0.5f * Random.value + 0.5f), newPos, 2.0f, 2.0f);			
			amountStillNeed -= amountPerItem;

			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Stores the item in the next ring slot. If that slot still holds an item, the old one is
	/// collected at once first; e.g. the 51st drop lands in slot 0 and forces the 1st drop to be
	/// collected. Unity's null check treats destroyed items as empty, so those are just
	/// overwritten.
	/// </summary>
	public void AddDropItemToArray(StageDropItemScript iStageDropItemScript)
	{
		if(allDropItems[currentDropItemIndex] != null)
		{
			allDropItems[currentDropItemIndex].CollectNow();
		}
		allDropItems[currentDropItemIndex] = iStageDropItemScript;

		currentDropItemIndex++;
		// Wraps back to 0 after slot 49.
		currentDropItemIndex %= allDropItems.Length;
	}


	// ==================================================
	// Boss
	public float GetBossMaxHP()
	{
		return bossHandler.GetDefaultMaxHP();
	}

	public BossScript GetCurrentBoss()
	{
		return bossHandler.GetCurrentBoss();
	}

	public BossScript GetBoss()
	{
		return bossHandler.GetBoss();
	}

	public BossScript SpawnBoss(Vector3 iSpawnPos)
	{
		return bossHandler.SpawnBoss(iSpawnPos);
	}

	public BossScript SpawnBoss(Vector3 iSpawnPos, bool iSetAsCurrentBoss, float iHP)
	{
		return bossHandler.SpawnBoss(iSpawnPos, iSetAsCurrentBoss, iHP);
	}

	public BossScript SwitchBoss(Vector3 iSpawnPos)
	{
		return bossHandler.SwitchBoss(iSpawnPos);
	}

	/// <summary>
	/// Spawns the next boss at the current stage's defaultSpawnPos, or at the origin when no stage
	/// is loaded.
	/// </summary>
	public BossScript SwitchBoss()
	{
		Vector3 spawnPos = new Vector3(0,0,0);

		StageScript currentStage = GetCurrentStage();
		if(currentStage != null)
		{
			spawnPos = GetCurrentStage().defaultSpawnPos;

		}

		return bossHandler.SwitchBoss(spawnPos);
	}

	public void RemoveBoss(BossScript iBossScript)
	{
		bossHandler.RemoveBoss(iBossScript);
	}

	public void RemoveBoss(BossScript iBossScript, bool destroyBoss)
	{
		bossHandler.RemoveBoss(iBossScript, destroyBoss);
	}

	public void ReviveBoss()
	{
		bossHandler.ReviveBoss();
	}

	/// <summary>
	/// These body-part getters return null when there is no current boss, so callers must check
	/// before use.
	/// </summary>
	public Transform GetBossHeadTransform()
	{
		if(GetCurrentBoss() == null)
		{
			return null;
		}

		return GetCurrentBoss().headTransform;
	}

	public Transform GetBossBodyTransform()
	{
		if(GetCurrentBoss() == null)
		{
			return null;
		}

		return GetCurrentBoss().bodyTransform;
	}

	public Transform GetBossLeftHandTransform()
	{
		if(GetCurrentBoss() == null)
		{
			return null;
		}

		return GetCurrentBoss().leftHandTransform;
	}
	
	public Transform GetBossRightHandTransform()
	{
		if(GetCurrentBoss() == null)
		{
			return null;
		}
		
		return GetCurrentBoss().rightHandTransform;
	}

	public Transform GetBossLeftFootTransform()
	{
		if(GetCurrentBoss() == null)
		{
			return null;
		}
		
		return GetCurrentBoss().leftFootTransform;
	}
	
	public Transform GetBossRightFootTransform()
	{
		if(GetCurrentBoss() == null)
		{
			return null;
		}
		
		return GetCurrentBoss().rightFootTransform;
	}
	
	// ==================================================
	// Shortcut
	public void SetBossStateToDead()
	{
		bossHandler.SetBossToDead();
	}
	
	
	// ==================================================
	// Weapon
	public WeaponID GetCurrentWeaponID()
	{
		return weaponManagerHandler.GetCurrentWeaponID();
	}

	public void ResetWeapons()
	{
		weaponManagerHandler.ResetWeapons();
	}

	public void DeselectWeapon(WeaponID iWeaponID)
	{
		weaponManagerHandler.DeselectWeapon(iWeaponID);
	}
	
	public void SelectWeapon(WeaponID iWeaponID)
	{
		weaponManagerHandler.SelectWeapon(iWeaponID);
	}

	public void CreateWeapon(WeaponID iWeaponID)
	{

	}
	
	public void RemovePermanentWeapon(WeaponID iWeaponID)
	{
		weaponManagerHandler.RemovePermanentWeapon(iWeaponID);
	}

	public void SwapPreviousWeapon()
	{
		weaponManagerHandler.SwapPreviousWeapon();
	}
	
	// ==================================================
	// Stage
	public StageID GetCurrentStageID()
	{
		return stageHandler.GetCurrentStageID();
	}

	public StageScript GetCurrentStage()
	{
		return stageHandler.GetCurrentStage();
	}
	
	public void SelectStage(StageID iStageID)
	{
		// Saves the choice as the player's last selected stage before switching stages, then
		// resets bosses without recovering HP.
		GameModel gameModel = GameModel.instance;
		gameModel.playerModel.playerInfo.lastSelectedStage = iStageID;
		stageHandler.SelectStage(iStageID);

		bossHandler.ResetBosses(false);
	}

	private IEnumerator WaitLoadFirstTimeStageBoss(StageID iStageID)
	{
		yield return null;
	}

	public float getStageFloorY()
	{
		// Assumes a stage is loaded; GetCurrentStage returning null would throw here and in
		// getStageRoofY.
		return GetCurrentStage().floorY;
	}
	
	public float getStageRoofY()
	{
		return GetCurrentStage().roofY;
	}

	public bool IsBackWall(Vector3 iPos)
	{
		return stageHandler.IsBackWall(iPos);
	}
	
	
	// ==================================================
	// Control
	public void TouchBegan(int iTouchIndex, Vector3 iCurrentPos)
	{
		// GameObject based
		GameObject goTouched = PickGameObject(new Vector2(iCurrentPos.x, iCurrentPos.y));
		// Stored before the HUD check, because IsTouchOnHUD reads this slot. TouchMoved and
		// TouchEnded later reuse it as the object the touch began on.
		allTouchedGO[iTouchIndex] = goTouched;
		Vector3 iCurrentPosNormal = this.mainCamera.ScreenToWorldPoint(iCurrentPos);

		// A touch that starts on the HUD is ignored by all play-scene logic below.
		if(!IsTouchOnHUD(iTouchIndex))
		{

			if(IsObjectDraggable(goTouched))
			{
				DraggableObject draggableObject = goTouched.GetComponent<DraggableObject>();
				// A draggable that is already being dragged is not taken over by a second finger.
				// Any earlier dragger of this finger is destroyed before the new drag starts.
				if(draggableObject.isBeingDragged == false)
				{
					// get rid of old dragger
					if(allDraggableObjects[iTouchIndex] != null)
					{
						allDraggableObjects[iTouchIndex].destroyDragger();
					}


					draggableObject.touchBegan(iCurrentPos);
					allDraggableObjects[iTouchIndex] = draggableObject;
				}
			}
			// Boss & Stage
			if(goTouched != null)
			{			
				StageObjectScript chosenStageObject = goTouched.GetComponent<StageObjectScript>();
				if(chosenStageObject != null)
				{
					// On begin, the stage object gets the same world point as both start and
					// current position.
					chosenStageObject.TouchAction(goTouched, iCurrentPosNormal, iCurrentPosNormal, TouchType.OnBegan);
				}

			}
			
			// Weapon
			weaponManagerHandler.WeaponAction(
				iTouchIndex, 
				goTouched, 
				iCurrentPosNormal,
				iCurrentPosNormal,
				TouchType.OnBegan);


			// Drop items
			for(int i=0;i<allDropItems.Length;i++)
			{
				// Every live drop item is told about the touch point, whatever object was hit, so
				// items can react to taps near them.
				if(allDropItems[i] != null)
				{
					allDropItems[i].TouchBegan(iCurrentPosNormal);
				}
			}
		}
		
	}

	public void TouchMoved(int iTouchIndex, Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		// Both points go through ScreenToWorldPoint using the z carried in the screen-space
		// vectors.
		Vector3 iBeganPosNormal = this.mainCamera.ScreenToWorldPoint(iBeganPos);
		Vector3 iCurrentPosNormal = this.mainCamera.ScreenToWorldPoint(iCurrentPos);

		// Handle draggables
		if(allDraggableObjects[iTouchIndex] != null)
		{
			// Runs before the HUD check, so an active drag follows the finger even when the touch
			// counts as on the HUD; it gets the raw screen position, not the world one.
			allDraggableObjects[iTouchIndex].touchMoved(iCurrentPos);
		}

		// Handle touch
		if(!IsTouchOnHUD(iTouchIndex))
		{
			// Weapon
			weaponManagerHandler.WeaponAction(
				iTouchIndex, 
				allTouchedGO[iTouchIndex],
				iBeganPosNormal,
				iCurrentPosNormal,
				TouchType.OnMoved);
		}


	}
	
	public void TouchEnded(int iTouchIndex, Vector3 iBeganPos, Vector3 iEndedPos)
	{

		// GameObject based
		GameObject goTouched = PickGameObject(new Vector2(iEndedPos.x, iEndedPos.y));
		Vector3 iBeganPosNormal = this.mainCamera.ScreenToWorldPoint(iBeganPos);
		Vector3 iEndedPosNormal = this.mainCamera.ScreenToWorldPoint(iEndedPos);
		
		if(!IsTouchOnHUD(iTouchIndex))
		{
			// Handle draggables
			DraggableObject draggableObject = allDraggableObjects[iTouchIndex];
			if(draggableObject != null)
			{
				// end dragging
				allDraggableObjects[iTouchIndex].touchEnded(iEndedPos);
				// Clears this finger's drag slot so the next TouchBegan with this index starts
				// fresh.
				allDraggableObjects[iTouchIndex] = null;
			}
			
			// Weapon, Boss & Stage
			if(allTouchedGO[iTouchIndex] != null)
			{
				
				// Stage Object
				StageObjectScript chosenStageObject = allTouchedGO[iTouchIndex].GetComponent<StageObjectScript>();
				if(chosenStageObject != null)
				{
					chosenStageObject.TouchAction(goTouched, iBeganPosNormal, iEndedPosNormal, TouchType.OnEnded);
				}
				
			}

			// Weapon
			weaponManagerHandler.WeaponAction(
				iTouchIndex, 
				goTouched, 
				iBeganPosNormal,
				iEndedPosNormal,
				TouchType.OnEnded);

		}
	}
	
	protected bool IsPlaySceneDraggingDisabled()
	{
		return this.weaponManagerHandler.IsPlaySceneDraggingDisabled();
	}
	
	/// <summary>
	/// Draggable only when the object has a DraggableObject component whose isDraggable flag is
	/// set; null gives false.
	/// </summary>
	private bool IsObjectDraggable(GameObject iObject)
	{
		if(iObject == null)
		{
			return false;
		}
		
		bool iResult = false;
		DraggableObject draggableComponent = iObject.GetComponent("DraggableObject") as DraggableObject;
		if(draggableComponent)
		{
			if(draggableComponent.isDraggable)
			{
				iResult = true;
			}
		}
		
		return iResult;
	}

	/// <summary>
	/// Only the object recorded at TouchBegan decides this, so a touch keeps its HUD status for its
	/// whole life.
	/// </summary>
	public bool IsTouchOnHUD(int iTouchIndex)
	{
		GameObject g = allTouchedGO[iTouchIndex];
		if(g != null && g.layer == Layer.HUD)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Casts first through the HUD camera and returns the nearest hit only if it is on the HUD
	/// layer. Otherwise it casts from mainCamera and returns the nearest hit only if it carries
	/// WeaponScript, DraggableObject or StageObjectScript. Anything else, or no hit, gives null;
	/// objects behind the nearest hit are never considered.
	/// </summary>
	public GameObject PickGameObject(Vector2 screenPos)
	{
		
		// try HUD camera
		Ray HUDRay = HUD.instance.hudCamera.ScreenPointToRay(screenPos);
		RaycastHit hitHUD;
		if (Physics.Raycast(HUDRay, out hitHUD, float.PositiveInfinity)){
			GameObject g = hitHUD.collider.gameObject;
			if(g != null && g.layer == Layer.HUD)
			{
				return g;
			}
		}
		
		// then Front Cam
		Ray theRay = this.mainCamera.ScreenPointToRay(screenPos);
		// hit always is where user hits => we are gonna mimic real shooter physics, and adjust for rotation
		RaycastHit hit;

		// 1024 is bit 10, and ~iLayerMask casts against every layer except layer 10.
		LayerMask iLayerMask = 1024;
		if (Physics.Raycast(theRay, out hit, float.PositiveInfinity, ~iLayerMask)){
			GameObject curTouchedGO = hit.collider.gameObject;
			WeaponScript iWeaponScript = curTouchedGO.GetComponent<WeaponScript>();
			if(iWeaponScript != null)
			{
				return curTouchedGO;
			}
			
			
			DraggableObject iDraggableObject = curTouchedGO.GetComponent<DraggableObject>();
			if(iDraggableObject != null)
			{
				return curTouchedGO;
			}
			
			StageObjectScript iStageObjectScript = curTouchedGO.GetComponent<StageObjectScript>();
			if(iStageObjectScript != null)
			{
				return curTouchedGO;
			}
		}


		
		return null;

	}
	
	
	public Vector3 GetWorldPos(Vector2 screenPos)
	{
		
		Ray toWorldRay = this.mainCamera.ScreenPointToRay(screenPos);

		// find out z value
		float z = -toWorldRay.origin.z / toWorldRay.direction.z;
		return toWorldRay.GetPoint( z );
	}
	
	public Vector3 GetWeaponPositionByClick(Vector3 iClickPosition)
	{

		// Converts at screen depth 0, then pins z to -0.48 so the weapon sits at a fixed depth.
		Vector3 iCurrentPosNormal = this.mainCamera.ScreenToWorldPoint(new Vector3(iClickPosition.x, iClickPosition.y, 0));
		
		iCurrentPosNormal.z = -0.48f; // hack
		return iCurrentPosNormal;
	}
	
	/// <summary>
	/// Clears a slot and shifts later non-null entries down one. E.g. [A, B, C] with index 0
	/// becomes [B, C, null].
	/// </summary>
	protected void RemoveTouchedGO(int iIndex)
	{
		allTouchedGO[iIndex] = null;
		
		for(int i = iIndex + 1; i < PlaySceneController.maxFingers + 1; i++)
		{
			if(allTouchedGO[i] != null)
			{
				allTouchedGO[i-1] = allTouchedGO[i];
				allTouchedGO[i] = null;
			}
		}
		
	}
	#region Visual Effect
	//this method is the throttling mechanism, it will be called in the update loop
	//but decrement will only happen after minPSDelta seconds
	IEnumerator DecrementPSCount()
	{
		// Frees one throttle slot minPSDelta seconds after InstantiateManagedGO took it.
		yield return new WaitForSeconds(minPSDelta);
		currentPSCount--;
	}

	//instantiate method with cooldown, so we don't overload anything
	public GameObject InstantiateManagedGO(GameObject iPrefab, Vector3 iPosition, Quaternion iRotation)
	{

		GameObject result = null;

		if(iPrefab == null)
		{
			return null;
		}
		
		// Returns null without instantiating while 10 slots are taken; each success takes a slot
		// and schedules its release.
		if(currentPSCount < MAX_PS)
		{
			currentPSCount++;
			StartCoroutine(DecrementPSCount());
			result = Instantiate(iPrefab, iPosition, iRotation) as GameObject;
		}
		
		return result;
	}
	#endregion
	#region Delegates
	
	private void BossDeathHandler(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
	{
		// Each boss death offers the player a free-coin video; the event arguments are not used.
		AdsModel.instance.OfferFreeCoinVideo();
	}

    protected void UpdateXPHandler(float iXP, string OldRank, bool iHasLeveledUp, bool iHasNewRank )
    {
    }

    #endregion
}
