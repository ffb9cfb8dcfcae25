/// <summary>
/// Reward identifiers: None is 0, then Coins, Diamonds, Hearts, WeaponPart and JoeBadge take 1–5.
/// </summary>
public enum RewardID
{
	None = 0,
	Coins,
	Diamonds,
	Hearts,
	WeaponPart,
	JoeBadge,
}
