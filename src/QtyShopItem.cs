/*
 * Holds a quantity label, add and subtract buttons, and a private count exposed read-only through
 * Qty.
 */
using UnityEngine;
using UnityEngine.UI;

public class QtyShopItem : MonoBehaviour {
	public Text itemQty;
	private int qty;

	public Button addButton;
	public Button subtractButton;

	public int Qty {
		get { return qty; }
	}


	private void Start() {}

	private void Update() {}
}
