/*
 * Base info modal for a shop item. SetItem stores the item, fills whichever of sprite, name and
 * description are assigned, and then calls the overridable SetCost. BuyItem checks and buys the
 * item's own qty and only logs when the check fails. Each time the modal is enabled, the English
 * name and four coin-pack descriptions are replaced with localized text. This works only if
 * SetItem ran before enabling, and a later SetItem restores the English.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemInfoModal : BaseModal {
	public Image itemSprite;
	public Text itemName;
	public new Text itemDescription;
	public Text itemCost;
	public Button buyButton;
	protected ShopItem shopItem;

	private void OnEnable() {
		ChangeLanguage();
	}

	private void ChangeLanguage() { 
		if(itemName != null){
			// Names match case-insensitively, e.g. "Magnet" becomes "MAGNET" before the switch.
			// Unlisted names stay as written.
			string upperName = itemName.text.ToString().ToUpperInvariant();
			if (itemName.text.ToString().ToUpperInvariant() == upperName.ToUpperInvariant())
			{
				
				switch(upperName){

                //UFO CATCHER POWERUPS
                case "INSTA-PRIZE":
						itemName.text = Grid.languageController.GetText ("uc_powerup_instaprize");
					break;
				case "MAGNET":
						itemName.text = Grid.languageController.GetText ("uc_powerup_magnet");
					break;
				case "BOMB":
						itemName.text = Grid.languageController.GetText ("uc_powerup_bomb");
					break;

                //Coin Pusher Powerups
				case "COIN WALL":
						itemName.text = Grid.languageController.GetText ("cp_powerup_coin wall");
					break;
				case "BONUS":
						itemName.text = Grid.languageController.GetText ("cp_powerup_bonus");
					break;
				case "SHAKE":
						itemName.text = Grid.languageController.GetText ("cp_powerup_shake");
					break;
				case "GIANT COIN":
						itemName.text = Grid.languageController.GetText ("cp_powerup_giant_coin");
					break;

                //Alien Whacker Powerups
				case "MIGHTY MALLET":
						itemName.text = Grid.languageController.GetText ("aw_powerup_mighty_mallet");
					break;
				case "LUCKY WHACKER":
						itemName.text = Grid.languageController.GetText ("aw_powerup_lucky_whacker");
					break;
				case "ZERO GRAVITY":
						itemName.text = Grid.languageController.GetText ("aw_powerup_zero_gravity");
					break;

                //Hoop Hero Powerups
				case "TIME BALL":
						itemName.text = Grid.languageController.GetText ("hh_powerup_time_ball");
					break;
				case "DOUBLE SCORE":
						itemName.text = Grid.languageController.GetText ("hh_powerup_double_score");
					break;
				case "BIG HOOP":
						itemName.text = Grid.languageController.GetText ("hh_powerup_big_hoop");
					break;

                //Shop Coin Selection
				case "HANDFUL OF COINS":
						itemName.text = Grid.languageController.GetText ("shop_coins_handful");
					break;
				case "PURSE OF COINS":
						itemName.text = Grid.languageController.GetText ("shop_coins_purse");
					break;
				case "BAG OF COINS":
						itemName.text = Grid.languageController.GetText ("shop_coins_bag");
					break;
				case "BOX OF COINS":
						itemName.text = Grid.languageController.GetText ("shop_coins_box");
					break;
				}
			}	
		
			// Check itemDescription from each item if equal sets a texts with translated string
			string shopCoinInformation = Grid.languageController.GetText ("modal_shop_info_coins");

			// This runs only when itemName is assigned, and itemDescription must then be assigned
			// too. Descriptions must match exactly, including case.
			if(itemDescription.text.ToString() == "Get 200 coins"){
				itemDescription.text = string.Format(shopCoinInformation, 200);
			}else if(itemDescription.text.ToString() == "Get 500 coins"){
				itemDescription.text = string.Format(shopCoinInformation, 500);
			}else if(itemDescription.text.ToString() == "Get 1200 coins" ){
				itemDescription.text = string.Format(shopCoinInformation, 1200);
			}else if(itemDescription.text.ToString() == "Get 2500 coins"){
				itemDescription.text = string.Format(shopCoinInformation, 2500);
			}
		} 	
	}

	public virtual void SetItem(ShopItem shopItem) {
		this.shopItem = shopItem;

		// Sprite, name and description are optional, but SetCost writes itemCost without a null
		// check, so this base modal needs itemCost assigned.
		if (itemSprite != null) {
			itemSprite.sprite = shopItem.itemSprite;
			itemSprite.SetNativeSize();
		}

		if (itemName != null) {
			itemName.text = shopItem.itemName;
		}

		if (itemDescription != null) {
			itemDescription.text = shopItem.itemDescription;
		}

		SetCost();
	}

	/// <summary>
	/// Subclasses override this to show computed totals; this version shows the item's
	/// localizedPriceString.
	/// </summary>
	protected virtual void SetCost() {
        itemCost.text = shopItem.localizedPriceString;
	}

	/// <summary>
	/// The check and the purchase both use the item's own quantity.
	/// </summary>
	public void BuyItem() {
		if (Grid.shopManager.CanBuyItem(shopItem, shopItem.qty)) {
			Grid.shopManager.BuyItem(shopItem, shopItem.qty);
		} else {
			// Unlike the powerup modal, a failed check here does not call OnBuyItemFailed.
			Debug.LogWarning("Not enough coins.");
		}
	}
}
