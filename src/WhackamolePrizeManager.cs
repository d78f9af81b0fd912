/*
 * Draws a bonus-round prize by weight: a single coin, a coin stack, or any item from the prize
 * list. The three weights come from the tier row for the current round.
 */
using UnityEngine;
using System.Collections.Generic;

public class WhackamolePrizeManager : MonoBehaviour {

	public PrizeItemData prizeItemData;
	public RoundManager roundManager;

	public float[] prizeChance;
	public float[] coinBundleChance;
	public float[] singleCoinChance;

	private List<PrizeItem> prizeList;

	// Use this for initialization
	void Start () {
		prizeList = prizeItemData.itemList;
	}

	public PrizeItem SelectPrize () {
		// With an interval of 5, round 10 gives tier 1. Tier is clamped to the prizeChance range,
		// so the other two arrays need at least as many entries.
		int tier = Mathf.RoundToInt((float) (roundManager.Round/roundManager.bonusRoundInterval)) - 1;
		tier = Mathf.Clamp(tier, 0, prizeChance.Length-1);

		float singleChance = singleCoinChance[tier];
		float coinBundle = coinBundleChance[tier];
		float prize = prizeChance[tier];

		float totalProb = singleChance + coinBundle + prize;

		// With weights 50, 30, 20 and a roll of 65, the roll is above 50, drops to 15, and fits
		// the coin bundle.
		float randomVal = Random.value * totalProb;

		if (randomVal <= singleChance) {
			return GetSingleCoinPrize();
		} else {
			randomVal -= singleChance;

			if (randomVal <= coinBundle) {
				return GetCoinStackPrize();
			} else {
				return GetPrize();
			}
		}
	
	}

	PrizeItem GetSingleCoinPrize () {
		return prizeList.Find(x => x.key == "Coin");
	}

	PrizeItem GetCoinStackPrize () {
		return prizeList.Find(x => x.key == "CoinStack");
	}

	/// <summary>
	/// Any list entry may be drawn, the coin entries included.
	/// </summary>
	PrizeItem GetPrize () {
		return prizeList[Random.Range(0, prizeList.Count)];
	}
}
