/// Manages the current weapon manager and the pooled weapon game objects
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeaponManagerHandler : MonoBehaviour 
{
	/// <summary>
	/// Negative values so they never match a real touch index, which starts at 0. A manager holding
	/// either value is free to claim the next touch.
	/// </summary>
	public static int NO_TOUCH_INDEX = -2;
	public static int HACK_TOUCH_INDEX = -3;
	
	//So that we aren't constantly instantiating/destroying GameObjects, we simply use
	//a limited amount of GameObject memory that we reuse if we go over the count.
	//There are two types: permanent and temporary weapons. Permanent weapons are stuff you equip and starter weapons and such.
	//Temporary weapons are used often to create misc items like explosions, thrown objects like knives and forks, etc
	private static int MAX_MISC_GO_COUNT = 50;
	/// <summary>
	/// Each pool is a ring buffer. The index always points at the oldest slot, which is the next
	/// one to be overwritten.
	/// </summary>
	private static int currentMiscGOIndex = 0;
	private static GameObject[] allMiscGOs = new GameObject[MAX_MISC_GO_COUNT];
	
	private static int MAX_PERMANENT_GO_COUNT = 15;
	private static int currentPermanentGOIndex = 0;
	private static GameObject[] allPermanentWeapons = new GameObject[MAX_PERMANENT_GO_COUNT];
	
	private static int MAX_TEMPORARY_GO_COUNT = 100;
	private static int currentTemporaryGOIndex = 0;
	private static GameObject[] allTemporaryWeapons = new GameObject[MAX_TEMPORARY_GO_COUNT];
	

	private WeaponID currentWeaponID = WeaponID.None; //the id of the currently selected weapon
	private WeaponID previousWeaponID = WeaponID.None; //the id of the PREVIOUSLY SELECTED weapon
	private Dictionary<WeaponID, WeaponManager> allWeaponManagers = new Dictionary<WeaponID, WeaponManager>();
	private WeaponManager currentSceneWeaponManager = null; //the current weapon manager object that's operational on the scene
	
	public delegate void WeaponSelectedDelegate(WeaponID iWeaponID);
	public static WeaponSelectedDelegate weaponSelectedDelegate = null;
	
	public int numWeaponsBeingUsed = 0; //this is for flipping via 2/5 weapon scrolls. set this to 0 when you do the item/weapon swap to the 2nd set

	private bool canDoMultipleWeapons = true;
	
	//this returns the weapon id of currentWeaponManager, which is the selected weapon in the HUD
	public WeaponID GetCurrentWeaponID()
	{
		return currentWeaponID;
	}
	
	//this makes iWeaponID the current weapon manager
	public void SelectWeapon (WeaponID iWeaponID) 
	{
		// Reselecting the same weapon, or passing None, skips the switch. Even then,
		// currentWeaponID is still assigned below and the delegate still fires.
		if (currentWeaponID != iWeaponID && iWeaponID != WeaponID.None) 
		{	
			//deselect current first
			DeselectWeapon(currentWeaponID);
			
			// Captured before currentWeaponID changes, so SwapPreviousWeapon can return to the
			// weapon that was just left.
			previousWeaponID = currentWeaponID;
			
			// Only after the game has loaded, so no narrator line plays during setup.
			if(GameModel.instance.isGameLoaded)
			{
				if(iWeaponID == WeaponID.ThrowingSai || iWeaponID == WeaponID.Toothpick || iWeaponID == WeaponID.Rocket || iWeaponID == WeaponID.GlowingDisc)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroAimWeapon);
				else if(iWeaponID == WeaponID.AK47 ||
				   iWeaponID == WeaponID.AUG ||
				   iWeaponID == WeaponID.Bazooka ||
				   iWeaponID == WeaponID.Slingshot ||
				   iWeaponID == WeaponID.TaserGun ||
				   iWeaponID == WeaponID.ACR ||
				   iWeaponID == WeaponID.FAMAS ||
				   iWeaponID == WeaponID.AK74U ||
				   iWeaponID == WeaponID.AK74 ||
				   iWeaponID == WeaponID.MP5 ||
				   iWeaponID == WeaponID.P90 ||
				   iWeaponID == WeaponID.SCAR ||
				   iWeaponID == WeaponID.SCARH ||
				   iWeaponID == WeaponID.SCARL ||
				   iWeaponID == WeaponID.SnowballGun ||
				   iWeaponID == WeaponID.Uzi ||
				   iWeaponID == WeaponID.SpearGun ||
				   iWeaponID == WeaponID.Tommy ||
				   iWeaponID == WeaponID.XM8 ||
				   iWeaponID == WeaponID.AA12 ||
				   iWeaponID == WeaponID.AKM ||
				   iWeaponID == WeaponID.AUGA2 ||
				   iWeaponID == WeaponID.AUGPara ||
				   iWeaponID == WeaponID.BowAndArrow ||
				   iWeaponID == WeaponID.CAR15 ||
				   iWeaponID == WeaponID.DragunovSVD ||
				   iWeaponID == WeaponID.F2000 ||
				   iWeaponID == WeaponID.F2000T ||
				   iWeaponID == WeaponID.G36 ||
				   iWeaponID == WeaponID.HK416 ||
				   iWeaponID == WeaponID.HK417 ||
				   iWeaponID == WeaponID.M14 ||
				   iWeaponID == WeaponID.M16A1 ||
				   iWeaponID == WeaponID.M16A2 ||
				   iWeaponID == WeaponID.M16A4 ||
				   iWeaponID == WeaponID.M200 ||
				   iWeaponID == WeaponID.M249 ||
				   iWeaponID == WeaponID.M4A1SOPMOD ||
				   iWeaponID == WeaponID.M4CQBR ||
				   iWeaponID == WeaponID.MK14MOD0 ||
				   iWeaponID == WeaponID.MK14MOD1 ||
				   iWeaponID == WeaponID.MK14MOD9 ||
				   iWeaponID == WeaponID.MK46 ||
				   iWeaponID == WeaponID.MP55D3 ||
				   iWeaponID == WeaponID.MP5A2 ||
				   iWeaponID == WeaponID.MP5A3 ||
				   iWeaponID == WeaponID.MP5K ||
				   iWeaponID == WeaponID.MP5PDW ||
				   iWeaponID == WeaponID.NailGun ||
				   iWeaponID == WeaponID.PotatoLauncher ||
				   iWeaponID == WeaponID.SardineGun ||
				   iWeaponID == WeaponID.SauceGun)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroGuns);
				else if(iWeaponID == WeaponID.Molotov ||
				   iWeaponID == WeaponID.MingVase  ||
				   iWeaponID == WeaponID.WoodenCrate ||
				   iWeaponID == WeaponID.Coffee)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroPlates);
				else if(iWeaponID == WeaponID.Dessert ||
				   iWeaponID == WeaponID.Grenade ||
				   iWeaponID == WeaponID.Landmine ||
				   iWeaponID == WeaponID.StickyBomb ||
				   iWeaponID == WeaponID.Dynamite ||
				   iWeaponID == WeaponID.TimeBomb ||
				   iWeaponID == WeaponID.ElectricGrenade ||
				   iWeaponID == WeaponID.ForeignFood ||
				   iWeaponID == WeaponID.Fruit ||
				   iWeaponID == WeaponID.PopcornGrenade ||
				   iWeaponID == WeaponID.RatExplosive ||
				   iWeaponID == WeaponID.Blowfish)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroGrenade);
				else if(iWeaponID == WeaponID.Sharpy)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroExactoKnife);
				else if(iWeaponID == WeaponID.TennisRacket ||
				   iWeaponID == WeaponID.SpikedBat)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroSilverBlade);
				else if (iWeaponID == WeaponID.Card)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroFPSWeapon);
				else if(iWeaponID == WeaponID.FireExtinguisher ||
				   iWeaponID == WeaponID.FlameThrowerGun ||
				   iWeaponID == WeaponID.ForceLightning ||
				   iWeaponID == WeaponID.HandSlap ||
				   iWeaponID == WeaponID.SamuraiSword ||
				   iWeaponID == WeaponID.SqueakyHammer ||
				   iWeaponID == WeaponID.Whip ||
				   iWeaponID == WeaponID.Brander)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroSlashWeapon);
				else if(iWeaponID == WeaponID.BitPickAxe ||
				   iWeaponID == WeaponID.Crowbar ||
				   iWeaponID == WeaponID.LanceSword ||
				   iWeaponID == WeaponID.Lightsaber ||
				   iWeaponID == WeaponID.Shovel)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroMeleeWeapon);
				else if(iWeaponID == WeaponID.Nuclear)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroTapAndHold);
				else if(iWeaponID == WeaponID.AttackDrone ||
				   iWeaponID == WeaponID.Cactus ||
				   iWeaponID == WeaponID.Crabs ||
				   iWeaponID == WeaponID.Fireworks ||
				   iWeaponID == WeaponID.JackBox ||
				   iWeaponID == WeaponID.Kamikaze ||
				   iWeaponID == WeaponID.Lightning ||
				   iWeaponID == WeaponID.Meteor ||
				   iWeaponID == WeaponID.Snake ||
				   iWeaponID == WeaponID.TubeMan ||
				   iWeaponID == WeaponID.Virus ||
				   iWeaponID == WeaponID.Zombie ||
				   iWeaponID == WeaponID.FistMissile ||
				   iWeaponID == WeaponID.SpikyGlove ||
				   iWeaponID == WeaponID.HomingMissile)
					HUD.instance.narrator.PlayMessage(NarratorMessageID.IntroTapToCreate);
			}

			// A stored entry can be null, so a null entry is treated the same as a missing key and
			// the manager is rebuilt.
			if (allWeaponManagers.ContainsKey(iWeaponID) && allWeaponManagers[iWeaponID] != null)
			{
				currentSceneWeaponManager = allWeaponManagers[iWeaponID];
				PlayScene.instance.FPSCamera.enabled = false;
				currentSceneWeaponManager.ReselectWeaponManager();
			}
			else //if not, we need to create the sucker
			{
				GameObject weaponManagerPrefab = GetWeaponManagerPrefab(iWeaponID);
				GameObject instantiatedWeaponManagerGO = (GameObject)Instantiate(weaponManagerPrefab);
				currentSceneWeaponManager = instantiatedWeaponManagerGO.GetComponent<WeaponManager>();
				currentSceneWeaponManager.InitWeaponManager(iWeaponID);
			}

			// Written on both branches, so a rebuilt manager replaces the null or missing entry.
			allWeaponManagers[iWeaponID] = currentSceneWeaponManager;
		}
		
		currentWeaponID = iWeaponID;
		
		// Listeners are told about every call, including ones that did not change the weapon.
		if (weaponSelectedDelegate != null)
		{	
			weaponSelectedDelegate(currentWeaponID);
		}
		
		if(GameModel.isTestMode)
		{
			print ("Selecting weapon:" + iWeaponID);
		}
	}
	
	//this deselects the current weapon manager
	public void DeselectWeapon (WeaponID iWeaponID)
	{
		if (currentSceneWeaponManager != null)
		{
			currentSceneWeaponManager.DeselectWeaponManager();
		}
	}
	
	//This is called every frame that there's a touch event happening. 
	public void WeaponAction(int iTouchIndex, GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{ 	
		if (iTouchedGO != null)
		{
			WeaponScript touchedWeaponScript = iTouchedGO.GetComponent<WeaponScript>();
			
			if(touchedWeaponScript != null)
				touchedWeaponScript.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		}
		
		//since the weapon manager system can deal with an action that doesn't collide with 
		//anything, we have to execute it even if iTouchedGO is NULL -- you know, like Lightning or Rocket
		if (currentSceneWeaponManager != null)
		{		
			//this allows Lightning with a boss on screen
			bool passTouchedGO = false;
			
			// A stage object that can't be clicked, swiped or applied is passed through to the
			// manager as if nothing were hit.
			if(iTouchedGO != null)
			{
				StageObjectScript stageObjectScriptHit = iTouchedGO.GetComponent<StageObjectScript>();
				if(stageObjectScriptHit != null)
				{
					if(!stageObjectScriptHit.canClick && !stageObjectScriptHit.canSwipe && !stageObjectScriptHit.canApplyStageObject)
						passTouchedGO = true;
				}
			}
		
			
			// On OnEnded this is always true, but the block below excludes OnEnded. Ending touches
			// are handled only by the loop at the end of this method.
			if(iTouchedGO == null || (iTouchedGO != null && IsPlaySceneDraggingDisabled()) ||
				iTouchType == TouchType.OnEnded)
			{
				passTouchedGO = true;
			}
			

		
			if (passTouchedGO && iTouchType != TouchType.OnEnded)
			{
				bool replayedAction = false;
				
				//this allows for multiple weapons to act on the scene at the same time
				// Check if we already have a current weaponManager with this touchIndex.
				// If so, then we just call the WeaponManagerAction on that manager
				foreach (WeaponID key in allWeaponManagers.Keys)
				{
					if (allWeaponManagers[key] != null)
					{
						if (allWeaponManagers[key].currentTouchIndex == iTouchIndex)
						{
							CallWeaponManagerAction(allWeaponManagers[key], iTouchIndex, iTouchedGO, iBeganPos, iEndedPos, iTouchType);
							replayedAction = true;
							break;
						}
					}
				}
				
				// If weapon wasn't found above, then we need to activate the current weaponManager (from the HUD)
				if (!replayedAction)
				{
					// The HUD-selected manager only takes a new touch when it holds no touch of
					// its own. A finger never steals another finger's weapon.
					if (currentSceneWeaponManager.currentTouchIndex == NO_TOUCH_INDEX || currentSceneWeaponManager.currentTouchIndex == HACK_TOUCH_INDEX)
					{
						CallWeaponManagerAction(currentSceneWeaponManager, iTouchIndex, iTouchedGO, iBeganPos, iEndedPos, iTouchType);
					}
				}
			}
		}
		
		// Every manager owning this touch index is ended, not just the first one. That way none is
		// left holding a touch index for a finger that has lifted.
		if (iTouchType == TouchType.OnEnded)
		{
			// This goes through all weaponManagers, not just currentSceneWeaponManager
			// There was a bug where two weapons were using the same touch and the wrong one would end.
			foreach (WeaponID key in allWeaponManagers.Keys)
			{
				if (allWeaponManagers[key] != null)
				{
					if (allWeaponManagers[key].currentTouchIndex == iTouchIndex)
					{
						CallWeaponManagerAction(allWeaponManagers[key], iTouchIndex, iTouchedGO, iBeganPos, iEndedPos, iTouchType);
					}
				}
            }
		}
	}
	
	//this calls the manager's action, but adds an extra check for make sure that there isn't movement when the weapon
	//is being used with a multitouch (eg with Lightning, you don't want to have it snap to a different finger when a finger stops touching)
	private void CallWeaponManagerAction(WeaponManager iWeaponManager, int iTouchIndex, GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if (iWeaponManager != null)
		{
			//you don't want the touchIndex to change (in the case of the case of Lightning) just because it does at the start or end of the touch
			//so we ignore calls to WeaponManagerAction if the weaponManager has a touch index that's not NO_TOUCH_INDEX
			bool shouldCallWeaponManager = true;
			// An OnMoved event for a manager with no touch of its own is dropped. A moving finger
			// can therefore never take over a weapon; only OnStarted assigns one.
			if (iTouchType == TouchType.OnMoved)
			{
				if (iWeaponManager.currentTouchIndex == HACK_TOUCH_INDEX ||  iWeaponManager.currentTouchIndex == NO_TOUCH_INDEX)
				{
					shouldCallWeaponManager = false;
				}
			}
			
			if (shouldCallWeaponManager)
			{
				iWeaponManager.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
			
			
				// The touch index is assigned after WeaponManagerAction runs. During its OnStarted
				// call, the manager still sees its previous touch index.
				if (iTouchType == TouchType.OnBegan)
				{
					iWeaponManager.currentTouchIndex = iTouchIndex;
					iWeaponManager.CheckBottleHack();
				}
				else if (iTouchType == TouchType.OnEnded)
				{
					// Releasing the finger returns the manager to NO_TOUCH_INDEX, so it can be
					// claimed again by the next OnStarted.
					iWeaponManager.currentTouchIndex = NO_TOUCH_INDEX;
				}
			}
		}
	}
	//reduce the effect of the power (eg, the amount that it moves objects, etc) if multiple fingers are being used
	//for now, we just reduce the power of the weapon action by a percentage based on how many touches there are
	public float GetWeaponMultitouchNerfAmount()
	{
		int numTouchesOnScreen = Input.touchCount;
		
		// A finger dragging the boss does not count against the weapon. For example, 3 touches
		// with the boss being dragged count as 2, which gives 0.6.
		if(PlayScene.instance.GetCurrentBoss() != null && PlayScene.instance.GetCurrentBoss().IsBeingDragged())
		{
			numTouchesOnScreen--;
		}
		
		// With no touches left after the subtraction, the count is clamped to 1, so the multiplier
		// never goes above 1.0.
		if(numTouchesOnScreen < 1)
		{
			numTouchesOnScreen = 1;
		}
		
		float touchNerfAmount = 1.0f;
		// Multiplier per finger count: 1 gives 1.0, 2 give 0.6, 3 give 0.45, and 4 or more give
		// 0.40.
		if(numTouchesOnScreen == 2)
		{
			touchNerfAmount = 0.6f;
		}
		else if(numTouchesOnScreen == 3)
		{
			touchNerfAmount = 0.45f;
		}
		else if(numTouchesOnScreen >= 4)
		{
			touchNerfAmount = 0.40f;
		}
		
		return touchNerfAmount;
	}
	
	public bool IsPlaySceneDraggingDisabled()
	{
		// With no active manager, play-scene dragging is allowed.
		if (currentSceneWeaponManager == null)
		{
			return false;
		}
		
		return currentSceneWeaponManager.disablePlaySceneDragging;
	}
	
	public void ResetWeapons() {
		
		DestroyAllWeaponsInArray(allPermanentWeapons);
		DestroyAllWeaponsInArray(allTemporaryWeapons);
		DestroyAllWeaponsInArray(allMiscGOs);
	}
	
	/// <summary>
	/// Objects with a WeaponScript go through DestroyWeapon, so the weapon's own teardown runs.
	/// Other objects are destroyed directly. The array slots are left as they are.
	/// </summary>
	private void DestroyAllWeaponsInArray(GameObject[] iArray) {
		for (int i = 0; i < iArray.Length; i++) {
			if (iArray[i] != null) {
				WeaponScript weaponScript = iArray[i].GetComponent<WeaponScript>();
				if (weaponScript != null) {
					weaponScript.DestroyWeapon();
				}
				else {
					Destroy(iArray[i].gameObject);					
				}
			}
		}
	}
	
	
	public void SwapPreviousWeapon()
	{
		// StageWeapon and None are never restored as the previous weapon.
		if (previousWeaponID != WeaponID.None && previousWeaponID != WeaponID.StageWeapon)
		{
			SelectWeapon(previousWeaponID);
		}
	}
	
	public static GameObject GetWeaponManagerPrefab(WeaponID iWeapon)
	{
		// The prefab path is built from the enum name. For example, WeaponID.Rocket loads
		// "Weapons/RocketWeaponManagerPrefab", so prefab file names must match the enum names
		// exactly.
		string prefabName = Enum.GetName(typeof(WeaponID), iWeapon);
		GameObject weaponManagerPrefab = null;
		string prefabPath = "Weapons/" + prefabName + "WeaponManagerPrefab";
		// The result is null when no resource exists at that path.
		weaponManagerPrefab = Resources.Load(prefabPath) as GameObject;
		return weaponManagerPrefab;
	}
		
	/// <summary>
	/// This overload lets the caller choose permanent directly, instead of going by destroyTime. A
	/// non-permanent object still goes to the misc pool if it has no WeaponScript.
	/// </summary>
	public static GameObject InstantiateWeapon(GameObject iPrefab, bool isPermanent)
	{
		GameObject instantiatedGO = (GameObject)Instantiate(iPrefab);
		if (instantiatedGO == null)
		{
			Debug.LogError("Can't instantiate prefab:" + iPrefab);	
		}
		else
		{
			if (isPermanent)
			{
				RegisterPermanentWeaponGO(instantiatedGO);
			}
			else
			{
				WeaponScript weaponScript = instantiatedGO.GetComponent<WeaponScript>();
				if (weaponScript == null)
				{
					RegisterMiscGO(instantiatedGO);
				}
				else
				{
					RegisterTemporaryWeaponGO(instantiatedGO);
				}
			}
		}
		return instantiatedGO;
	}

	public static GameObject InstantiateWeapon(GameObject iPrefab)
	{
		if (iPrefab == null)
		{
			Debug.LogError("InstantiateWeapon: iPrefab is NULL!");
			return null;	
		}
		
		GameObject instantiatedGO = (GameObject)Instantiate(iPrefab);
		if (instantiatedGO == null)
		{
			Debug.LogError("Can't instantiate prefab:" + iPrefab);	
		}
		else
		{
			WeaponScript weaponScript = instantiatedGO.GetComponent<WeaponScript>();
			if (weaponScript == null)
			{
				RegisterMiscGO(instantiatedGO);
			}
			else
			{
				// A destroyTime of zero or less marks a weapon as lasting, so it goes to the
				// 15-slot pool. Anything that expires by itself goes to the 100-slot pool.
				if (weaponScript.destroyTime <= 0)
				{
					RegisterPermanentWeaponGO(instantiatedGO);
				}
				else
				{
					RegisterTemporaryWeaponGO(instantiatedGO);
				}
			}
		}
		return instantiatedGO;
	}

	public static GameObject InstantiateWeapon(GameObject iPrefab, Vector3 iPosition)
	{
		if (iPrefab == null)
		{
			Debug.LogError("InstantiateWeapon: iPrefab is NULL!");
			return null;	
		}
		// Same pool rules as the overload above; only the spawn position differs, with no
		// rotation.
		GameObject instantiatedGO = (GameObject)Instantiate(iPrefab, iPosition, Quaternion.identity);
		if (instantiatedGO == null)
		{
			Debug.LogError("Can't instantiate prefab:" + iPrefab);	
		}
		else
		{
			WeaponScript weaponScript = instantiatedGO.GetComponent<WeaponScript>();
			if (weaponScript == null)
			{
				RegisterMiscGO(instantiatedGO);
			}
			else
			{
				if (weaponScript.destroyTime <= 0)
				{
					RegisterPermanentWeaponGO(instantiatedGO);
				}
				else
				{
					RegisterTemporaryWeaponGO(instantiatedGO);
				}
			}
		}
		return instantiatedGO;
	}
	
	private static void RegisterMiscGO(GameObject iGO)
	{
		// When the slot is occupied, the pool is full. The oldest object is destroyed to make
		// room. For example, the 51st misc object destroys the 1st.
		if (allMiscGOs[currentMiscGOIndex] != null)
		{
			GameObject.Destroy(allMiscGOs[currentMiscGOIndex]);
		}
		
		allMiscGOs[currentMiscGOIndex] = iGO;
		currentMiscGOIndex++;
		// The index wraps back to 0 after slot 49, so at most 50 misc objects are alive through
		// this pool.
		currentMiscGOIndex %= MAX_MISC_GO_COUNT;
	}
	
	private static void RegisterPermanentWeaponGO(GameObject iGO)
	{
		// Evicting the oldest permanent weapon uses DestroyWeapon when it has a WeaponScript, so
		// its own teardown runs. For example, the 16th permanent weapon evicts the 1st.
		if (allPermanentWeapons[currentPermanentGOIndex] != null)
		{
			WeaponScript weaponScript = allPermanentWeapons[currentPermanentGOIndex].GetComponent<WeaponScript>();
			if (weaponScript != null)
			{
				weaponScript.DestroyWeapon();
			}
			else
			{
				GameObject.Destroy(allPermanentWeapons[currentPermanentGOIndex]);
			}
		}
		
		allPermanentWeapons[currentPermanentGOIndex] = iGO;
		currentPermanentGOIndex++;
		currentPermanentGOIndex %= MAX_PERMANENT_GO_COUNT;
	}
	
	private static void RegisterTemporaryWeaponGO(GameObject iGO)
	{
		// Same eviction as the permanent pool, over 100 slots. The 101st temporary weapon evicts
		// the 1st.
		if (allTemporaryWeapons[currentTemporaryGOIndex] != null)
		{
			WeaponScript weaponScript = allTemporaryWeapons[currentTemporaryGOIndex].GetComponent<WeaponScript>();
			if (weaponScript != null)
			{
				weaponScript.DestroyWeapon();
			}
			else
			{
				GameObject.Destroy(allTemporaryWeapons[currentTemporaryGOIndex]);
			}
		}
		
		allTemporaryWeapons[currentTemporaryGOIndex] = iGO;
		currentTemporaryGOIndex++;
		currentTemporaryGOIndex %= MAX_TEMPORARY_GO_COUNT;
	}

	//returns the gameobject so the caller can do something else with this gameobject
	public static GameObject RemoveWeaponGO(WeaponID iWeaponID, float iDestroyTime)
	{
		GameObject foundGO = null;
		
		//find out if we are looking for a permanent or temporary object
		int maxCount = 0;
		int currentIndex = 0;
		GameObject[] weaponPool = null;
		// The pool is chosen with the same destroyTime rule used at registration. The caller must
		// pass the weapon's own destroyTime, or the search runs in the wrong pool.
		if (iDestroyTime <= 0)
		{
			weaponPool = allPermanentWeapons;
			maxCount = MAX_PERMANENT_GO_COUNT;
			currentIndex = currentPermanentGOIndex;
		}
		else
		{
			weaponPool = allTemporaryWeapons;
			maxCount = MAX_TEMPORARY_GO_COUNT;
			currentIndex = currentTemporaryGOIndex;
		}
		
		//search for a weapon of the same type, starting at the current pool index
		for (int i = 0; i < maxCount; i++)
		{
			// The search starts at the current index, which is the oldest slot. The oldest
			// matching weapon is therefore the one removed. For example, with 15 slots and index
			// 13, the order is 13, 14, 0, 1 and so on.
			int index = (currentIndex + i)%maxCount;
			if (weaponPool[index] != null)
			{
				WeaponScript weaponScript = weaponPool[index].GetComponent<WeaponScript>();
				if (weaponScript != null)
				{
					if (weaponScript.weaponID == iWeaponID)
					{
						foundGO = weaponPool[index];
						weaponScript.DestroyWeapon();
						// Clearing the slot keeps a later eviction from destroying this object a
						// second time.
						weaponPool[index] = null;
						break;
					}
				}
			}
		}

		// The object is returned after DestroyWeapon has been called on it. Null is returned when
		// no weapon of that id is in the pool.
		return foundGO;
	}
	
	public void RemovePermanentWeapon(WeaponID iWeaponID)
	{
		// Every permanent weapon with this id is destroyed, not only the oldest one.
		for (int i = 0; i < allPermanentWeapons.Length; i++)
		{
			if (allPermanentWeapons[i] != null)
			{
				WeaponScript weaponScript = allPermanentWeapons[i].GetComponent<WeaponScript>();
				if (weaponScript != null)
				{
					if (weaponScript.weaponID == iWeaponID)
					{
						weaponScript.DestroyWeapon();
					}
				}
			}
		}
	}
}
