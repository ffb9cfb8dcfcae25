using UnityEngine;

/// <summary>
/// The sounds the boss makes along with an expression.
/// </summary>
public enum BossSound
{
	Ah = 0,
	LongLaugh,
	Puke,
}
