/*
 * Shop item asset for a bundle: one coin item plus power-ups, each with a quantity; RewardsManager
 * grants both for each bundle bought.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class BundleShopItem : ShopItem
{
    public BundleType bundleType;
    public CoinShopItem leftItem;
    public List<BundleItem> rightItems;

    [Serializable]
    public class BundleItem
    {
        public PowerupShopItem item;
        public int quantity;
    }
}
