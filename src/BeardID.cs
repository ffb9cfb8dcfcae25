using UnityEngine;

/// <summary>
/// None = 0 means the boss is clean shaven.
/// </summary>
public enum BeardID
{
	None = 0,
	JoeBeard,
	Goatee,
	Moustache,
	FullBeard,
	Stubble,
	Sideburns,
}
