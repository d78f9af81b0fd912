/*
 * Grid cell for one shop item. SetItem, called right after the cell is instantiated, writes the
 * item's name, sprite, quantity text and localized price. Start runs later, before the first frame
 * update, and swaps four known English coin-pack names for localized text. SelectShopItem asks the
 * shop manager to show the stored item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemCell : MonoBehaviour {
	public Image itemSprite;
	public Text nameText;
	public Text amountText;
	public Text priceText;

	private ShopItem item;

	private void Start() {
		ChangeLanguage();
	}

	public void SetItem(ShopItem shopItem) {
		item = shopItem;

		nameText.text = shopItem.itemName;

		if (shopItem.itemSprite != null) {
			itemSprite.sprite = shopItem.itemSprite;
			// Resizes the image to the sprite's pixel size.
			itemSprite.SetNativeSize();
		}

		if (amountText != null) {
			amountText.enabled = true;
			amountText.text = shopItem.GetQtyString();
		}

		// Items with zero or negative cost keep the prefab's price text.
		if (shopItem.cost > 0) {
			priceText.text = shopItem.localizedPriceString;
		}
	}

	private void ChangeLanguage(){
		string upperName = nameText.text.ToString().ToUpper();
		// A case-insensitive match against the name SetItem wrote. If SetItem runs after Start,
		// the English name stays.
		if (nameText.text.ToString().ToUpperInvariant() == "HANDFUL OF COINS")
		{
			nameText.text = Grid.languageController.GetText("shop_coins_handful");
		}
		else if (nameText.text.ToString().ToUpperInvariant() == "BAG OF COINS")
		{
			nameText.text = Grid.languageController.GetText("shop_coins_bag");
		}
		else if (nameText.text.ToString().ToUpperInvariant() == "BOX OF COINS")
		{
			nameText.text = Grid.languageController.GetText("shop_coins_box");
		}
		else if (nameText.text.ToString().ToUpperInvariant() == "PURSE OF COINS")
		{
			nameText.text = Grid.languageController.GetText("shop_coins_purse");
		}
	}

	public void SelectShopItem() {
		ShowItem();
	}

	protected void ShowItem() {
		// The item is null if SetItem was never called.
		Grid.shopManager.ShowItem(item);
	}

	public ShopItem Item {
		get { return item; }
	}
}
