/// <summary>
/// Four skin categories, Category0 through Category3, numbered 0 to 3.
/// </summary>
public enum SkinCategory
{
    Category0 = 0,
    Category1,
    Category2,
    Category3
}
