/// <summary>
/// Video reward kinds: None is 0, Coins is 1 and Diamonds is 2.
/// </summary>
public enum VideoRewardType
{
    None = 0,
    Coins,
    Diamonds
}
