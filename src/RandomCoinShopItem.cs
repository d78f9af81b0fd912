/*
 * Shop asset whose coin payout is drawn at random from coinRange.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class RandomCoinShopItem : ShopItem {
	public Vector2 coinRange;

	public int GetCoins {
		// Integer Random.Range excludes the maximum, so (100, 200) yields 100 to 199. Fractions
		// are truncated first, and each read draws a new value.
		get { return UnityEngine.Random.Range((int)coinRange.x, (int)coinRange.y); }
	}
}
