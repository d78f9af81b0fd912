/*
 * Works alongside a ShopItemCell on the same object: on Start it takes that cell's item, writes
 * its formatted cost into price and reads the membership type. Without a ShopItemCell, nothing is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MembershipShopItemCell : MonoBehaviour {
	public Button shopButton;
	public GameObject timer;
	public Text daysLeft;
	public Text price;

	private ShopItem shopItem;

	private void Start() {
		var shopItemCell = gameObject.GetComponent<ShopItemCell>();

		if (shopItemCell != null) {
			shopItem = shopItemCell.Item;
			SetPrice();
			SetMembershipDetails();
		}
	}

	private void OnDisable() {
	}

	private void OnSetMembership() {
		SetMembershipDetails();
	}

	private void SetMembershipDetails() {
		// This is a direct cast, so an item that is not a MembershipShopItem throws
		// InvalidCastException here.
		var membershipShopItem = (MembershipShopItem)shopItem;
		var membershipType = membershipShopItem.membershipType;
	}

	private void SetPrice() {
		price.text = shopItem.cost.ToString(shopItem.GetCostFormat());
	}
}
