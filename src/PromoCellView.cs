/*
 * Shop cell for a promo item: SetData fills the base view, then shows the promo amount in the
 * price text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoCellView : ShopSingleItemCellView {
	public Button shopButton;
	private PromoShopItem promoItem;

	private void Awake() {
	}

	protected override void ShowItem() {
		Grid.shopManager.ShowItem(item);
	}

	/// <summary>
	/// This is not an override, so it runs only when called through a PromoCellView reference. The
	/// cast throws for items that are not promos.
	/// </summary>
	public void SetData(SingleShopRow rowData) {
		base.SetData(rowData);
		promoItem = (PromoShopItem)item;
		// The "0" format prints the integer without separators, e.g. 2500 as "2500".
		itemPrice.text = promoItem.amount.ToString("0");
	}
}
