/*
 * Slash weapon type for the fart weapon that adds nothing to SlashWeaponScript.
 */
using UnityEngine;

public class FartWeaponSlashScript : SlashWeaponScript
{
}
