/// <summary>
/// A round is either normal or bonus; Normal is the default, 0.
/// </summary>
public enum RoundType
{
    Normal,
    Bonus,
}
