/// <summary>
/// Four chest kinds, Bronze, Silver, Golden, then Powerup, valued 0 to 3.
/// </summary>
public enum ChestType
{
    Bronze,
    Silver,
    Golden,
    Powerup,
}
