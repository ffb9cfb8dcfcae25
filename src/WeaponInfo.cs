/*
 * Holds one weapon's fixed catalogue data and its changing progress: level, new flag, skin, parts
 * and assembly timing. The level moves from Locked or Assembling to Unlocked through
 * FinishAssembling, CollectWeapon or UnlockWeapon, and then to Maxed through UpgradeWeapon. Each
 * of those three level setters tells listeners and flags the weapon model for saving, and
 * StartAssembling does neither. Parts are not passed to the constructor and are attached
 * afterwards with SetWeaponParts. Remaining assembly time is measured from assembleStartTime
 * against GameModel's UTC clock.
 */
using UnityEngine;
using System;

public class WeaponInfo {
	public delegate void UpdatedWeaponLevelDelegate(WeaponLevel iWeaponLevel);
	/// <summary>
	/// Invoked after the level changes in UnlockWeapon and UpgradeWeapon, and only when a listener
	/// is attached.
	/// </summary>
	public UpdatedWeaponLevelDelegate updatedWeaponLevelDelegate;
	public WeaponID weaponID{get;private set;}
	public WeaponCategory weaponCategory{get;private set;}
    public float costCoin { get; private set; }
    public bool isRatedR { get; private set; }
    public float costUpgrade { get; private set; }
	public WeaponLevel weaponLevel{get;private set;}
    public bool isWeaponNew{get;private set;}
    public bool isWeaponUnique{get;private set;}   // Unique weapons are weapons that are made of parts
    public bool requiresParts { get; private set; }
	public float assembleTime{get;private set;}  // in minutes
	public bool isCustomizable{get;private set;}
	public SkinID skinID{get;private set;}
	
	/// <summary>
	/// Indexed by GameModel.language cast to int, and index 0 is read as English; the constructor
	/// replaces this array with the caller's, so its length comes from the caller.
	/// </summary>
	private string[] displayName = new string[GHConst.LANGUAGE_COUNT];
	/// <summary>
	/// Paired by index with weaponPartsCount, and filled only by SetWeaponParts.
	/// </summary>
	private WeaponPartID[] weaponParts = new WeaponPartID[3];
	private int[] weaponPartsCount = new int[3];

    public delegate void UpdatedWeaponSkinDelegate(WeaponID weaponID, SkinID newSkin);
    public UpdatedWeaponSkinDelegate updatedWeaponSkinDelegate;

    public DateTime assembleStartTime { get; set; }

	public WeaponInfo (
		WeaponID iWeaponID,
		WeaponCategory iWeaponCategory,
		float iCostCoin,
		bool iIsRatedR,
		float iCostUpgrade,
		WeaponLevel iWeaponLevel,
		float iAssembleTime,
		string[] iDisplayName,
		DateTime iAssembleStartTime,
		bool iIsNewWeapon,
		bool iIsCustomizable,
		SkinID iSkinID
	) {
		weaponID = iWeaponID;
		weaponCategory = iWeaponCategory;
		costCoin = iCostCoin;
		isRatedR = iIsRatedR;
		weaponLevel = iWeaponLevel;
		assembleTime = iAssembleTime;
		costUpgrade = iCostUpgrade;
		displayName = iDisplayName;
		assembleStartTime = iAssembleStartTime;
        isWeaponNew = iIsNewWeapon;
        isCustomizable = iIsCustomizable;
		skinID = iSkinID;
	}

    public void REMOVE_LATER_SetLevel(WeaponLevel iWeaponLevel)
    {
        weaponLevel = iWeaponLevel;
    }

	public void UnlockWeapon() {
		// A Maxed weapon keeps its level, new flag and listeners untouched, yet the unlock counter
		// and coin rate below still update on every call.
		if (weaponLevel != WeaponLevel.Maxed) {
			weaponLevel = WeaponLevel.Unlocked;
            isWeaponNew = true;
            if (updatedWeaponLevelDelegate != null)
            {
                updatedWeaponLevelDelegate(weaponLevel);
            }
			GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
		}
		GameModel.instance.playerModel.playerInfo.IncrementWeaponUnlock(weaponID);
        GameModel.instance.playerModel.UpdateCoinsRate();
    }

    public void FinishAssembling() {
		// An Unlocked or Maxed weapon is skipped, so finishing twice does not count a second
		// unlock.
		if ((weaponLevel == WeaponLevel.Locked) || (weaponLevel == WeaponLevel.Assembling)) {
			CollectWeapon();
		}
	}

    public void CollectWeapon() {
		UnlockWeapon();
	}

    public void StartAssembling() {
		weaponLevel = WeaponLevel.Assembling;
	}

    public void UpgradeWeapon() {
        // The upgrade is recorded with its cost only on the first call; later calls still notify
        // listeners and flag a save.
        if (weaponLevel != WeaponLevel.Maxed)
        {
            GameModel.instance.playerModel.playerInfo.IncrementWeaponUpgrade(weaponID, costUpgrade);
        }
		weaponLevel = WeaponLevel.Maxed;
        if (updatedWeaponLevelDelegate != null)
        {
            updatedWeaponLevelDelegate(weaponLevel);
        }
		GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
	}

	public WeaponPartID[] GetWeaponPartsID() {
		// Returns the live array, so writes by the caller change this weapon's parts.
		return weaponParts;
	}

	public int[] GetWeaponPartCounts() {
		return weaponPartsCount;
	}

    public string GetWeaponName()
    {
		return displayName[(int)GameModel.language];
	}

    public string GetWeaponEnglishName()
    {
		return displayName[0];
	}

	public string GetWeaponHowToGet() {
		return "weapon how to get";
	}

	public void SetWeaponParts(WeaponPartID iWeaponPart0, WeaponPartID iWeaponPart1, WeaponPartID iWeaponPart2, int weaponPart0Count, int weaponPart1Count, int weaponPart2Count) {
		weaponParts[0] = iWeaponPart0;
		weaponParts[1] = iWeaponPart1;
		weaponParts[2] = iWeaponPart2;
		weaponPartsCount[0] = weaponPart0Count;
		weaponPartsCount[1] = weaponPart1Count;
		weaponPartsCount[2] = weaponPart2Count;
        // These flags are only ever set to true, so a later call with three none parts does not
        // clear them.
        if ((iWeaponPart0 != WeaponPartID.none) || (iWeaponPart1 != WeaponPartID.none) || (iWeaponPart2 != WeaponPartID.none))
        {
            requiresParts = true;
            isWeaponUnique = true;
        }
	}

    public WeaponPartID[] GetWeaponParts()
    {
		return weaponParts;
	}

    public void ClearNewWeaponStatus()
    {
		isWeaponNew = false;
	}

    public void SetSkinID(SkinID iSkinID)
    {
        skinID = iSkinID;
        if (updatedWeaponSkinDelegate != null)
        {
            updatedWeaponSkinDelegate(weaponID, skinID);
        }
    }

	public override string ToString() {
		string log = weaponID + ": Level(" + weaponLevel + "), assembleTime(" + assembleTime + "), costUpgrade(" + costUpgrade + "), displayName(" + displayName + "), assembleStartTime(" + assembleStartTime + "), skinID(" + skinID + ")";
		// weaponParts is never reassigned and has three slots, so this branch always runs.
		if (weaponParts.Length > 0) {
			log += ", weaponParts(" + weaponParts[0] + ":" + weaponPartsCount[0] + "," + weaponParts[1] + ":" + weaponPartsCount[1] + "," + weaponParts[2] + ":" + weaponPartsCount[2];
		}
		return log;
	}

	public TimeSpan GetAssembleTimeLeft() {
		TimeSpan realTimeElapsed = GameModel.instance.GetCurrentUTCDateTime() - assembleStartTime;
		// With assembleTime 30 and 12 real minutes elapsed, 18 minutes remain; with 40 minutes
		// elapsed the result is negative and is clamped to zero below.
		TimeSpan assembleTimeLeft = TimeSpan.FromMinutes(assembleTime) - realTimeElapsed;
		if (assembleTimeLeft < TimeSpan.FromSeconds(0f)) {
			assembleTimeLeft = TimeSpan.FromSeconds(0f);
		} else if (assembleTimeLeft.TotalMinutes > assembleTime) {      // sync with realTime incase realTime has passed asmbleTime by cheating or etc.
			assembleTimeLeft = TimeSpan.FromMinutes(assembleTime);
		}
		return assembleTimeLeft;
	}

    public float GetAssembleTimeLeftInFloat()
    {
        return 0.5f;
    }

    public bool IsAssemblingDone()
    {
        bool isDone = false;
        TimeSpan timeLeft = GetAssembleTimeLeft();
        // The clamp in GetAssembleTimeLeft never returns less than zero, so this is true exactly
        // when the full assembly time has passed.
        if (timeLeft.TotalSeconds <= 0)
        {
            isDone = true;
        }
        return isDone;
    }
}
