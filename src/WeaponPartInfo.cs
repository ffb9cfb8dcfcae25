using UnityEngine;

/// <summary>
/// One kind of weapon part and how many of it the player holds. A part can be bought for
/// diamonds and sold for coins.
/// </summary>
public class WeaponPartInfo {
	public delegate void WeaponPartCountChangedDelegate(WeaponPartID iWeaponPartID, int iCount);
	public static WeaponPartCountChangedDelegate weaponPartCountChangedDelegate;

	public WeaponPartID weaponPartID{get; private set;}
	public int count{get; private set;}
	public float sellPrice{get; private set;}
	private float diamondCost;

	public WeaponPartInfo(WeaponPartID iWeaponPartID, int iCount, float iSellPrice, float iDiamondCost){
		weaponPartID = iWeaponPartID;
		count = iCount;
		sellPrice = iSellPrice;
		diamondCost = iDiamondCost;
	}

	public float GetWeaponPartDiamondCost(){
		return diamondCost;
	}

	public string GetDisplayName(){
		return weaponPartID.ToString();
	}

	/// <summary>
	/// A negative amount takes parts away; the count never goes below zero.
	/// </summary>
	public void ChangeCount(int iAmount){
		count = Mathf.Max(0, count + iAmount);
		if (weaponPartCountChangedDelegate != null){
			weaponPartCountChangedDelegate(weaponPartID, count);
		}
	}
}
