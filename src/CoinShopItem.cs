/*
 * Shop item asset worth a fixed number of coins.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class CoinShopItem : ShopItem
{
    public int noOfCoins;

    /// <summary>
    /// N0 adds group separators without decimals, so 12500 shows as 12,500 under an English
    /// culture.
    /// </summary>
    public override string GetQtyString()
    {
        return noOfCoins.ToString("N0");
    }
}
