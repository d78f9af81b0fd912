/// <summary>
/// Power-ups of every machine, prefixed by game (UC, CP, AW, HH). Saves key the stock by member
/// name; the version 1 save format stored it by number, and CollectType shares these numbers.
/// </summary>
public enum PowerupType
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
}
