/// <summary>
/// Four game kinds, UFOCatcher through HoopHero, valued 0 to 3 by order.
/// </summary>
public enum GameType
{
    UFOCatcher,
    CoinPusher,
    AlienWhacker,
    HoopHero,
}
