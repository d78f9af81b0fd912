/*
 * Plain holder that pairs a coin balance with a restock timer value for saving.
 */
using UnityEngine;

public class CoinSaveData {

  public int coins;
  public float coinRestockTimer;

  public CoinSaveData(int coins, float coinRestockTimer)
  {
    this.coins = coins;
    this.coinRestockTimer = coinRestockTimer;
  }
}
