/*
 * Shop row asset listing shop items shown as a grid of the chosen type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class GridShopRow : ShopRow
{
    public GridRowType gridRowType;
    public List<ShopItem> items;
}
