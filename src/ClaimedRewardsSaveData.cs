/*
 * Holds a list of reward strings for saving, and HasData reports whether the list has any entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClaimedRewardsSaveData
{

  public List<string> rewards;

  public ClaimedRewardsSaveData(List<string> rewards)
  {
    this.rewards = rewards;
  }

  public bool HasData()
  {
    // Throws if rewards is null. An empty list returns false.
    return rewards.Count > 0;
  }

}
