/*
 * Asset describing one shop item: key, store codes, type, sprite, name, description, quantity,
 * cost and display flags. The accessors choose how the cost is printed based on the item type.
 * PurchasedItem pairs an item with a quantity to total its cost.
 */
using System;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
[CreateAssetMenu]
public class ShopItem : ScriptableJSONObject {
	
	public class ShopItemEvent : UnityEvent {
	}

	#region Exposed Variables

	public string key;
	public CostType costType;
	public string itemStoreCode;
	public string discountedStoreCode;
	public ItemType itemType;
	public Sprite itemSprite;
	public string itemName;

	[Multiline]
	public string itemDescription;

	public int qty;
	public float cost;
	public string localizedPriceString;
	public bool isBestValue;
	public bool isMostPopular;

	#endregion

	#region Accessors

	/// <summary>
	/// Coin, Chest and Membership print as culture currency, e.g. 1.99 as "$1.99" under en-US.
	/// Other types print as whole numbers, e.g. 1234.6 as "1,235". Keep this in step with
	/// GetCostFormat.
	/// </summary>
	public string GetCostString() {
		switch (itemType) {
		case ItemType.Coin:
			case ItemType.Chest:
				case ItemType.Membership:
			return cost.ToString("C");

		default:
			return cost.ToString("N0");
		}
	}

	/// <summary>
	/// Uses the same split as GetCostString, but returns the format string so callers can format
	/// derived totals such as qty × cost.
	/// </summary>
	public string GetCostFormat() {
		switch (itemType) {
		case ItemType.Coin:
			case ItemType.Chest:
				case ItemType.Membership:
			return "C";

		default:
			return "N0";
		}
	}

	/// <summary>
	/// Base items show no quantity text.
	/// </summary>
	public virtual string GetQtyString() {
		return string.Empty;
	}
	#endregion

	#region Data

	public class PurchasedItem {
		public ShopItem shopItem;
		public int qty;

		public PurchasedItem(ShopItem shopItem, int qty) {
			this.shopItem = shopItem;
			this.qty = qty;
		}

		/// <summary>
		/// For example, a cost of 250 with qty 3 totals 750.
		/// </summary>
		public float GetTotalCost() {
			return shopItem.cost * qty;
		}
	}

	#endregion
	
}
