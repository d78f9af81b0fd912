/*
 * Asset describing a membership offer: its type, daily free item and chest, an amount, a coin
 * discount and a duration.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class MembershipShopItem : ShopItem {
	public MembershipType membershipType;
	public FreeItemType dailyFreeItemType;
	public ChestType dailyChestType;
	public int amount;
	public float coinDiscount;
	public float duration;
}
