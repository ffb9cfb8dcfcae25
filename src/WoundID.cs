using UnityEngine;

/// <summary>
/// The mark a weapon leaves on the boss. NoWound = 0 leaves none.
/// </summary>
public enum WoundID
{
	NoWound = 0,
	Bruise,
	Cut,
	Swollen,
}
