/*
 * Turns the value of collected coins into prize spawn requests sent to prizeManagerDelegate, and
 * stops requesting once prizeSpawnCount reaches prizeCountLimit; collecting a DozerPrize lowers
 * that count again.
 */
using UnityEngine;

namespace CoinDozer
{
	public class DozerPrizeManager : MonoBehaviour
	{
		public IPrizeManager prizeManagerDelegate;
		
		public int scoreBeforeFirstPrizeSpawn = 10;
		public int scoreBeforePrizeSpawn = 20;
		public int prizeCountLimit = 3;
		
		private int trackedScore;
		private bool hasSpawnedFirstPrize;
		private int prizeSpawnCount;
		
		private void AddScore(int score) {
			trackedScore += score;
			
			if (!CanSpawnPrize()) {
				return;
			}
			
			if (!hasSpawnedFirstPrize) {
				if (trackedScore >= scoreBeforeFirstPrizeSpawn) {
					SpawnPrize(scoreBeforeFirstPrizeSpawn, 1);
					hasSpawnedFirstPrize = true;
				}
			}
			
			if (trackedScore >= scoreBeforePrizeSpawn) {
				// Each SpawnPrize call adds one to prizeSpawnCount, whatever qty is. With the
				// defaults, 45 points and one earlier spawn give qty 2, Clamp keeps 2, and 40
				// points are spent, leaving 5.
				int qty = trackedScore / scoreBeforePrizeSpawn;
				qty = Mathf.Clamp(qty, 1, prizeCountLimit - prizeSpawnCount);
				SpawnPrize(scoreBeforePrizeSpawn, qty);
			}
		}
		
		private bool CanSpawnPrize() {
			return prizeSpawnCount < prizeCountLimit;
		}
		
		private void SpawnPrize(int scoreThreshold, int qty) {
			if (prizeManagerDelegate != null) {
				prizeSpawnCount++;
				prizeManagerDelegate.SpawnPrize(qty);
			}
			
			trackedScore -= scoreThreshold * qty;
		}

		public void OnCollectItem(BaseItem item) {
			DozerItem dItem = item.GetComponent<DozerItem>();
			DozerPrize dPrize = item.GetComponent<DozerPrize>();
			if (dPrize != null) {
				prizeSpawnCount--;
			} else if (dItem != null) {
				AddScore(item.GetValue());
			}
		}
	}
}
