/// <summary>
/// Names two bundle kinds, Starter and Giveaway, valued 0 and 1.
/// </summary>
public enum BundleType
{
    Starter,
    Giveaway,
}
