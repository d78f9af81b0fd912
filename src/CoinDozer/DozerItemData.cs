/*
 * Stores the item table as an asset and picks items by weighted chance. RecalculateTotal must run
 * after chances are edited so the stored totals match the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CoinDozer
{
	[CreateAssetMenu]
	public class DozerItemData : ScriptableObject
	{
		public List<PrizeItem> itemList;
		
		public bool isLoaded;
		
		public int totalChance;
		public int totalPrizeChance;
		
		public PrizeItem RandomItem () {
			// Range excludes totalChance, and chances are subtracted in list order until the value
			// drops below 0. With chances 3, 0, 2, values 0 to 2 pick the first item and 3 to 4
			// the third; zero-chance items are never picked.
			int randomVal = UnityEngine.Random.Range(0, totalChance);
			
			for (int i = 0; i < itemList.Count; i++) {
				PrizeItem item = itemList[i];
				randomVal -= item.chance;
				if (item.chance > 0 && randomVal < 0) {
					return item;
				}
			}
			
			return null;
		}
		
		public PrizeItem RandomPrize() {
			int randomVal = UnityEngine.Random.Range(0, totalPrizeChance);
			
			for (int i = 0; i < itemList.Count; i++) {
				PrizeItem item = itemList[i];

				if (item.isPrize) {
					randomVal -= item.chance;
					if (item.chance > 0 && randomVal < 0) {
						return item;
					}
				}
			}
			
			return null;
		}
		
		public GameObject PrizeForKey(string key) {
			foreach (PrizeItem item in itemList) {
				if (item.key == key) {
					return item.itemObject.gameObject;
				}
			}
			
			return null;
		}

		public void RecalculateTotal () {
			totalChance = 0;
			
			for (int i = 0; i < itemList.Count; i++) {
				totalChance += itemList[i].chance;
			}

			totalPrizeChance = 0;

			for (int i = 0; i < itemList.Count; i++) {
				if (itemList[i].isPrize) {
					totalPrizeChance += itemList[i].chance;
				}
			}
		}
	}
}
