/*
 * Shop row asset holding one item and a sub-type that picks which single-item cell view shows it.
 */
using UnityEngine;
using System;

[CreateAssetMenu]
[Serializable]
public class SingleShopRow : ShopRow {
	public SingleRowType singleRowType;
	public ShopItem item;
}
