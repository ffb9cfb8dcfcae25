using UnityEngine;

/// <summary>
/// The tabs of the main menu.
/// </summary>
public enum HUDTab
{
	Weapon = 0,
	Boss,
	Stage,
	Store,
}
