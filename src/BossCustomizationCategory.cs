using UnityEngine;

/// <summary>
/// The values index the boss model's per-category lists, so there are
/// GHConst.CUSTOMIZE_BOSS_CATEGORY_COUNT of them, from 0.
/// </summary>
public enum BossCustomizationCategory
{
	BossBase = 0,
	Clothing,
	Shoe,
	Hat,
	Beard,
	Eye,
	Hair,
	Mouth,
	Nose,
	Glasses,
	BossVoice,
}
