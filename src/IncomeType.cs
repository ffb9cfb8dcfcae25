/*
 * Income sources: None is 0, and the rest are numbered 1 through 10 in declaration order.
 */
using UnityEngine;

public enum IncomeType
{
	None = 0,
	Ads,
	IAP,
	Objective,
	LevelUp,
	ScratchGameFreePlay,
	ScratchGamePaidPlay,
	Crown,
	Weapon,
	SellWeaponPart,
	Tester,
}
