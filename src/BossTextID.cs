using UnityEngine;

/// <summary>
/// Keys of the boss's lines in Documents/BossText. None holds the lines above the first key.
/// </summary>
public enum BossTextID
{
	None = 0,
	NotDead,
	NoMoreRevive,
}
