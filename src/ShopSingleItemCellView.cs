/*
 * Cell view for one shop item. SetData copies the item's sprite, name, quantity and price into
 * whichever UI fields are assigned, then swaps known English item names for localized text.
 * SelectShopItem records this cell in a static field shared by every instance and calls ShowItem,
 * which subclasses override to act on the choice.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class ShopSingleItemCellView : EnhancedScrollerCellView {

    public Image itemSprite;
    
	public Text itemName;
	public Text itemQty;
	public Text itemPrice;
    
	private static Dictionary<string,int> itemNameToNameId;

	protected ShopItem item;

	/// <summary>
	/// The last cell whose item was selected. It is static, so all shop cells share it.
	/// </summary>
	public static ShopSingleItemCellView lastSelected = null;
	
	public virtual void SetData (SingleShopRow rowData) {
		item = rowData.item;

        if (itemSprite != null) {
            itemSprite.sprite = item.itemSprite;
            itemSprite.SetNativeSize();
        }
        if (itemName != null) {
            itemName.text = item.itemName;
        }
        if (itemQty != null) {
            // Format "0" rounds to a whole number, so a quantity of 5 shows as "x5".
            itemQty.text = "x" + item.qty.ToString("0");
        }
		// The price is written only for a positive cost; otherwise the price text keeps whatever
		// it held. Format "00" pads to two digits, so 5 shows as "05" and 120 as "120".
		if(item.cost > 0 && itemPrice != null){
			itemPrice.text = item.cost.ToString("00");
		}
		ChangeLanguage ();
    }
	
	private void ChangeLanguage() {
		
		// The upper-cased name is the match key, so "Magnet" and "MAGNET" hit the same case.
		string itemNameText = itemName.text.ToString().ToUpperInvariant();
		// assigning values that will translate
		{
			
			if(itemName.text.ToString().ToUpperInvariant() == itemNameText){
				// Each known name maps to a language key, and some cases join a localized verb to
				// a fixed suffix. Names not listed keep the text SetData gave them.
				switch(itemNameText){
				
					case "INSTA-PRIZE":
						itemName.text = Grid.languageController.GetText("uc_powerup_instaprize");
						break;
					case "MAGNET":
						itemName.text = Grid.languageController.GetText("uc_powerup_magnet");
						break;
					case "BOMB":
						itemName.text = Grid.languageController.GetText("uc_powerup_bomb");
						break;
					
					//coin
					case "COIN WALL":
						itemName.text = Grid.languageController.GetText("cp_powerup_coin wall");
					break;
					case "BONUS":
						itemName.text = Grid.languageController.GetText("cp_powerup_bonus");
					break;

					case "SHAKE":
						itemName.text = Grid.languageController.GetText("cp_powerup_shake");
						break;
					case "GIANT COIN":
						itemName.text = Grid.languageController.GetText("cp_powerup_giant_coin");
					break;
					
					//all star
					case "MIGHTY MALLET":
						itemName.text = Grid.languageController.GetText("aw_powerup_mighty_mallet");
					break;
					case "LUCKY WHACKER":
						itemName.text = Grid.languageController.GetText("aw_powerup_lucky_whacker");
					break;
					case "ZERO GRAVITY":
						itemName.text = Grid.languageController.GetText("aw_powerup_zero_gravity");
					break;
					//hoop
					case "TIME BALL":
						itemName.text = Grid.languageController.GetText("hh_powerup_time_ball");
					break;
					case "DOUBLE SCORE":
						itemName.text = Grid.languageController.GetText("hh_powerup_double_score");
					break;
					case "BIG HOOP":
						itemName.text = Grid.languageController.GetText("hh_powerup_big_hoop");
					break;						
					case "LIKE ZALRORA MOBILE":
						itemName.text = Grid.languageController.GetText("like") + " Zalrora Mobile";
					break;
					case "LIKE LANRETOR":
						itemName.text = Grid.languageController.GetText("like") + " Lanretor";
					break;
					case "FOLLOW ZALRORA MOBILE":
						itemName.text = Grid.languageController.GetText("follow") + " Zalrora Mobile";
					break;
					case "FOLLOW LANRETOR":
						itemName.text = Grid.languageController.GetText("follow") + " Lanretor";
					break;
					case "WATCH A VIDEO":
						itemName.text = Grid.languageController.GetText("modal_watch_a_video");
					break;
							
				}
			}
			
		}
	}
	
	
	public void SelectShopItem() {
		
		lastSelected = this;
		ShowItem();
	}

	protected virtual void ShowItem() {
		
	}
}
