/// <summary>
/// Weapon progress states numbered 0–4, from Locked through Assembling, ToBeCollected and Unlocked
/// to Maxed.
/// </summary>
public enum WeaponLevel
{
    Locked,
    Assembling,
	ToBeCollected,
    Unlocked,
    Maxed
}
