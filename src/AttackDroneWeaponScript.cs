using UnityEngine;

/// <summary>
/// A drone in the air; a rocket passing through it destroys it with DestroyWeapon.
/// </summary>
public class AttackDroneWeaponScript : WeaponScript
{
}
