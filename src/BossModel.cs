/*
 * Holds the player's boss profiles, the catalog of boss customization items, per-item bought and
 * new flags, and the boss dialogue lines. Initialize must run first. It loads the dialogue text,
 * then restores profiles and flags from a MiniJSON save string, or creates a first profile when
 * the string is empty. It then builds the item catalog from a row-based text resource and merges
 * in those flags. GetJSONString writes profiles and flags back in the shape Initialize reads.
 * PurchaseCustomization charges coins or diamonds through the IAP and game models, marks the item
 * bought and records it in the matching bought dictionary, so the next save keeps it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BossModel : MonoBehaviour {
	/// <summary>
	/// The profile the rest of the game reads and edits. It is set on first run, by
	/// SetSelectedBossCustomizationProfile, or by AddNewCustomizationProfile when asked to select.
	/// After loading a save whose last selected index has no profile, it keeps its previous value,
	/// which is null on a fresh instance.
	/// </summary>
	public BossCustomizationProfile currentSelectedBoss;
	/// <summary>
	/// One array per category, indexed by the category's enum value, holding that category's items
	/// in resource-file order. It is filled at the end of LoadAllBossCustomizationInfo and handed
	/// out by GetBossCustomizationList.
	/// </summary>
	BossCustomizationInfo[][] bossCustomizationInfoOrder = new BossCustomizationInfo[GHConst.CUSTOMIZE_BOSS_CATEGORY_COUNT][];
	/// <summary>
	/// Dialogue lines keyed by GetBossTextKey, that is the text id name and the language joined by
	/// an underscore. Each value holds that id's lines for one language.
	/// </summary>
	Dictionary<string, string[]> allBossText = new Dictionary<string, string[]>();
	/// <summary>
	/// Profiles keyed by their bossIndex. New ones take the current count as their index, so the
	/// keys are expected to run 0, 1, 2 without gaps.
	/// </summary>
	public Dictionary<int,BossCustomizationProfile> allUserBossCustomizations = new Dictionary<int, BossCustomizationProfile>();

	/// <summary>
	/// Bought flag per item, one dictionary per category. Filled from the save in Initialize,
	/// completed or overridden from the catalog in LoadAllBossCustomizationInfo, set to true by
	/// PurchaseCustomization, and written out by GetJSONString. Boss voices have no dictionary
	/// here.
	/// </summary>
	public Dictionary<BeardID, bool> beardBoughtStates = new Dictionary<BeardID, bool> ();
	public Dictionary<BossBaseID, bool> bossBaseBoughtStates= new Dictionary<BossBaseID, bool> ();
	public Dictionary<ClothingID, bool> clothingBoughtStates = new Dictionary<ClothingID, bool> ();
	public Dictionary<ShoeID, bool> shoeBoughtStates = new Dictionary<ShoeID, bool> ();
	public Dictionary<EyeID, bool> eyeBoughtStates = new Dictionary<EyeID, bool> ();
	public Dictionary<GlassesID, bool> glassesBoughtStates = new Dictionary<GlassesID, bool> ();
	public Dictionary<HairID, bool> hairBoughtStates = new Dictionary<HairID, bool> ();
	public Dictionary<MouthID, bool> mouthBoughtStates = new Dictionary<MouthID, bool> ();
	public Dictionary<NoseID, bool> noseBoughtStates = new Dictionary<NoseID, bool> ();
	public Dictionary<HatID, bool> hatBoughtStates = new Dictionary<HatID, bool> ();

	/// <summary>
	/// New flag per item, for the same categories. Any catalog item missing from the save is added
	/// here as false during catalog loading, so after Initialize every catalog item of these
	/// categories has an entry.
	/// </summary>
	public Dictionary<BeardID, bool> beardNewStates = new Dictionary<BeardID, bool> ();
	public Dictionary<BossBaseID, bool> bossBaseNewStates= new Dictionary<BossBaseID, bool> ();
	public Dictionary<ClothingID, bool> clothingNewStates = new Dictionary<ClothingID, bool> ();
	public Dictionary<ShoeID, bool> shoeNewStates = new Dictionary<ShoeID, bool> ();
	public Dictionary<EyeID, bool> eyeNewStates = new Dictionary<EyeID, bool> ();
	public Dictionary<GlassesID, bool> glassesNewStates = new Dictionary<GlassesID, bool> ();
	public Dictionary<HairID, bool> hairNewStates = new Dictionary<HairID, bool> ();
	public Dictionary<MouthID, bool> mouthNewStates = new Dictionary<MouthID, bool> ();
	public Dictionary<NoseID, bool> noseNewStates = new Dictionary<NoseID, bool> ();
	public Dictionary<HatID, bool> hatNewStates = new Dictionary<HatID, bool> ();

	/// <summary>
	/// Builds a nested string-keyed dictionary and serializes it with MiniJSON. Each enum key
	/// becomes its name through concatenation with an empty string, and each profile index becomes
	/// decimal text, so index 2 becomes "2". Initialize turns the names back through GHTool.GetEnum
	/// and takes each profile's index from its own data.
	/// </summary>
	public string GetJSONString(){
		Dictionary<string,object> serial = new Dictionary<string, object> ();
		Dictionary<string,object> userboss = new Dictionary<string, object> ();
		// Each profile contributes the dictionary from its own GetSaveDictionary. The outer key is
		// only a label, because loading takes the index from inside the profile data.
		foreach (var bossCusKey in allUserBossCustomizations.Keys){
			userboss [bossCusKey + string.Empty] = allUserBossCustomizations [bossCusKey].GetSaveDictionary ();
		}

		// Each block below copies one flag dictionary into a string-keyed one, since a JSON object
		// can only have string member names.
		Dictionary<string,object> beardbought = new Dictionary<string, object> ();
		foreach (var key in beardBoughtStates.Keys){
			beardbought [key + string.Empty] = beardBoughtStates [key];
		}

		Dictionary<string,object> beardnew = new Dictionary<string, object> ();
		foreach (var key in beardNewStates.Keys){
			beardnew [key + string.Empty] = beardNewStates [key];
		}

		Dictionary<string,object> bossbasebought = new Dictionary<string, object> ();
		foreach (var key in bossBaseBoughtStates.Keys){
			bossbasebought [key + string.Empty] = bossBaseBoughtStates [key];
		}

		Dictionary<string,object> bossbasenew = new Dictionary<string, object> ();
		foreach (var key in bossBaseNewStates.Keys){
			bossbasenew [key + string.Empty] = bossBaseNewStates [key];
		}

		Dictionary<string,object> clothingBought = new Dictionary<string, object> ();
		foreach (var key in clothingBoughtStates.Keys){
			clothingBought [key + string.Empty] = clothingBoughtStates [key];
		}

		Dictionary<string,object> clothingNew = new Dictionary<string, object> ();
		foreach (var key in clothingNewStates.Keys){
			clothingNew [key + string.Empty] = clothingNewStates [key];
		}

		Dictionary<string,object> shoeBought = new Dictionary<string, object> ();
		foreach (var key in shoeBoughtStates.Keys){
			shoeBought [key + string.Empty] = shoeBoughtStates [key];
		}

		Dictionary<string,object> shoeNew = new Dictionary<string, object> ();
		foreach (var key in shoeNewStates.Keys){
			shoeNew [key + string.Empty] = shoeNewStates [key];
		}

		Dictionary<string,object> eyebought = new Dictionary<string, object> ();
		foreach (var key in eyeBoughtStates.Keys){
			eyebought [key + string.Empty] = eyeBoughtStates [key];
		}

		Dictionary<string,object> eyenew = new Dictionary<string, object> ();
		foreach (var key in eyeNewStates.Keys){
			eyenew [key + string.Empty] = eyeNewStates [key];
		}

		Dictionary<string,object> glassesbought = new Dictionary<string, object> ();
		foreach (var key in glassesBoughtStates.Keys){
			glassesbought [key + string.Empty] = glassesBoughtStates [key];
		}

		Dictionary<string,object> glassesnew = new Dictionary<string, object> ();
		foreach (var key in glassesNewStates.Keys){
			glassesnew [key + string.Empty] = glassesNewStates [key];
		}

		Dictionary<string,object> hairbought = new Dictionary<string, object> ();
		foreach (var key in hairBoughtStates.Keys){
			hairbought [key + string.Empty] = hairBoughtStates [key];
		}

		Dictionary<string,object> hairnew = new Dictionary<string, object> ();
		foreach (var key in hairNewStates.Keys){
			hairnew [key + string.Empty] = hairNewStates [key];
		}

		Dictionary<string,object> mouthbought = new Dictionary<string, object> ();
		foreach (var key in mouthBoughtStates.Keys){
			mouthbought [key + string.Empty] = mouthBoughtStates [key];
		}

		Dictionary<string,object> mouthnew = new Dictionary<string, object> ();
		foreach (var key in mouthNewStates.Keys){
			mouthnew [key + string.Empty] = mouthNewStates [key];
		}

		Dictionary<string,object> nosebought = new Dictionary<string, object> ();
		foreach (var key in noseBoughtStates.Keys){
			nosebought [key + string.Empty] = noseBoughtStates [key];
		}

		Dictionary<string,object> nosenew = new Dictionary<string, object> ();
		foreach (var key in noseNewStates.Keys){
			nosenew [key + string.Empty] = noseNewStates [key];
		}

		Dictionary<string,object> hatbought = new Dictionary<string, object> ();
		foreach (var key in hatBoughtStates.Keys){
			hatbought [key + string.Empty] = hatBoughtStates [key];
		}

		Dictionary<string,object> hatnew = new Dictionary<string, object> ();
		foreach (var key in hatNewStates.Keys){
			hatnew [key + string.Empty] = hatNewStates [key];
		}
		// The ten bought and ten new sections go under fixed names that Initialize reads back.
		// Renaming one breaks loading of existing saves, and the bought names in particular are
		// read without a presence check.
		serial ["allUserBossCustomizationsDict"] = userboss;
		serial ["beardBoughtStatesDict"] = beardbought;
		serial ["bossBaseBoughtStatesDict"] = bossbasebought;
		serial ["clothingBoughtStatesDict"] = clothingBought;
		serial ["shoeBoughtStatesDict"] = shoeBought;
		serial ["eyeBoughtStatesDict"] = eyebought;
		serial ["glassesBoughtStatesDict"] = glassesbought;
		serial ["hairBoughtStatesDict"] = hairbought;
		serial ["mouthBoughtStatesDict"] = mouthbought;
		serial ["noseBoughtStatesDict"] = nosebought;
		serial ["hatBoughtStatesDict"] = hatbought;

		serial ["beardNewStatesDict"] = beardnew;
		serial ["bossBaseNewStatesDict"] = bossbasenew;
		serial ["clothingNewStatesDict"] = clothingNew;
		serial ["shoeNewStatesDict"] = shoeNew;
		serial ["eyeNewStatesDict"] = eyenew;
		serial ["glassesNewStatesDict"] = glassesnew;
		serial ["hairNewStatesDict"] = hairnew;
		serial ["mouthNewStatesDict"] = mouthnew;
		serial ["noseNewStatesDict"] = nosenew;
		serial ["hatNewStatesDict"] = hatnew;

		return MiniJSON.Json.Serialize (serial);
	}

	/// <summary>
	/// Must be called once, before the other members. A second call would Add profile and flag keys
	/// that are already present, which Dictionary.Add rejects. When a save is given,
	/// GameModel.instance.playerModel must already be loaded.
	/// </summary>
	public void Initialize(string iJSONString){
		// Dialogue text loads first and does not depend on the save.
		LoadAllBossText ();
		// A null or empty string means there is no save. One profile is built with the
		// true-argument constructor, stored under its own bossIndex and selected directly. The
		// flag dictionaries stay empty here and are filled from catalog defaults afterwards.
		if (iJSONString == null || iJSONString.Length < 1) {
			BossCustomizationProfile newBoss = new BossCustomizationProfile (true);
			allUserBossCustomizations.Add (newBoss.bossIndex, newBoss);
			currentSelectedBoss = newBoss;
		} else {
			// The save is expected to be a JSON object. allUserBossCustomizationsDict and every
			// bought section are indexed directly, so they must exist. Each new-flag section is
			// optional and skipped when absent.
			Dictionary<string,object> json = MiniJSON.Json.Deserialize (iJSONString) as Dictionary<string,object>;

			Dictionary<string,object> userDic = json["allUserBossCustomizationsDict"] as Dictionary<string,object>;
			// Each entry rebuilds a profile from its own dictionary and is keyed by the index
			// stored inside it, not by the JSON key. Two saved profiles with the same index would
			// make Add throw.
			foreach (var key in userDic.Keys){
				var bcp = new BossCustomizationProfile(userDic[key] as Dictionary<string,object>);
				allUserBossCustomizations.Add(bcp.bossIndex, bcp);
			}
			// Selection uses the index stored on the player info. If that index has no profile,
			// currentSelectedBoss is left unchanged.
			SetSelectedBossCustomizationProfile(GameModel.instance.playerModel.playerInfo.lastSelectedBossIndex);

			// Each block reads one category's flags. GetBoolFromDict gets the value and GetEnum
			// maps the name back to an ID. Names with no matching enum member are dropped, so they
			// are absent from the next GetJSONString output.
			Dictionary<string,object> beardBought = json["beardBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in beardBought.Keys){
				var val = GHTool.GetBoolFromDict(key,beardBought);
				var enumVal = GHTool.GetEnum(typeof(BeardID),key);
				if (enumVal != null){
					BeardID bid = (BeardID)enumVal;
					beardBoughtStates.Add(bid, val);
				}
			}

			// New flags are optional in the save. When this section is absent, every beard is
			// recorded as not new later, during catalog loading.
			if (json.ContainsKey("beardNewStatesDict")){
			Dictionary<string,object> beardnew = json["beardNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in beardnew.Keys){
					var val = GHTool.GetBoolFromDict(key,beardnew);
					var enumVal = GHTool.GetEnum(typeof(BeardID), key);
					if (enumVal != null){
						BeardID bid = (BeardID)enumVal;
						beardNewStates.Add(bid, val);
					}
				}
			}

			Dictionary<string,object> bossBaseBought = json["bossBaseBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in bossBaseBought.Keys){
				var val = GHTool.GetBoolFromDict(key,bossBaseBought);
				var enumVal = GHTool.GetEnum(typeof(BossBaseID),key);
				if (enumVal != null){
					BossBaseID bbid = (BossBaseID)enumVal;
					bossBaseBoughtStates.Add(bbid, val);
				}
			}

			if (json.ContainsKey("bossBaseNewStatesDict")){
				Dictionary<string,object> bossBaseNew = json["bossBaseNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in bossBaseNew.Keys){
					var val = GHTool.GetBoolFromDict(key,bossBaseNew);
					var enumVal = GHTool.GetEnum(typeof(BossBaseID),key);
					if (enumVal != null){
						BossBaseID bbid = (BossBaseID)enumVal;
						bossBaseNewStates.Add(bbid, val);
					}
				}
			}


			Dictionary<string,object> clothingBought = json["clothingBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in clothingBought.Keys){
				var val = GHTool.GetBoolFromDict(key,clothingBought);
				var enumVal = GHTool.GetEnum(typeof(ClothingID),key);
				if (enumVal != null){
					ClothingID cid = (ClothingID)enumVal;
					clothingBoughtStates.Add(cid, val);
				}
			}

			if (json.ContainsKey("clothingNewStatesDict")){
				Dictionary<string,object> clothingNew = json["clothingNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in clothingNew.Keys){
					var val = GHTool.GetBoolFromDict(key,clothingNew);
					var enumVal = GHTool.GetEnum(typeof(ClothingID),key);
					if (enumVal != null){
						ClothingID cid = (ClothingID)enumVal;
						clothingNewStates.Add(cid, val);
					}
				}
			}

			Dictionary<string,object> shoeBought = json["shoeBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in shoeBought.Keys){
				var val = GHTool.GetBoolFromDict(key,shoeBought);
				var enumVal = GHTool.GetEnum(typeof(ShoeID),key);
				if (enumVal != null){
					ShoeID sid = (ShoeID)enumVal;
					shoeBoughtStates.Add(sid, val);
				}
			}

			if (json.ContainsKey("shoeNewStatesDict")){
				Dictionary<string,object> shoeNew = json["shoeNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in shoeNew.Keys){
					var val = GHTool.GetBoolFromDict(key,shoeNew);
					var enumVal = GHTool.GetEnum(typeof(ShoeID),key);
					if (enumVal != null){
						ShoeID sid = (ShoeID)enumVal;
						shoeNewStates.Add(sid, val);
					}
				}
			}

			Dictionary<string,object> eyeBought = json["eyeBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in eyeBought.Keys){
				var val = GHTool.GetBoolFromDict(key,eyeBought);
				var enumVal = GHTool.GetEnum(typeof(EyeID),key);
				if (enumVal != null){
					EyeID eid = (EyeID)enumVal;
					eyeBoughtStates.Add(eid, val);
				}
			}

			if (json.ContainsKey("eyeNewStatesDict")){
				Dictionary<string,object> eyeNew = json["eyeNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in eyeNew.Keys){
					var val = GHTool.GetBoolFromDict(key,eyeNew);
					var enumVal = GHTool.GetEnum(typeof(EyeID),key);
					if (enumVal != null){
						EyeID eid = (EyeID)enumVal;
						eyeNewStates.Add(eid, val);
					}
				}
			}

			Dictionary<string,object> glassesBought = json["glassesBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in glassesBought.Keys){
				var val = GHTool.GetBoolFromDict(key,glassesBought);
				var enumVal = GHTool.GetEnum(typeof(GlassesID),key);
				if (enumVal != null){
					GlassesID gid = (GlassesID)enumVal;
					glassesBoughtStates.Add(gid, val);
				}
			}

			if (json.ContainsKey("glassesNewStatesDict")){
				Dictionary<string,object> glassesNew = json["glassesNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in glassesNew.Keys){
					var val = GHTool.GetBoolFromDict(key,glassesNew);
					var enumVal = GHTool.GetEnum(typeof(GlassesID),key);
					if (enumVal != null){
						GlassesID gid = (GlassesID)enumVal;
						glassesNewStates.Add(gid, val);
					}
				}
			}

			Dictionary<string,object> hairBought = json["hairBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in hairBought.Keys){
				var val = GHTool.GetBoolFromDict(key,hairBought);
				var enumVal = GHTool.GetEnum(typeof(HairID),key);
				if (enumVal != null){
					HairID hid = (HairID)enumVal;
					hairBoughtStates.Add(hid, val);
				}
			}

			if (json.ContainsKey("hairNewStatesDict")){
				Dictionary<string,object> hairNew = json["hairNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in hairNew.Keys){
					var val = GHTool.GetBoolFromDict(key,hairNew);
					var enumVal = GHTool.GetEnum(typeof(HairID),key);
					if (enumVal != null){
						HairID hid = (HairID)enumVal;
						hairNewStates.Add(hid, val);
					}
				}
			}

			Dictionary<string,object> mouthBought = json["mouthBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in mouthBought.Keys){
				var val = GHTool.GetBoolFromDict(key,mouthBought);
				var enumVal = GHTool.GetEnum(typeof(MouthID),key);
				if (enumVal != null){
					MouthID mid = (MouthID)enumVal;
					mouthBoughtStates.Add(mid, val);
				}
			}

			if (json.ContainsKey("mouthNewStatesDict")){
				Dictionary<string,object> mouthNew = json["mouthNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in mouthNew.Keys){
					var val = GHTool.GetBoolFromDict(key,mouthNew);
					var enumVal = GHTool.GetEnum(typeof(MouthID),key);
					if (enumVal != null){
						MouthID mid = (MouthID)enumVal;
						mouthNewStates.Add(mid, val);
					}
				}
			}

			Dictionary<string,object> noseBought = json["noseBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in noseBought.Keys){
				var val = GHTool.GetBoolFromDict(key,noseBought);
				var enumVal = GHTool.GetEnum(typeof(NoseID),key);
				if (enumVal != null){
					NoseID nid = (NoseID)enumVal;
					noseBoughtStates.Add(nid, val);
				}
			}

			if (json.ContainsKey("noseNewStatesDict")){
				Dictionary<string,object> noseNew = json["noseNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in noseNew.Keys){
					var val = GHTool.GetBoolFromDict(key,noseNew);
					var enumVal = GHTool.GetEnum(typeof(NoseID),key);
					if (enumVal != null){
						NoseID nid = (NoseID)enumVal;
						noseNewStates.Add(nid, val);
					}
				}
			}

			Dictionary<string,object> hatBought = json["hatBoughtStatesDict"] as Dictionary<string,object>;
			foreach (var key in hatBought.Keys){
				var val = GHTool.GetBoolFromDict(key,hatBought);
				var enumVal = GHTool.GetEnum(typeof(HatID),key);
				if (enumVal != null){
					HatID hid = (HatID)enumVal;
					hatBoughtStates.Add(hid, val);
				}
			}

			if (json.ContainsKey("hatNewStatesDict")){
				Dictionary<string,object> hatNew = json["hatNewStatesDict"] as Dictionary<string,object>;
				foreach (var key in hatNew.Keys){
					var val = GHTool.GetBoolFromDict(key,hatNew);
					var enumVal = GHTool.GetEnum(typeof(HatID),key);
					if (enumVal != null){
						HatID hid = (HatID)enumVal;
						hatNewStates.Add(hid, val);
					}
				}
			}
		}

		// Runs last because it reads the bought and new flags restored above to build each item's
		// state. On first run it fills those flags from the catalog defaults.
		LoadAllBossCustomizationInfo (null);
	}
		
	/// <summary>
	/// Rebuilds the whole catalog from the BossCustomizationInfo text resource, replacing every
	/// per-category info dictionary and the flat list, and merges each row with the saved flags.
	/// Rows are split on newline and the first row is skipped. Columns are read as category, item
	/// name, coin cost, diamond cost, unlock level and a free flag.
	/// </summary>
	void LoadAllBossCustomizationInfo(Dictionary<string,bool> iSavedNewCustomizations){
		allBossVoiceInfo = new Dictionary<BossVoiceID, BossCustomizationInfo>();
		allBossBaseInfo = new Dictionary<BossBaseID, BossCustomizationInfo>();
		allClothingInfo = new Dictionary<ClothingID, BossCustomizationInfo> ();
		allShoeInfo = new Dictionary<ShoeID, BossCustomizationInfo>();
		allBeardInfo = new Dictionary<BeardID, BossCustomizationInfo>();
		allEyeInfo = new Dictionary<EyeID, BossCustomizationInfo>();
		allHairInfo = new Dictionary<HairID, BossCustomizationInfo> ();
		allHatInfo = new Dictionary<HatID, BossCustomizationInfo> ();
		allMouthInfo = new Dictionary<MouthID, BossCustomizationInfo>();
		allNoseInfo = new Dictionary<NoseID, BossCustomizationInfo>();
		allGlassesInfo = new Dictionary<GlassesID, BossCustomizationInfo>();
		allBossCustomizationInfo = new List<BossCustomizationInfo> ();

		// Per-category lists in file order, turned into fixed arrays at the end. A category's enum
		// value must be below CUSTOMIZE_BOSS_CATEGORY_COUNT to index here.
		List<BossCustomizationInfo>[] tempOrder = new List<BossCustomizationInfo>[GHConst.CUSTOMIZE_BOSS_CATEGORY_COUNT];
		for (int i = 0; i < tempOrder.Length; i++){
			tempOrder[i] = new List<BossCustomizationInfo>();
		}

		string path = "Documents/BossCustomizationInfo" ;
		// The path is relative to a Resources folder and carries no file extension.
		TextAsset textAsset = (TextAsset)Resources.Load (path, typeof(TextAsset));
		if (textAsset == null){
			Debug.LogError("Can't load BossCustomizationInfo.txt");
		}
		string text = textAsset.text;
		string[] rows = text.Split ('\n');

		// Index 0 is the header row, so reading starts at 1.
		int rowIndex = 1;
		for (; rowIndex < rows.Length; rowIndex++) {
			var row = rows[rowIndex];
			// Blank lines are skipped, including the empty piece after a final newline.
			if (row.Trim() == string.Empty){
				continue;
			}

			var texts = GHTool.ParseRow(row);
			
			// Repeated header rows and rows with no category are skipped. Rows whose category or
			// item name is not an enum member are skipped below as well.
			if (texts[0].Trim() == "Customization Category" || texts[0].Trim() == string.Empty){
				continue;
			}

			var key = texts[0].Trim();
			var enumVal = GHTool.GetEnum(typeof(BossCustomizationCategory),key);
			if (enumVal == null){
				continue;
			}
			var category = (BossCustomizationCategory)enumVal;
			
			var customName = texts[1].Trim();
			// Costs are parsed as doubles and narrowed to float. The unlock level and free flag
			// must be integers, or Convert throws.
			var costCoin = (float) Convert.ToDouble(texts[2]);
			var costDiamond = (float) Convert.ToDouble(texts[3]);
			var unlockLevel = Convert.ToInt32(texts[4]);

			// Only the value 1 marks the item as free; 0 or any other number leaves it paid.
			var freeCostInt = Convert.ToInt32(texts[5]);
			bool isFreeBought = false;
			if (freeCostInt == 1){
				isFreeBought = true;
			}
			BossCustomizationInfo newBCI = null;
			// One branch per category. Each branch maps the item name to its ID enum, works out
			// the bought and new states, and stores the info under that ID. A second row with the
			// same ID in one category makes Add throw.
			if (category == BossCustomizationCategory.Beard){
				var beardCustom = GHTool.GetEnum(typeof(BeardID), customName);
				if (beardCustom == null){
					continue;
				}
				// Beards, like boss bases, treat a negative unlock level only as a default. A
				// saved flag overrides it, and a missing flag is added with that default so the
				// next save includes it. For example, unlock level -1 with a saved false gives
				// false.
				bool beardBought = false;
				if (unlockLevel < 0){
					beardBought = true;
				}
				if (beardBoughtStates.ContainsKey((BeardID)beardCustom)){
					beardBought = beardBoughtStates[(BeardID)beardCustom];
				} else {
					beardBoughtStates.Add((BeardID)beardCustom,beardBought);
				}

				// A saved new flag is reused; an item absent from the save is recorded as not new.
				bool isNew = false;
				if (beardNewStates.ContainsKey((BeardID)beardCustom)){
					isNew = beardNewStates[(BeardID)beardCustom];
				} else {
					beardNewStates.Add ((BeardID)beardCustom, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, beardBought, 
				                                   unlockLevel,isFreeBought, (BeardID)beardCustom, isNew);
				// Stored under its ID, so lookups by ID reach the same object that the ordered
				// list holds.
				allBeardInfo.Add((BeardID)beardCustom, newBCI);
			} else if (category == BossCustomizationCategory.BossBase){
				var bcc = GHTool.GetEnum(typeof(BossBaseID), customName);
				if (bcc == null){
					continue;
				}
				bool purchased = false;
				if (unlockLevel < 0){
					purchased = true;
				}
				if (bossBaseBoughtStates.ContainsKey((BossBaseID)bcc)){
					purchased = bossBaseBoughtStates[(BossBaseID)bcc];
				} else {
					bossBaseBoughtStates.Add((BossBaseID)bcc, purchased);
				}

				bool isNew = false;
				if (bossBaseNewStates.ContainsKey((BossBaseID)bcc)){
					isNew = bossBaseNewStates[(BossBaseID)bcc];
				} else {
					bossBaseNewStates.Add ((BossBaseID)bcc, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, purchased, 
				                                   unlockLevel,isFreeBought, (BossBaseID)bcc, isNew);
				allBossBaseInfo.Add((BossBaseID)bcc, newBCI);
			} else if (category == BossCustomizationCategory.BossVoice){
				// Voices are always built as bought and not new. They have no flag dictionaries,
				// so nothing about them reaches the save.
				var bccv = GHTool.GetEnum(typeof(BossVoiceID), customName);
				if (bccv == null){
					continue;
				}
				bool isNew = false;
				newBCI = new BossCustomizationInfo(costCoin,costDiamond, true, 
				                                   unlockLevel,isFreeBought, (BossVoiceID)bccv, isNew);
				allBossVoiceInfo.Add((BossVoiceID)bccv, newBCI);
			} else if (category == BossCustomizationCategory.Clothing){
				var clothingCus = GHTool.GetEnum(typeof(ClothingID), customName);
				if (clothingCus == null){
					continue;
				}
				// For clothing and the categories after it, a negative unlock level forces bought
				// to true whatever the save says; otherwise the saved flag is used. An item
				// missing from the save stays false and is not added to the bought dictionary
				// until it is purchased. For example, unlock level -1 with a saved false gives
				// true.
				bool clothingBought = false;
				if (unlockLevel < 0){
					clothingBought = true;
				} else if (clothingBoughtStates.ContainsKey((ClothingID)clothingCus)){
					clothingBought = clothingBoughtStates[(ClothingID)clothingCus];
				}

				bool isNew = false;
				if (clothingNewStates.ContainsKey((ClothingID)clothingCus)){
					isNew = clothingNewStates[(ClothingID)clothingCus];
				} else {
					clothingNewStates.Add ((ClothingID)clothingCus, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, clothingBought, 
				                                   unlockLevel,isFreeBought, (ClothingID)clothingCus, isNew);
				allClothingInfo.Add((ClothingID)clothingCus, newBCI);
			} else if (category == BossCustomizationCategory.Eye){
				var eyeCus = GHTool.GetEnum(typeof(EyeID), customName);
				if (eyeCus == null){
					continue;
				}
				bool eyeBought = false;
				if (unlockLevel < 0){
					eyeBought = true;
				} else if (eyeBoughtStates.ContainsKey((EyeID)eyeCus)){
					eyeBought = eyeBoughtStates[(EyeID)eyeCus];
				}

				bool isNew = false;
				if (eyeNewStates.ContainsKey((EyeID)eyeCus)){
					isNew = eyeNewStates[(EyeID)eyeCus];
				} else {
					eyeNewStates.Add ((EyeID)eyeCus, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, eyeBought, 
				                                   unlockLevel,isFreeBought, (EyeID)eyeCus, isNew);
				allEyeInfo.Add((EyeID)eyeCus, newBCI);
			} else if (category == BossCustomizationCategory.Hair){
				var hairCus = GHTool.GetEnum(typeof(HairID), customName);
				if (hairCus == null){
					continue;
				}
				bool hairBought = false;
				if (unlockLevel < 0){
					hairBought = true;
				} else if (hairBoughtStates.ContainsKey((HairID)hairCus)){
					hairBought = hairBoughtStates[(HairID)hairCus];
				}

				bool isNew = false;
				if (hairNewStates.ContainsKey((HairID)hairCus)){
					isNew = hairNewStates[(HairID)hairCus];
				} else {
					hairNewStates.Add ((HairID)hairCus, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, hairBought, 
				                                   unlockLevel,isFreeBought, (HairID)hairCus, isNew);
				allHairInfo.Add((HairID)hairCus, newBCI);
			} else if (category == BossCustomizationCategory.Hat){
				var hatCus = GHTool.GetEnum(typeof(HatID), customName);
				if (hatCus == null){
					continue;
				}
				bool hatBought = false;
				if (unlockLevel < 0){
					hatBought = true;
				} else if (hatBoughtStates.ContainsKey((HatID)hatCus)){
					hatBought = hatBoughtStates[(HatID)hatCus];
				}

				bool isNew = false;
				if (hatNewStates.ContainsKey((HatID)hatCus)){
					isNew = hatNewStates[(HatID)hatCus];
				} else {
					hatNewStates.Add ((HatID)hatCus, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, hatBought, 
				                                   unlockLevel,isFreeBought, (HatID)hatCus, isNew);
				allHatInfo.Add((HatID)hatCus, newBCI);
			} else if (category == BossCustomizationCategory.Mouth){
				var mouthCus = GHTool.GetEnum(typeof(MouthID), customName);
				if (mouthCus == null){
					continue;
				}
				bool mouthBought = false;
				if (unlockLevel < 0){
					mouthBought = true;
				} else if (mouthBoughtStates.ContainsKey((MouthID)mouthCus)){
					mouthBought = mouthBoughtStates[(MouthID)mouthCus];
				}

				bool isNew = false;
				if (mouthNewStates.ContainsKey((MouthID)mouthCus)){
					isNew = mouthNewStates[(MouthID)mouthCus];
				} else {
					mouthNewStates.Add ((MouthID)mouthCus, isNew);
				}
				
				newBCI = new BossCustomizationInfo(costCoin,costDiamond, mouthBought, 
				                                   unlockLevel,isFreeBought, (MouthID)mouthCus, isNew);
				allMouthInfo.Add((MouthID)mouthCus, newBCI);
			} else if (category == BossCustomizationCategory.Nose){
				var noseCus = GHTool.GetEnum(typeof(NoseID), customName);
				if (noseCus == null){
					continue;
				}
				bool noseBought = false;
				if (unlockLevel < 0){
					noseBought = true;
				} else if (noseBoughtStates.ContainsKey((NoseID)noseCus)){
					noseBought = noseBoughtStates[(NoseID)noseCus];
				}

				bool isNew = false;
				if (noseNewStates.ContainsKey((NoseID)noseCus)){
					isNew = noseNewStates[(NoseID)noseCus];
				} else {
					noseNewStates.Add ((NoseID)noseCus, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, noseBought, 
				                                   unlockLevel,isFreeBought, (NoseID)noseCus, isNew);
				allNoseInfo.Add((NoseID)noseCus, newBCI);
			} else if (category == BossCustomizationCategory.Shoe) {
				var shoeCus = GHTool.GetEnum(typeof(ShoeID), customName);
				if (shoeCus == null){
					continue;
				}
				bool shoeBought = false;
				if (unlockLevel < 0){
					shoeBought = true;
				} else if (shoeBoughtStates.ContainsKey((ShoeID)shoeCus)){
					shoeBought = shoeBoughtStates[(ShoeID)shoeCus];
				}

				bool isNew = false;
				if (shoeNewStates.ContainsKey((ShoeID)shoeCus)){
					isNew = shoeNewStates[(ShoeID)shoeCus];
				} else {
					shoeNewStates.Add ((ShoeID)shoeCus, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, shoeBought, 
				                                   unlockLevel,isFreeBought, (ShoeID)shoeCus, isNew);
				allShoeInfo.Add((ShoeID)shoeCus, newBCI);
			} else if (category == BossCustomizationCategory.Glasses) {
				var glassesCus = GHTool.GetEnum(typeof(GlassesID), customName);
				if (glassesCus == null){
					continue;
				}
				bool glassesBought = false;
				if (unlockLevel < 0){
					glassesBought = true;
				} else if (glassesBoughtStates.ContainsKey((GlassesID)glassesCus)){
					glassesBought = glassesBoughtStates[(GlassesID)glassesCus];
				}

				bool isNew = false;
				if (glassesNewStates.ContainsKey((GlassesID)glassesCus)){
					isNew = glassesNewStates[(GlassesID)glassesCus];
				} else {
					glassesNewStates.Add ((GlassesID)glassesCus, isNew);
				}

				newBCI = new BossCustomizationInfo(costCoin,costDiamond, glassesBought, 
				                                   unlockLevel,isFreeBought, (GlassesID)glassesCus, isNew);
				allGlassesInfo.Add((GlassesID)glassesCus, newBCI);
			} 
			// Every accepted row lands in the flat list and in its category's ordered list;
			// skipped rows reach neither.
			if (newBCI != null){
				allBossCustomizationInfo.Add(newBCI);
				tempOrder[(int)category].Add(newBCI);
			}
	   }

		// Freezes each category's order into the array GetBossCustomizationList returns.
		// Categories with no rows get an empty array.
		for (int i = 0; i < GHConst.CUSTOMIZE_BOSS_CATEGORY_COUNT; i ++){
			List<BossCustomizationInfo> orders = tempOrder[i];
			bossCustomizationInfoOrder[i] = orders.ToArray();
		}

		if (GameModel.isTestMode){
			Debug.Log("Boss Model initilized "+allBossCustomizationInfo.Count+" customziation infos");
		}
	}

	/// <summary>
	/// Builds allBossText from the BossText resource, where rows form groups. A row with an id name
	/// in column 0 starts a group, and later rows with an empty column 0 add lines to it. Columns
	/// from index 3 on hold one line per language, and a non-empty column 2 marks a line kept only
	/// in rated-R mode.
	/// </summary>
	void LoadAllBossText(){
		string bossTextPath = "Documents/BossText" ;
		TextAsset bossTextAsset = (TextAsset)Resources.Load (bossTextPath, typeof(TextAsset));
		if (bossTextAsset == null){
			Debug.LogError("Can't load BossInfo.txt");
		}
		string bossText = bossTextAsset.text;
		string[] bossTextRows = bossText.Split ('\n');

		string row;
		// Index of the first language column; language idx is read from column idx + 3.
		int numExceptEnglish = 3;
		// Id of the group being collected. It is None until the first key row.
		var tempBT = BossTextID.None;
		int tempOrder = 0;

		// One pending list per language for the current group, flushed into allBossText when the
		// next key row arrives or after the loop.
		List<string>[] tempList = new List<string>[GHConst.LANGUAGE_COUNT];
		for (int i = 0; i < GHConst.LANGUAGE_COUNT; i++){
			tempList[i] = new List<string>();
		}

		for (int rowIndex = 1; rowIndex < bossTextRows.Length; rowIndex++) {
			row = bossTextRows[rowIndex];
			if (row.Trim() == string.Empty) {
				continue;
			}

			var valueArray = GHTool.ParseRow(row);
			// Skips repeated header rows and rows whose first language cell is empty, so such rows
			// neither add lines nor start a group.
			if (valueArray[0].Trim() == "TextKey" || valueArray[numExceptEnglish].Trim() == string.Empty) {
				continue;
			}

			var bt = valueArray[0];

			// An empty column 0 marks a continuation row, whose line joins the current group.
			if (bt.Equals(string.Empty)){
				tempOrder++;
			} else {
				// A key row first flushes the previous group into allBossText, one array per
				// language, and clears the lists. On the first key row this stores empty arrays
				// under the None keys. A key that is already present is left as it is.
				for (int i = 0; i < GHConst.LANGUAGE_COUNT; i++){
					var tempKey = GetBossTextKey(tempBT, (Language)i);
					if (allBossText.ContainsKey(tempKey)){
						continue;
					}
					allBossText.Add(tempKey, tempList[i].ToArray());
					tempList[i].Clear();
				}
				// An unknown id name logs a warning, and tempBT keeps its previous value.
				var enumBT = GHTool.GetEnum(typeof(BossTextID), bt);
				if (enumBT == null){
					Debug.LogWarning("can't find "+bt);
				} else {
					tempBT = (BossTextID)enumBT;
				}
				tempOrder = 0;
			}

			// This filter runs after the group switch, so a filtered key row still starts its
			// group but adds no line to it.
			if (!GameModel.IsRatedR() && valueArray[2] != string.Empty){
				continue;
			}

			// Empty language cells are not added, so the arrays for different languages can differ
			// in length. A quote index lines up across languages only when every kept row fills
			// every language cell.
			for (int idx = 0; idx < GHConst.LANGUAGE_COUNT; idx++){
				if (valueArray[idx + numExceptEnglish] != string.Empty){
					tempList[idx].Add(valueArray[idx + numExceptEnglish]);
				}
			}
		}

		// Closes the last text group after the loop, since only a later key row flushes a group.
		// As there, a key already present is skipped.
		for (int idx = 0; idx < GHConst.LANGUAGE_COUNT; idx++){
			if (allBossText.ContainsKey(GetBossTextKey(tempBT, (Language)idx))){
				continue;
			}
			allBossText.Add(GetBossTextKey(tempBT, (Language)idx), tempList[idx].ToArray());
		}

		if (GameModel.isTestMode){
			Debug.Log("Text initialized with "+allBossText.Count+" entries");
		}
	}


	/// <summary>
	/// Builds the allBossText key from the id name, an underscore and the language name; for an id
	/// named A and language B the key is "A_B".
	/// </summary>
	public string GetBossTextKey(BossTextID iBossText, Language iLanguage){
		return iBossText.ToString()+"_"+iLanguage;
	}

	/// <summary>
	/// Returns a random line for the current GameModel.language, or an empty string when the key is
	/// missing or its array is empty. Random.Range with int bounds excludes the upper bound, so the
	/// pick runs from 0 to Length - 1.
	/// </summary>
	public string GetRandomBossText(BossTextID iBossText){
		string textToReturn = string.Empty;

		var textKey = GetBossTextKey (iBossText, GameModel.language);

		if (allBossText.ContainsKey(textKey)){
			string[] textArray = allBossText[textKey];
			if (textArray.Length > 0){
				textToReturn = textArray[UnityEngine.Random.Range (0, textArray.Length)];
			}
		}

		return textToReturn;
	}

	/// <summary>
	/// A direct lookup with no checks. The id must have lines in the current language and iQuoteID
	/// must be below that array's length, otherwise the dictionary or array indexer throws.
	/// </summary>
	public string GetBossText(BossTextID iBossText,int iQuoteID){
		return allBossText[GetBossTextKey(iBossText, GameModel.language)][iQuoteID];
	}
	
	/// <summary>
	/// Catalog dictionaries, one per category. They are replaced on each
	/// LoadAllBossCustomizationInfo call and are null before it runs; only this class can assign
	/// them.
	/// </summary>
	public Dictionary<BossVoiceID,BossCustomizationInfo> allBossVoiceInfo{
		get;
		private set;
	}

	public Dictionary<BossBaseID,BossCustomizationInfo> allBossBaseInfo{
		get;
		private set;
	}



	public Dictionary<ClothingID,BossCustomizationInfo> allClothingInfo{
		get;
		private set;
	}

	public Dictionary<ShoeID,BossCustomizationInfo> allShoeInfo{
		get;
		private set;
	}

	public Dictionary<BeardID,BossCustomizationInfo> allBeardInfo{
		get;
		private set;
	}

	public Dictionary<EyeID,BossCustomizationInfo> allEyeInfo{
		get;
		private set;
	}

	public Dictionary<HairID,BossCustomizationInfo> allHairInfo{
		get;
		private set;
	}

	public Dictionary<HatID,BossCustomizationInfo> allHatInfo{
		get;
		private set;
	}

	public Dictionary<MouthID,BossCustomizationInfo> allMouthInfo{
		get;
		private set;
	}

	public Dictionary<NoseID,BossCustomizationInfo> allNoseInfo{
		get;
		private set;
	}

	public Dictionary<GlassesID,BossCustomizationInfo> allGlassesInfo{
		get;
		private set;
	}

	/// <summary>
	/// Every catalog item in file order across all categories, voices included.
	/// </summary>
	public List<BossCustomizationInfo> allBossCustomizationInfo{
		get;
		private set;
	}
	

	/// <summary>
	/// Returns the stored array itself, so changes to its elements are seen by every caller. The
	/// category's enum value must be a valid index.
	/// </summary>
	public BossCustomizationInfo[] GetBossCustomizationList(BossCustomizationCategory category){
		return bossCustomizationInfoOrder[(int)category];
	}
	
	/// <summary>
	/// Returns the same value as GetTotalBossCustomizationProfiles.
	/// </summary>
	public int GetBossCustomizationCount(){
		return allUserBossCustomizations.Count;
	}

	public BossCustomizationProfile GetCurrentBossCustomizationProfile(){
		return currentSelectedBoss;
	}

	/// <summary>
	/// Returns null for an index with no profile rather than throwing.
	/// </summary>
	public BossCustomizationProfile GetBossCustomizationProfile(int index){
		BossCustomizationProfile bcp;
		allUserBossCustomizations.TryGetValue (index, out bcp);
		return bcp;
	}

	public int GetTotalBossCustomizationProfiles(){
		return allUserBossCustomizations.Count;
	}

	//returns the new profile created.
	public BossCustomizationProfile AddNewCustomizationProfile(bool selectNewProfile){
		// Marks the boss model as needing a save before creating the profile. The new profile is
		// built with the false-argument constructor and takes the current count as its index, so
		// with profiles 0, 1 and 2 it becomes 3. Add throws if that index is already taken.
		GameModel.instance.saveModel.SetNeedToSaveBossModel ();
		BossCustomizationProfile bcp = new BossCustomizationProfile (false);
		bcp.UpdateIndex (allUserBossCustomizations.Count);
		allUserBossCustomizations.Add (bcp.bossIndex, bcp);
		if (selectNewProfile) {
			currentSelectedBoss = bcp;
		}
		return bcp;
	}

	/// <summary>
	/// An unknown index is ignored and the current selection is kept.
	/// </summary>
	public void SetSelectedBossCustomizationProfile(int bossIndex){
		if (allUserBossCustomizations.ContainsKey(bossIndex)){
			allUserBossCustomizations.TryGetValue(bossIndex, out currentSelectedBoss);
		}
	}

	//returns true if purchase successful, false otherwise
	public bool PurchaseCustomization(BossCustomizationInfo iBCI, bool iInstantDiamondBuy){
		// Refuses items that are already bought. Otherwise one payment path is chosen: an instant
		// buy uses GetInstantDiamondBuyCost, a diamond-priced item uses costDiamond, and anything
		// else uses costCoin. The first argument to CheckIfHaveEnoughToSpend is true for diamonds,
		// and currency is spent only when that check passes.
		if (iBCI.isBought){
			print ("Already Bought");
			return false;
		}
		
		bool purchaseSuccessful = false;
		// The instant buy is checked first, so it applies even to coin-priced items.
		if (iInstantDiamondBuy) {
			purchaseSuccessful = IAPModel.instance.CheckIfHaveEnoughToSpend (true, iBCI.GetInstantDiamondBuyCost(),
			                                                                      IAPConvertType.BossCustomization, iBCI.bossCustomizationCategory.ToString ());
			if (purchaseSuccessful) {
				GameModel.instance.SpendDiamonds (iBCI.GetInstantDiamondBuyCost());
			}
		}
		else if (iBCI.IsCostDiamonds()) {
			purchaseSuccessful = IAPModel.instance.CheckIfHaveEnoughToSpend (true, iBCI.costDiamond,
			                                                                      IAPConvertType.BossCustomization, iBCI.bossCustomizationCategory.ToString ());
			if (purchaseSuccessful) {
				GameModel.instance.SpendDiamonds (iBCI.costDiamond);
			}
		} else {
			purchaseSuccessful = IAPModel.instance.CheckIfHaveEnoughToSpend (false, iBCI.costCoin,
			                                                                      IAPConvertType.BossCustomization, iBCI.bossCustomizationCategory.ToString ());
			if (purchaseSuccessful) {
				GameModel.instance.SpendCoins (iBCI.costCoin);
			}
		}
		
		
		//actual purchaze
		if (purchaseSuccessful) {
			// On success the info is marked bought, and an instant buy also unlocks it. The
			// matching bought dictionary is then set to true through the indexer, which adds the
			// key if catalog loading did not. Voices have no case, so their purchases are not
			// recorded for saving.
			iBCI.BuyCustomization();

			if (iInstantDiamondBuy){
				iBCI.UnlockCustomization();
			}

			switch (iBCI.bossCustomizationCategory){
			case BossCustomizationCategory.Beard:
				beardBoughtStates[iBCI.GetBeardID()] = true;
				break;
			case BossCustomizationCategory.BossBase:
				bossBaseBoughtStates[iBCI.GetBossBaseID()] = true;
				break;
			case BossCustomizationCategory.Eye:
				eyeBoughtStates[iBCI.GetEyeID()] = true;
				break;
			case BossCustomizationCategory.Clothing:
				clothingBoughtStates[iBCI.GetClothingID()] = true;
				break;
			case BossCustomizationCategory.Glasses:
				glassesBoughtStates[iBCI.GetGlassesID()] = true;
				break;
			case BossCustomizationCategory.Hair:
				hairBoughtStates[iBCI.GetHairID()] = true;
				break;
			case BossCustomizationCategory.Hat:
				hatBoughtStates[iBCI.GetHatID()] = true;
				break;
			case BossCustomizationCategory.Mouth:
				mouthBoughtStates[iBCI.GetMouthID()] = true;
				break;
			case BossCustomizationCategory.Nose:
				noseBoughtStates[iBCI.GetNoseID()] = true;
				break;
			case BossCustomizationCategory.Shoe:
				shoeBoughtStates[iBCI.GetShoeID()] = true;
				break;

			}
		}

		// False when the balance check failed, and in that case nothing has been changed.
		return purchaseSuccessful;
	}
	
}
