/*
 * Shows a StockCounter on the same GameObject as a row of coin images, hiding the image at the
 * counter's current index on use and showing it again on restock.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinDozer
{
	public class CoinDropCounter : MonoBehaviour, IStockCounter
	{
		private StockCounter stockCounter;
		public Image[] coinImages;

		private void Start () {
			stockCounter = GetComponent<StockCounter>();
			stockCounter.stockCounterDelegate = this;
		}
	
		public void OnUseStock () {
			coinImages[stockCounter.Counter].enabled = false;
		}
		
		public void OnRestock () {
			coinImages[stockCounter.Counter].enabled = true;
		}
	}
}
