/*
 * Editor-creatable asset that holds one DailyRewardData per day.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class DailyRewardList : ScriptableObject {

  
  public List<DailyRewardData> dailyList;

  private Hashtable rewardDefTable;

  public DailyRewardData GetRewardDataForDay(int day)
  {
    // Days are 1-based: day 1 returns the first entry. Day 0, or a day beyond the list count,
    // throws.
    return dailyList[day-1];
  }
}

[System.Serializable]
public class DailyRewardData
{
  public string description;
  public string rewardString;

  public CellType cellType;
  public string rewardClassKey;
}
