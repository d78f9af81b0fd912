using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One collection on the prize wall; each item is named after the prize key it stands for.
/// </summary>
[System.Serializable]
public class PrizeCollectionData
{
    public string collectionName;
    public int shelfNo;
    public List<GameObject> items;
}
