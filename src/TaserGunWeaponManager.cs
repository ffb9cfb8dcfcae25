/*
 * Adds nothing to the gun manager it extends.
 */
using UnityEngine;

public class TaserGunWeaponManager : GunWeaponManager {
}
