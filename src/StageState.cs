/// <summary>
/// Stage progress: Unavailable is -1, Locked is 0, Constructing is 1 and Unlocked is 2.
/// </summary>
public enum StageState
{
	Unavailable = -1,
	Locked = 0,
	Constructing,
	Unlocked,
}
