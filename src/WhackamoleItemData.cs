using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items of normal rounds, and the bonus round items found by key ("gift", "life").
/// </summary>
[CreateAssetMenu]
public class WhackamoleItemData : ScriptableObject
{
    public List<WhackamoleItem> moleList;
    public List<WhackamoleItem> giftItem;
}
