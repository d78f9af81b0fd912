/*
 * Shop asset describing a promotion: its type, a free item type and amount, and a URL.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class PromoShopItem : ShopItem {
	public PromoType promoType;
	public FreeItemType freeItemType;
	public int amount;
	public string url;
}
