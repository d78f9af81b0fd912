/// <summary>
/// Kinds of single row: promo, membership promo or power-up; Promo is 0.
/// </summary>
public enum SingleRowType
{
    Promo,
    MembershipPromo,
    Powerup,
}
