/// <summary>
/// Shop grid rows hold coins, chests or memberships, valued 0 to 2.
/// </summary>
public enum GridRowType
{
    Coin,
    Chest,
    Membership,
}
