using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The weapon catalogue, one WeaponInfo per weapon of Resources/Documents/WeaponInfo, with the
/// player's saved level, skin, new flag and assemble time of each; and the weapon parts the player
/// holds.
/// </summary>
public class WeaponModel {
	public Dictionary<WeaponID, WeaponInfo> allWeaponInfo = new Dictionary<WeaponID, WeaponInfo>();
	private Dictionary<WeaponPartID, WeaponPartInfo> allWeaponPartInfo = new Dictionary<WeaponPartID, WeaponPartInfo>();

	// Every part sells for this many coins and costs this many diamonds to buy.
	private const float WEAPON_PART_SELL_PRICE = 100;
	private const float WEAPON_PART_DIAMOND_COST = 5;

	public string GetJSONString(){
		Dictionary<string, object> allWeaponStates = new Dictionary<string, object>();
		foreach (WeaponInfo weaponInfo in allWeaponInfo.Values){
			// Keyed and valued by names, so a reordered enum still reads back.
			allWeaponStates[weaponInfo.weaponID.ToString()] = new Dictionary<string, object>() {
				{"weaponLevel", weaponInfo.weaponLevel.ToString()},
				{"isWeaponNew", weaponInfo.isWeaponNew},
				{"skinID", weaponInfo.skinID.ToString()},
				{"assembleStartTime", weaponInfo.assembleStartTime.Ticks},
			};
		}

		Dictionary<string, object> allWeaponPartCounts = new Dictionary<string, object>();
		foreach (WeaponPartInfo weaponPartInfo in allWeaponPartInfo.Values){
			allWeaponPartCounts[weaponPartInfo.weaponPartID.ToString()] = weaponPartInfo.count;
		}

		Dictionary<string, object> weaponModelJSON = new Dictionary<string, object>() {
			{"allWeaponState", allWeaponStates},
			{"allWeaponPartCount", allWeaponPartCounts},
		};
		return Json.Serialize(weaponModelJSON);
	}

	/// <summary>
	/// Builds the catalogue from the table and lays the saved states over it. A null or empty
	/// string is a new player: every weapon at the level the table starts it with.
	/// </summary>
	public void Initialize(string iJSONString){
		Dictionary<string, object> weaponModelJSON = null;
		if (iJSONString != null && iJSONString.Length > 0){
			weaponModelJSON = Json.Deserialize(iJSONString) as Dictionary<string, object>;
		}

		Dictionary<string, object> savedWeaponStates = new Dictionary<string, object>();
		if (weaponModelJSON != null && weaponModelJSON.ContainsKey("allWeaponState")){
			savedWeaponStates = weaponModelJSON["allWeaponState"] as Dictionary<string, object>;
		}
		Dictionary<string, int> savedWeaponPartCounts = new Dictionary<string, int>();
		if (weaponModelJSON != null && weaponModelJSON.ContainsKey("allWeaponPartCount")){
			savedWeaponPartCounts = GHTool.ConvertToIntDictionary(weaponModelJSON["allWeaponPartCount"] as Dictionary<string, object>);
		}

		LoadAllWeaponInfo(savedWeaponStates);

		foreach (WeaponPartID weaponPartID in Enum.GetValues(typeof(WeaponPartID))){
			if (weaponPartID == WeaponPartID.none || weaponPartID == WeaponPartID.nil){
				continue;
			}
			int count = 0;
			if (savedWeaponPartCounts.ContainsKey(weaponPartID.ToString())){
				count = savedWeaponPartCounts[weaponPartID.ToString()];
			}
			allWeaponPartInfo.Add(weaponPartID, new WeaponPartInfo(weaponPartID, count, WEAPON_PART_SELL_PRICE, WEAPON_PART_DIAMOND_COST));
		}
	}

	/// <summary>
	/// Columns: WeaponID, WeaponCategory, CostCoin, IsRatedR (0/1), CostUpgrade, StartLevel,
	/// AssembleTime (minutes), Part0, Part0Count, Part1, Part1Count, Part2, Part2Count,
	/// IsCustomizable (0/1), SkinID, then the name in each language (English first; an empty cell
	/// takes the English name). Row 0 is the header; rows starting with "*" or an empty cell are
	/// skipped.
	/// </summary>
	private void LoadAllWeaponInfo(Dictionary<string, object> iSavedWeaponStates){
		List<string[]> tableRows = GHTool.LoadTableRows("Documents/WeaponInfo");
		if (tableRows == null){
			return;
		}
		foreach (string[] cols in tableRows){
			object weaponIDObject = GHTool.GetEnum(typeof(WeaponID), cols[0].Trim());
			if (weaponIDObject == null){
				Debug.LogWarning(cols[0].Trim() + " is not found in WeaponID");
				continue;
			}
			WeaponID weaponID = (WeaponID)weaponIDObject;
			WeaponCategory weaponCategory = (WeaponCategory)GHTool.GetEnum(typeof(WeaponCategory), cols[1].Trim());
			float costCoin = (float)Convert.ToDouble(cols[2]);
			bool isRatedR = Convert.ToInt32(cols[3]) != 0;
			float costUpgrade = (float)Convert.ToDouble(cols[4]);
			WeaponLevel weaponLevel = (WeaponLevel)GHTool.GetEnum(typeof(WeaponLevel), cols[5].Trim());
			float assembleTime = (float)Convert.ToDouble(cols[6]);
			WeaponPartID[] weaponParts = new WeaponPartID[3];
			int[] weaponPartCounts = new int[3];
			for (int j = 0; j < 3; j++){
				weaponParts[j] = (WeaponPartID)GHTool.GetEnum(typeof(WeaponPartID), cols[7 + j * 2].Trim());
				weaponPartCounts[j] = Convert.ToInt32(cols[8 + j * 2]);
			}
			bool isCustomizable = Convert.ToInt32(cols[13]) != 0;
			SkinID skinID = (SkinID)GHTool.GetEnum(typeof(SkinID), cols[14].Trim());

			string[] displayName = GHTool.GetLanguageTexts(cols, 15);

			// The saved state of this weapon, when there is one, replaces the table's start values.
			bool isWeaponNew = false;
			DateTime assembleStartTime = new DateTime(0);
			if (iSavedWeaponStates.ContainsKey(weaponID.ToString())){
				Dictionary<string, object> savedState = iSavedWeaponStates[weaponID.ToString()] as Dictionary<string, object>;
				object savedLevel = GHTool.GetEnum(typeof(WeaponLevel), GHTool.GetStringFromDict("weaponLevel", savedState));
				if (savedLevel != null){
					weaponLevel = (WeaponLevel)savedLevel;
				}
				isWeaponNew = GHTool.GetBoolFromDict("isWeaponNew", savedState);
				object savedSkin = GHTool.GetEnum(typeof(SkinID), GHTool.GetStringFromDict("skinID", savedState));
				if (savedSkin != null){
					skinID = (SkinID)savedSkin;
				}
				assembleStartTime = new DateTime(Convert.ToInt64(savedState["assembleStartTime"]), DateTimeKind.Utc);
			}

			WeaponInfo weaponInfo = new WeaponInfo(weaponID, weaponCategory, costCoin, isRatedR, costUpgrade, weaponLevel,
			                                       assembleTime, displayName, assembleStartTime, isWeaponNew, isCustomizable, skinID);
			weaponInfo.SetWeaponParts(weaponParts[0], weaponParts[1], weaponParts[2],
			                          weaponPartCounts[0], weaponPartCounts[1], weaponPartCounts[2]);
			allWeaponInfo.Add(weaponID, weaponInfo);
		}
	}

	/// <summary>
	/// Null for a weapon that is not in the catalogue.
	/// </summary>
	public WeaponInfo GetWeaponInfo(WeaponID iWeaponID){
		WeaponInfo weaponInfo = null;
		allWeaponInfo.TryGetValue(iWeaponID, out weaponInfo);
		return weaponInfo;
	}

	/// <summary>
	/// Weapons the player owns: Unlocked or Maxed, not counting the stage's own weapon.
	/// </summary>
	public int GetOwnedWeaponCount(){
		int count = 0;
		foreach (WeaponInfo weaponInfo in allWeaponInfo.Values){
			if (weaponInfo.weaponID == WeaponID.StageWeapon){
				continue;
			}
			if (weaponInfo.weaponLevel == WeaponLevel.Unlocked || weaponInfo.weaponLevel == WeaponLevel.Maxed){
				count++;
			}
		}
		return count;
	}

	//============ weapon parts ========

	/// <summary>
	/// Null for nil, none or an unknown part.
	/// </summary>
	public WeaponPartInfo GetWeaponPartInfo(WeaponPartID iWeaponPartID){
		WeaponPartInfo weaponPartInfo = null;
		allWeaponPartInfo.TryGetValue(iWeaponPartID, out weaponPartInfo);
		return weaponPartInfo;
	}

	public int GetWeaponPartCount(WeaponPartID iWeaponPartID){
		return allWeaponPartInfo[iWeaponPartID].count;
	}

	public void AddWeaponPart(WeaponPartID iWeaponPartID, int iCount){
		allWeaponPartInfo[iWeaponPartID].ChangeCount(iCount);
		GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
	}

	/// <summary>
	/// One part for its diamond cost; false, with nothing spent, when the diamonds are short or no
	/// part is selected.
	/// </summary>
	public bool BuyWeaponPart(WeaponPartID iWeaponPartID){
		WeaponPartInfo weaponPartInfo = GetWeaponPartInfo(iWeaponPartID);
		if (weaponPartInfo == null){
			return false;
		}
		if (!GameModel.instance.playerModel.SpendDiamonds(weaponPartInfo.GetWeaponPartDiamondCost())){
			return false;
		}
		AddWeaponPart(iWeaponPartID, 1);
		return true;
	}

	/// <summary>
	/// One part for its sell price in coins; nothing when none is held.
	/// </summary>
	public void SellWeaponPart(WeaponPartID iWeaponPartID){
		WeaponPartInfo weaponPartInfo = allWeaponPartInfo[iWeaponPartID];
		if (weaponPartInfo.count > 0){
			AddWeaponPart(iWeaponPartID, -1);
			GameModel.instance.playerModel.AddCoins(weaponPartInfo.sellPrice, IncomeType.SellWeaponPart);
		}
	}
}
