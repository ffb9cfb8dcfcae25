/// <summary>
/// Stage identifiers: None is -1, Office is 0, and the remaining stages run from 1 to 7.
/// </summary>
public enum StageID
{
	None = -1,
	Office = 0,
	Tibet,
	Aquarium,
	Russia,
	Secret,
	Gladiator,
	NewYork,
	Temple,
}
