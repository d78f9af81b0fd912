/*
 * Shop item asset for a chest holding fixed counts of coins and random power-ups, multiplied by
 * the quantity bought.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class ChestShopItem : ShopItem
{
    public ChestType chestType;
    public int noOfPowerups;
    public int noOfCoins;
}
