/*
 * Asset that maps each PowerupType to a display name and thumbnail by linear search of a
 * serialized list, plus a shared coin sprite.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class ItemPairList : ScriptableObject {

  [SerializeField] List<ItemPairData> data;

  public Sprite coinSprite;

  /* Returns the corresponding pair data (name, sprite) based on type */
  private ItemPairData PairDataForType(PowerupType type)
  {
    // On duplicate types the first matching entry wins.
    foreach (ItemPairData itemData in data)
    {
      if (itemData.type == type)
        return itemData;
    }

    return null;
  }

  public Sprite SpriteforType (PowerupType type)
  {
    ItemPairData pairData = PairDataForType(type);

    // Returns null when the type has no entry, and NameForType does the same.
    if (pairData != null)
      return pairData.thumbnail;
    
    return null;
  }

  public string NameForType (PowerupType type)
  {
    ItemPairData pairData = PairDataForType(type);

    if (pairData != null)
      return pairData.name;
    
    return null;
  }
}

[System.Serializable]
public class ItemPairData
{
  public PowerupType type;
  public Sprite thumbnail;
  public string name;
} 
