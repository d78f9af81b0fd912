/*
 * Scroller cell that lays out one horizontal row of shop items. SetData first destroys the
 * previous children. Then, for each item, it instantiates the prefab for its item type, parents it
 * here, resets its transform and passes the item to ShopItemCell.SetItem.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class ShopHorizontalGridCellView : EnhancedScrollerCellView {
	public GameObject coinItemCellPrefab;
	public GameObject chestItemCellPrefab;
	public GameObject memberhsipItemCellPrefab;

	public void SetData(GridShopRow rowData) {
		// Clearing first makes repeated SetData calls replace the row instead of appending.
		// Destroy is deferred to the end of the frame, so the old children still exist while the
		// new ones are added.
		RefreshCell();

		foreach (var shopItem in rowData.items) {
			// Item types other than Coin, Chest and Membership get a null prefab, and Instantiate
			// throws on null.
			GameObject shopItemCell = Instantiate(GetCellPrefab(shopItem.itemType));
			shopItemCell.transform.SetParent(transform);

			var subRect = (RectTransform)shopItemCell.transform;
			var anchoredPos = subRect.anchoredPosition;
			// Keeps x and y but zeroes depth. The zero offsets then make the cell fill its
			// anchors, and scale and rotation are reset after reparenting.
			subRect.anchoredPosition3D = new Vector3(anchoredPos.x, anchoredPos.y, 0);
			subRect.offsetMax = Vector2.zero;
			subRect.offsetMin = Vector2.zero;
			subRect.localScale = Vector3.one;
			subRect.localRotation = Quaternion.identity;

			var shopItemComponent = shopItemCell.GetComponent<ShopItemCell>();
			// The prefab must carry a ShopItemCell, or this throws NullReferenceException.
			shopItemComponent.SetItem(shopItem);
		}
	}

	private void RefreshCell() {
		var childList = new List<GameObject>();

		foreach (Transform child in transform) {
			childList.Add(child.gameObject);
		}

		childList.ForEach(child => Destroy(child));
	}

	private GameObject GetCellPrefab(ItemType itemType) {
		switch (itemType) {
			case ItemType.Coin:
				return coinItemCellPrefab;

			case ItemType.Chest:
				return chestItemCellPrefab;

			case ItemType.Membership:
				return memberhsipItemCellPrefab;

			default:
				return null;
		}
	}
}
