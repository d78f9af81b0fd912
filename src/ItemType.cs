/// <summary>
/// Five shop item kinds, Coin, Chest, Membership, Powerup and Promo, valued 0 to 4.
/// </summary>
public enum ItemType
{
    Coin,
    Chest,
    Membership,
    Powerup,
    Promo,
}
