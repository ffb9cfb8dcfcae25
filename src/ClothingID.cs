using UnityEngine;

/// <summary>
/// None = 0 means no clothing is worn.
/// </summary>
public enum ClothingID
{
	None = 0,
	JoeSuit,
	BlackSuit,
	TShirt,
	Hoodie,
	Tuxedo,
	Overalls,
	Hawaiian,
	Tracksuit,
}
