using UnityEngine;

/// <summary>
/// Layer numbers as set on the game objects.
/// </summary>
public class Layer
{
	public const int HUD = 9;
}
