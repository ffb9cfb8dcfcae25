/// <summary>
/// In-app purchase items: six coin entries numbered 0–5, then six diamond entries numbered 6–11.
/// </summary>
public enum IAPItem
{
	coins1 = 0,
	coins2,
	coins3,
	coins4,
	coins5,
	coins6,

	diamonds1,
	diamonds2,
	diamonds3,
	diamonds4,
	diamonds5,
	diamonds6,
}
