/*
 * Weapon add-ons: AK47Clip is 0 and FamasClip is 1.
 */
using UnityEngine;

public enum WeaponAddOn
{
    AK47Clip = 0,
    FamasClip
}
