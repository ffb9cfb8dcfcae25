/*
 * Holds one skin's fixed data, set once by the constructor, and tells whether the player's level
 * is still too low for it.
 */
using UnityEngine;

public class SkinInfo {

	public SkinInfo(SkinID iSkinID, SkinCategory iSkinCategory, float iSkinCost, string[] iSkinName, int iLevelToUnlock, bool iIsSeventeenPlus)
	{
		skinID = iSkinID;
		skinCategory = iSkinCategory;
		skinCost = iSkinCost;
		skinName = iSkinName;
		levelToUnlock = iLevelToUnlock;
		isSeventeenPlus = iIsSeventeenPlus;
	}
	
	public SkinID skinID {get; private set;}
	public SkinCategory skinCategory {get; private set;}
	public float skinCost {get; private set;}
	public string[] skinName {get; private set;}
	public int levelToUnlock {get; private set;}
	public bool isSeventeenPlus {get; private set;}
	
	public bool IsSkinLocked()
	{
		// For example, a skin with levelToUnlock 5 is locked at level 4 and open at level 5.
		return levelToUnlock > GameModel.instance.playerModel.playerInfo.GetLevel();
	}
}
