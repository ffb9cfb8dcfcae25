/// <summary>
/// Skin customization choices: none is 0 and Camo1 is 1.
/// </summary>
public enum SkinCustomization
{
	none = 0,

	Camo1
}
