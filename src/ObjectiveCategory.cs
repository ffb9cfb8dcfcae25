/*
 * Objective categories numbered in declaration order from Tutorial at 0 to Level at 16, so
 * inserting a member renumbers every member after it.
 */
using UnityEngine;

public enum ObjectiveCategory
{
    Tutorial = 0, 
    WeaponOffice,
    WeaponGun, 
    WeaponExplosive, 
    WeaponKnife, 
    WeaponMagic, 
    BossCustomization,
    WeaponCustomization,
    WeaponUpgrade,
    BossKill,
    BossWakeUp,
    Money,
    ScratchCard,
    CrownBoss,
    OwnBoss,
    Multiplier,
    Level
}
