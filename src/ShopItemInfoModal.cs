using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base info modal showing an item's sprite, name, description and price.
/// </summary>
public class ShopItemInfoModal : BaseModal {
	public Image itemSprite;
	public Text itemName;
	public new Text itemDescription;
	public Text itemCost;
	public Button buyButton;
	protected ShopItem shopItem;

	/// <summary>
	/// Translation runs on enable, so the name and description must already be set by SetItem by
	/// then.
	/// </summary>
	private void OnEnable() {
		ChangeLanguage();
	}

	private void ChangeLanguage() { 
		if(itemName != null){
			string upperName = itemName.text.ToString().ToUpperInvariant();
			if (itemName.text.ToString().ToUpperInvariant() == upperName.ToUpperInvariant())
			{
				
				switch(upperName){

                //UFO CATCHER POWERUPS
                case "INSTA-PRIZE":
						string one = Grid.languageController.GetText ("uc_powerup_instaprize");
						itemName.text = one;
					break;
				case "MAGNET":
						string two = Grid.languageController.GetText ("uc_powerup_magnet");
						itemName.text = two;
					break;
				case "BOMB":
						string three = Grid.languageController.GetText ("uc_powerup_bomb");
						itemName.text = three;
					break;

                //Coin Pusher Powerups
				case "COIN WALL":
						string four = Grid.languageController.GetText ("cp_powerup_coin wall");
						itemName.text = four;
					break;
				case "BONUS":
						string five = Grid.languageController.GetText ("cp_powerup_bonus");
						itemName.text = five;
					break;
				case "SHAKE":
						string six = Grid.languageController.GetText ("cp_powerup_shake");
						itemName.text = six;
					break;
				case "GIANT COIN":
						string seven = Grid.languageController.GetText ("cp_powerup_giant_coin");
						itemName.text = seven;
					break;

                //Alien Whacker Powerups
				case "MIGHTY MALLET":
						string eight = Grid.languageController.GetText ("aw_powerup_mighty_mallet");
						itemName.text = eight;
					break;
				case "LUCKY WHACKER":
						string nine = Grid.languageController.GetText ("aw_powerup_lucky_whacker");
						itemName.text = nine;
					break;
				case "ZERO GRAVITY":
						string ten = Grid.languageController.GetText ("aw_powerup_zero_gravity");
						itemName.text = ten;
					break;

                //Hoop Hero Powerups
				case "TIME BALL":
						string eleven = Grid.languageController.GetText ("hh_powerup_time_ball");
						itemName.text = eleven;
					break;
				case "DOUBLE SCORE":
						string twelve = Grid.languageController.GetText ("hh_powerup_double_score");
						itemName.text = twelve;
					break;
				case "BIG HOOP":
						string thirteen = Grid.languageController.GetText ("hh_powerup_big_hoop");
						itemName.text = thirteen;
					break;

                //Shop Coin Selection
				case "HANDFUL OF COINS":
						string hc = Grid.languageController.GetText ("shop_coins_handful");
						itemName.text = hc;
					break;
				case "PURSE OF COINS":
						string pc = Grid.languageController.GetText ("shop_coins_purse");
						itemName.text = pc;
					break;
				case "BAG OF COINS":
						string bc = Grid.languageController.GetText ("shop_coins_bag");
						itemName.text = bc;
					break;
				case "BOX OF COINS":
						string boc = Grid.languageController.GetText ("shop_coins_box");
						itemName.text = boc;
					break;
				}
			}	
		
			// Check itemDescription from each item if equal sets a texts with translated string
			string shopCoinInformation = Grid.languageController.GetText ("modal_shop_info_coins");

			// Coin descriptions are matched by exact English text; the translated pattern is
			// filled with the coin count, e.g. 200.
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

	/// <summary>
	/// Leaves optional labels untouched when they are not assigned.
	/// </summary>
	public virtual void SetItem(ShopItem shopItem) {
		this.shopItem = shopItem;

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
			Debug.LogWarning("Not enough coins.");
		}
	}
}
