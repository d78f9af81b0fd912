/*
 * Shop row asset for a bundle promo, holding the bundle item, start and end date arrays, and a
 * purchase limit.
 */
using UnityEngine;
using System;

[CreateAssetMenu]
[Serializable]
public class SpecialPromoRow : ShopRow {
	public int[] startDate;
	public int[] endDate;
	public int purchaseLimit;
	public BundleShopItem item;
}
