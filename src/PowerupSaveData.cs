/*
 * Copies per-powerup counts from an array indexed by PowerupType into named fields for saving.
 */
using UnityEngine;

public class PowerupSaveData {

  public int UC_InstaPrize;
  public int UC_Magnet;
  public int UC_Bomb;
  public int CP_CoinWall;
  public int CP_Bonus;
  public int CP_Shake;
  public int CP_GiantCoin;
  public int AW_MightyMallet;
  public int AW_LuckyWhacker;
  public int AW_ZeroGravity;

  public PowerupSaveData(int[] powerups)
  {
    // Each field reads the slot at its enum's int value. The array must reach the largest of these
    // values, or an IndexOutOfRangeException is thrown.
    UC_InstaPrize = powerups[(int)PowerupType.UC_InstaPrize];
    UC_Magnet = powerups[(int)PowerupType.UC_Magnet];
    UC_Bomb = powerups[(int)PowerupType.UC_Bomb];
    CP_CoinWall = powerups[(int)PowerupType.CP_CoinWall];
    CP_Bonus = powerups[(int)PowerupType.CP_Bonus];
    CP_Shake = powerups[(int)PowerupType.CP_Shake];
    CP_GiantCoin = powerups[(int)PowerupType.CP_GiantCoin];
    AW_MightyMallet = powerups[(int)PowerupType.AW_MightyMallet];
    AW_LuckyWhacker = powerups[(int)PowerupType.AW_LuckyWhacker];
    AW_ZeroGravity = powerups[(int)PowerupType.AW_ZeroGravity];
  }
}
