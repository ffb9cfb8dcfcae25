/*
 * Reads a skin table from a Resources text asset and keeps each row both in a dictionary keyed by
 * SkinID and in per-category arrays in file order. Initialize must run before the accessors, since
 * it fills both stores and subscribes to XP changes. When the player levels up,
 * skinUnlockedDelegate fires for every skin whose unlock level equals the new level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SkinModel : MonoBehaviour
{
	public SkinModel.SkinUnlockedDelegate skinUnlockedDelegate = null;
	
	public Dictionary<SkinID, SkinInfo> allSkinInfo = new Dictionary<SkinID, SkinInfo>();
	/// <summary>
	/// One slot per category, indexed by the category's integer value, so only categories 0 to 3
	/// fit.
	/// </summary>
	private SkinInfo[][] skinInfoOrder = new SkinInfo[4][];	

	
	// <><><><><><><><><><><><><><><><><><><> //
	// INITIALIZE //
	// <><><><><><><><><><><><><><><><><><><> //

    public void Initialize(SaveFile iSaveFile)
	{

		LoadAllSkinInfo();

		PlayerInfo.updateXPDelegate += HandlePlayerXPChange;

	} // Initialize
	
	
	// <><><><><><SKIN INFO ACCESSORS><><><><><> //
	
	public SkinInfo[] GetSkinInfos()
	{
		
		// Array order follows dictionary enumeration, not the file's row order.
		SkinInfo[] skinInfoArray = new SkinInfo[allSkinInfo.Count];

		int index = 0;
		foreach(KeyValuePair<SkinID, SkinInfo> info in allSkinInfo)
		{
			skinInfoArray[index] = info.Value;
			index++;
		}
		
		return skinInfoArray;
		
	}
	
	public SkinInfo GetSkinInfo(SkinID iSkinID)
	{
		
		// Throws KeyNotFoundException for an ID whose row was skipped or absent.
		return allSkinInfo[iSkinID];
		
	}
	
	public SkinInfo[] GetSkinList(SkinCategory iCategory)
	{

		return skinInfoOrder[(int)iCategory];

	}
	
	
	protected void HandlePlayerXPChange(float iXP, string OldRank, bool iHasLeveledUp, bool iHasNewRank)
	{
		// Matching the exact current level means each skin is announced only on the level-up that
		// reaches it; several skins sharing that level each fire separately.
		if(!iHasLeveledUp) return;
		
		foreach(KeyValuePair<SkinID, SkinInfo> info in allSkinInfo)
		{
			if(info.Value.levelToUnlock == GameModel.instance.playerModel.playerInfo.GetLevel())
			{
				if (skinUnlockedDelegate != null)
					skinUnlockedDelegate(info.Value.skinID);
			}
		}
	}
	
	
	// <><><><><><><><><><><><><><><><><><><> //
	// LOAD ALL SKIN INFO //
	// <><><><><><><><><><><><><><><><><><><> //
	
	private void LoadAllSkinInfo()
	{
		
		
		//read the skin table from Resources folder
		string textFile = "Documents/SkinInfo";
		TextAsset t = (TextAsset)Resources.Load(textFile, typeof(TextAsset));

		if(t == null)
			Debug.LogError("Can't load WeaponInfo.txt");
		string text = t.text;
		
		//break the string into lines at "line breaks"
		string[] stringArray = text.Split ('\n');
		
		string stringOut; 
		
		List<SkinInfo>[] skinInfoLists = new List<SkinInfo>[4];
		for (int i = 0; i < skinInfoLists.Length; i++)
		{
			skinInfoLists[i] = new List<SkinInfo>();
		}
		      
		// Starting at 1 skips the header row.
		for (int i =1;i<stringArray.Length;i++)
	    {
			stringOut = stringArray[i];
			if(stringOut.Trim() == string.Empty) 
			{
				continue;
			}
			
			string[] parameter = GHTool.ParseRow(stringOut);
			// A first column of "*" or blank marks a comment row.
			if(parameter[0].Trim() == "*" || parameter[0].Trim() == string.Empty)
			{
				continue;
			}

			//SkinID
			string skinIDString = parameter[0].Trim();
			object tempObject = GHTool.GetEnum(typeof(SkinID), skinIDString);
			// Unknown skin or category names drop the whole row silently.
			if(tempObject == null)
			{
				continue;
			}
			SkinID skinID = (SkinID)tempObject;
			
			//SkinCategory
			string skinCategoryString = parameter[1].Trim();
			tempObject = GHTool.GetEnum(typeof(SkinCategory), skinCategoryString);
			if(tempObject == null)
			{
				continue;
			}
			SkinCategory skinCategory = (SkinCategory)tempObject;

			//Cost
			float cost = (float)Convert.ToDouble(parameter[2]);
			
			int levelToUnlock = Convert.ToInt32(parameter[3]);

			// Column 4 is read as a number first, so "0" gives false and any other integer true.
			bool isSeventeenPlus = Convert.ToBoolean(Convert.ToInt16(parameter[4]));
			if(isSeventeenPlus)
			{
				Debug.Log(skinID + " is seventeen plus");
			}
			
			//Name
			int nameIndex = 5;
			// Names start at column 5, one per language, so each row needs 5 + LANGUAGE_COUNT
			// columns.
			string[] skinName = new string[GHConst.LANGUAGE_COUNT];
			skinName[0] = parameter[nameIndex].Trim();
			for(int j = 1; j < GHConst.LANGUAGE_COUNT; j++)
			{
				skinName[j] = parameter[j+nameIndex].Trim();
			}
            
            
		    SkinInfo skinInfo = new SkinInfo(skinID, 
			                                 skinCategory, 
		                                     cost,
			                                 skinName,
											 levelToUnlock,
											 isSeventeenPlus);
			 
		    // A repeated SkinID makes Add throw, ending the load partway.
		    allSkinInfo.Add(skinID, skinInfo);
			skinInfoLists[(int)skinCategory].Add(skinInfo);
			
		} // for
		
		// Per-category lists become fixed arrays once, after every row is read.
		for (int i = 0; i < skinInfoOrder.Length; i++)
			{
				List<SkinInfo> tempList = skinInfoLists[i];
				skinInfoOrder[i] = tempList.ToArray();
			}

	} // LoadAllSkinInfo
	
	public void PrintAllSkins()
	{

		foreach(KeyValuePair<SkinID, SkinInfo> info in allSkinInfo)
		{
			print(info.Key + ": " + info.Value.skinName + " --- " + info.Value.skinCategory + " --- " + info.Value.skinCost);
		}

	} // PrintAllSkins

	public delegate void SkinUnlockedDelegate(SkinID skinID);

} // SkinModel
