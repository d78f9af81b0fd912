using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prize wall: every collection with the shelf it sits on.
/// </summary>
[CreateAssetMenu]
public class WallListData : ScriptableObject
{
    public List<PrizeCollectionData> collections;
}
