using UnityEngine;

/// <summary>
/// None = 0 means no glasses are worn.
/// </summary>
public enum GlassesID
{
	None = 0,
	Reading,
	Sunglasses,
	Aviator,
	Nerd,
	Monocle,
	EyePatch,
}
