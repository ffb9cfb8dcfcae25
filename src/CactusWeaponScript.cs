using UnityEngine;

/// <summary>
/// A cactus set on the stage; it hurts the boss through the base weapon's collision and can be
/// knocked down with DestroyWeapon.
/// </summary>
public class CactusWeaponScript : WeaponScript
{
}
