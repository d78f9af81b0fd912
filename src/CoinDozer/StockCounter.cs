/*
 * Tracks a limited stock that refills one unit at a time. Each use decrements the counter and
 * starts a coroutine that adds the unit back after restockTimer seconds, notifying an optional
 * delegate at both points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CoinDozer {
	public class StockCounter : MonoBehaviour {
		public int stockCount = 3;
		public float restockTimer = 2f;

	  public IStockCounter stockCounterDelegate;
		
		private int counter;
		
		// Use this for initialization
		void Start ()
		{
		  counter = stockCount;
		}


		public void UseStock ()
		{
      // Decrements unconditionally. CanUseStock is the separate guard.
      counter--;
      
		  if (stockCounterDelegate != null)
		    stockCounterDelegate.OnUseStock();
      
		  // Each use starts its own restock. Three quick uses therefore return all three units
		  // about restockTimer seconds later, not one after another.
		  StartCoroutine(Restock());
		}


		public bool CanUseStock ()
		{
		  // Counter is only set in Start, so before Start runs it reads 0.
		  return counter > 0;
		}

		IEnumerator Restock ()
		{
		  yield return new WaitForSeconds(restockTimer);

		  if (stockCounterDelegate != null)
		    stockCounterDelegate.OnRestock();

		  counter++;
		}

		public int Counter
		{
		  get { return counter; }
		}
	}
}
