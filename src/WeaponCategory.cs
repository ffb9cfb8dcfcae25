/// <summary>
/// Weapon categories: Office is 0, Knife is 1, Gun is 2, Explosive is 3 and Magic is 4.
/// </summary>
public enum WeaponCategory
{
    Office = 0,
    Knife,
    Gun,
    Explosive,
    Magic,
}
