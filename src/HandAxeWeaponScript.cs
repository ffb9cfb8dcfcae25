using UnityEngine;

/// <summary>
/// Melee weapon swung by drag that keeps count of its boss hits for the effects of its kind.
/// </summary>
public class HandAxeWeaponScript : MeleeWeaponScript
{
	protected int hitCount = 0;
}
