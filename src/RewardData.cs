/*
 * Accumulates game rewards in a sorted dictionary keyed by each reward's key, summing amounts when
 * a key is added again. It also records a starting coin count.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameRewardDataPair
{
  public GameRewardData gameReward;
  public int amount;

  public GameRewardDataPair(GameRewardData gameReward, int amount)
  {
    this.gameReward = gameReward;
    this.amount = amount;
  }
}

[System.Serializable]
public class RewardData
{
  /// <summary>
  /// A SortedDictionary makes iteration run in key order.
  /// </summary>
  public System.Collections.Generic.SortedDictionary<string, GameRewardDataPair> rewardTable;
  public int startingCoins;

  public RewardData()
  {
    rewardTable = new System.Collections.Generic.SortedDictionary<string, GameRewardDataPair>();
  }

  public int GetRewardAmount(string rewardKey)
  {
    // A missing key returns 0 instead of throwing.
    if (rewardTable.ContainsKey(rewardKey))
    {
      return rewardTable[rewardKey].amount;
    }

    return 0;
  }

  /// <summary>
  /// amount defaults to 1, so a call with only the reward adds one unit.
  /// </summary>
  public void AddGameReward(GameRewardData gameReward, int amount = 1)
  {
    Debug.Log("Adding game reward data: " + amount + " " + gameReward.rewardName
      + " with key " + gameReward.key);
    
    if (rewardTable.ContainsKey(gameReward.key))
    {
      // The pair is a class, so this updates the stored entry in place. Adding 2 and then 3 for
      // one key gives 5, and the first gameReward object is kept.
      rewardTable[gameReward.key].amount += amount;
    } else
    {
      rewardTable[gameReward.key] = new GameRewardDataPair(gameReward, amount);
    }
  }
}
