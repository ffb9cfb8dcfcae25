using UnityEngine;

/// <summary>
/// Game-wide constants.
/// </summary>
public class GHConst
{
	// Far outside every camera: objects parked here are out of view without being deactivated.
	public static readonly Vector3 POS_OFF_SCREEN = new Vector3(3000f, 3000f, 0f);

	public const string TAG_BODY_PART = "BodyPart";
	public const string TAG_WALL = "Wall";

	// Sprite tints: a hidden sprite keeps its colour with alpha 0.
	public static readonly Color COLOR_REGULAR = new Color(1f, 1f, 1f, 1f);
	public static readonly Color COLOR_HIDDEN = new Color(1f, 1f, 1f, 0f);

	public const string EZ_TEXT_WHITE = "[#FFFFFF]";

	// Languages with a column in the text tables: English to Spanish.
	public const int LANGUAGE_COUNT = 9;

	public const int IAP_TYPE_COUNT = 12;
	public const int CUSTOMIZE_BOSS_CATEGORY_COUNT = 11;
	public const int BOSS_VOICE_COUNT = 3;
	// WeaponPartID slots: nil (0) and the parts 1 to 9.
	public const int WEAPON_PART_ID_COUNT = 10;

	public const int LEVEL_TO_BE_SHOWN_MULTIPLIER = 2;
	public const int LEVEL_TO_SHOW_LEVEL_UP_PANEL = 2;
	public const int LEVEL_TO_UNLOCK_OBJECTIVES = 3;
	public const int LEVEL_TO_BE_SHOWN_EVERYPLAY = 5;
}
