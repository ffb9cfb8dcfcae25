using UnityEngine;

/// <summary>
/// Named string ids of the localization table; each value is the row id in
/// Documents/Localization, so Localization.GetLocalizedString((int)iSID) gives the same text.
/// </summary>
public enum SID
{
	CUSTOMIZEMENU_LOCKED = 94,
	WEAPONSHOP_BUY_UPPER_KEY = 192,

	Multiplier = 240,
	IAPSalesBlaTxt,
	StoreTitle,
	LevelUpBonus,
	LevelUpCongratulation,
}
