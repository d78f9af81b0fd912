/*
 * Shows an item's sprite at native size and a message naming the newly owned item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemConfirmModal : MonoBehaviour {
	public Image itemSprite;
	public Text itemDescription;

	public void ConfirmItem(ShopItem shopItem) {
		itemSprite.sprite = shopItem.itemSprite;
		itemSprite.SetNativeSize();
		var message = "You now have a\n Pocket Arcade\n" + shopItem.itemName;
		itemDescription.text = message; 
	}
}
