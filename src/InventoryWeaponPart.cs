/*
 * Holds one weapon part slot's count label, sprite, button and part ID.
 */
using UnityEngine;

public class InventoryWeaponPart:MonoBehaviour
{

	public SpriteText partCountText;

	public tk2dSprite partSprite;

	public tk2dButton partButton;

	#region Properties

	public WeaponPartID weaponPartID { get; set; }

	#endregion

}
