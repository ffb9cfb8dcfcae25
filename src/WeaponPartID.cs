/// <summary>
/// The parts that parts-made weapons are assembled from. nil (0) is no part at all, as an unset
/// selection reads; none marks an empty part slot of a weapon. Real parts run from 1 up.
/// </summary>
public enum WeaponPartID
{
	none = -1,
	nil = 0,
	Gear,
	Spring,
	Screw,
	Battery,
	Blade,
	Barrel,
	Fuse,
	Chip,
	Magnet,
}
