/// <summary>
/// Store sections with explicit values: Bank is 0 and Boss is 1.
/// </summary>
public enum StoreCategory
{
    Bank = 0,
    Boss = 1
}
