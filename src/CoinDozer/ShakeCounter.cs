/*
 * Registers itself as the delegate of the StockCounter on the same GameObject, so it receives
 * stock-use and restock notifications.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinDozer {
	public class ShakeCounter : MonoBehaviour, IStockCounter
	{
		public int shakeCount = 3;
		
		private int shakeCounter;
		
		private StockCounter stockCounter;
		
		// Use this for initialization
		void Start ()
		{
		  // Needs a StockCounter on this GameObject, otherwise the next line throws.
		  stockCounter = GetComponent<StockCounter>();
		  stockCounter.stockCounterDelegate = this;
		}
		

		public void OnUseStock()
		{
		}

		public void OnRestock ()
		{
		}
	}
}
