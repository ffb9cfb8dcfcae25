using UnityEngine;

/// <summary>
/// None = 0 means no hat is worn.
/// </summary>
public enum HatID
{
	None = 0,
	BaseballCap,
	Cowboy,
	TopHat,
	Beanie,
	HardHat,
	Fedora,
	Viking,
	Chef,
}
