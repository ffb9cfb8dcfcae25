using UnityEngine;

/// <summary>
/// None = 0 means no eyes are drawn.
/// </summary>
public enum EyeID
{
	None = 0,
	JoeEye,
	Eye2,
	Eye3,
	Eye4,
	Eye5,
	Eye6,
}
