/*
 * Asset listing prize items with integer chance weights. It picks one by weighted random draw,
 * either from all items or only from those marked isPrize. Both draws use totals cached by
 * RecalculateTotal, so it must be called after the list or any weight changes.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class PrizeItemData : ScriptableObject {

  public List<PrizeItem> itemList;

  public bool isLoaded = false;

  public int totalChance = 0;
  public int totalPrizeChance = 0;

  public PrizeItem RandomItem()
  {
    // The int overload excludes the upper bound, so rand is in [0, totalChance). With chances 3
    // and 5, rand 0 to 2 picks the first item and 3 to 7 picks the second.
    int rand = Random.Range(0, totalChance);
	
    for (int i = 0; i < itemList.Count; i++)
		{
			PrizeItem item = itemList[i];
      
      // Subtracting each weight walks through the cumulative ranges. The item that takes rand
      // below zero owns the drawn value.
      rand -= item.chance;
    
      // Items with zero chance are never returned.
      if (item.chance > 0 && rand < 0)
        return item;
		}

    // Reached when the list is empty or the weights add up to nothing, since Random.Range(0, 0)
    // returns 0.
    return null;
  }

  public PrizeItem RandomPrize()
  {
    // Same weighted walk as RandomItem, but both the range and the subtraction cover only isPrize
    // items. With prize weights 2 and 6, rand 0 to 1 picks the first and 2 to 7 the second.
    int rand = Random.Range(0, totalPrizeChance);
    
    for (int i = 0; i < itemList.Count; i++)
		{
		  PrizeItem item = itemList[i];

      if (item.isPrize)
      {
        rand -= item.chance;
    
        if (item.chance > 0 && rand < 0)
          return item;
      }
		}

    return null;
  }

  public GameObject PrizeForKey(string key)
  {
    foreach (PrizeItem item in itemList)
    {
      // Returns the first item with a matching key. Throws if that item has no itemObject.
      if (item.key == key)
        return item.itemObject.gameObject;
    }

    return null;
  }

  public PrizeItem PrizeItemForKey(string key)
  {
    foreach (PrizeItem item in itemList)
    {
      if (item.key == key)
        return item;
    }

    return null;
  }

  public void AddPrizeItem(PrizeItem item)
  {
    itemList.Add(item);
  }

  public void RecalculateTotal()
  {
    // Totals are rebuilt from scratch, so calling this twice gives the same result.
    totalChance = 0;
    for (int i = 0; i < itemList.Count; i++)
		{
		  totalChance += itemList[i].chance;
		}
    
    totalPrizeChance = 0;
    for (int i = 0; i < itemList.Count; i++)
		{
      if (itemList[i].isPrize)
        totalPrizeChance += itemList[i].chance;
		}
	
  }
}
