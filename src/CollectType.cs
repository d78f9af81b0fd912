/// <summary>
/// What a reward dialog hands out. The power-up members carry the same numbers as PowerupType, so
/// either enum casts to the other; Coin and Chest come after them.
/// </summary>
public enum CollectType
{
    UC_InstaPrize,
    UC_Magnet,
    UC_Bomb,
    CP_CoinWall,
    CP_Bonus,
    CP_Shake,
    CP_GiantCoin,
    AW_MightyMallet,
    AW_LuckyWhacker,
    AW_ZeroGravity,
    HH_TimeBonus,
    HH_DoublePoint,
    HH_BigHoop,
    Coin,
    Chest,
}
