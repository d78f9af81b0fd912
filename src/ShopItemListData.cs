/*
 * Asset listing the shop items and, separately, the powerup items.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class ShopItemListData : ScriptableObject {
	public List<ShopItem> shopItemList;
	public List<ShopItem> powerupList;
}
