/*
 * Holds a list of collected prizes for saving, and HasData reports whether the list has any
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrizeSaveData
{
  public List<CollectedPrize> prizes;

  public PrizeSaveData(List<CollectedPrize> prizes)
  {
    this.prizes = prizes;
  }

  public bool HasData()
  {
    return prizes.Count > 0;
  }
}
