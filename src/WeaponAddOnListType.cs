/// <summary>
/// Add-on list kinds; GunClips, at 0, is the only member.
/// </summary>
public enum WeaponAddOnListType
{
    GunClips = 0,
}
