using UnityEngine;

/// <summary>
/// The faces the boss can make.
/// </summary>
public enum BossExpression
{
	Normal = 0,
	Surprised,
	Sad,
	Rage,
	Laugh,
	Puke,
	Dead,
}
