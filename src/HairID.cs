using UnityEngine;

/// <summary>
/// None = 0 means the boss is bald.
/// </summary>
public enum HairID
{
	None = 0,
	JoeHair,
	JoesDad,
	Mohawk,
	Afro,
	Ponytail,
	Spiky,
	Mullet,
}
