/// <summary>
/// Reward kinds: Empty is 0, then Coins, Diamonds, WeaponPart, Heart and Xp take 1–5.
/// </summary>
public enum RewardType
{
	Empty = 0,
	Coins,
	Diamonds,
	WeaponPart,
	Heart,
	Xp,
}
