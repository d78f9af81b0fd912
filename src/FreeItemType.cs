/// <summary>
/// The kind of item a promo or a membership hands out for free.
/// </summary>
public enum FreeItemType
{
    Coin,
    Chest,
}
