using UnityEngine;

/// <summary>
/// None = 0 means no base is set; JoeBase is the starting body.
/// </summary>
public enum BossBaseID
{
	None = 0,
	JoeBase,
	Base2,
	Base3,
	Base4,
	Base5,
}
