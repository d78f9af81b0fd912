using EnhancedUI.EnhancedScroller;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Base cell for one shop item; SetData fills whichever text and image fields are assigned.
/// </summary>
public class ShopSingleItemCellView : EnhancedScrollerCellView {

    public Image itemSprite;
    
	public Text itemName;
	public Text itemQty;
	public Text itemPrice;
    
	/// <summary>
	/// lastSelected is static, so it is shared by every cell instance.
	/// </summary>
	private static Dictionary<string,int> itemNameToNameId;

	protected ShopItem item;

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
            // The "0" format shows whole numbers only, so a quantity of 5 shows as "x5".
            itemQty.text = "x" + item.qty.ToString("0");
        }
		// A cost of zero or less leaves whatever price text the reused cell already had; "00" pads
		// 5 to "05".
		if(item.cost > 0 && itemPrice != null){
			itemPrice.text = item.cost.ToString("00");
		}
		// Runs after itemName is set because it matches on that text; itemName must be assigned
		// here even though the code above checks it for null.
		ChangeLanguage ();
    }
	
	/// <summary>
	/// Matches the item name in upper case against known English names and swaps in the localized
	/// text; unknown names are left unchanged.
	/// </summary>
	private void ChangeLanguage() {
		
		string itemNameText = itemName.text.ToString().ToUpperInvariant();
		// assigning values that will translate
		{
			
			// Always true, since it compares the same upper-cased text that was just computed.
			if(itemName.text.ToString().ToUpperInvariant() == itemNameText){
				switch(itemNameText){
				
					case "INSTA-PRIZE":
						string instaprize = Grid.languageController.GetText("uc_powerup_instaprize");
						itemName.text = instaprize;
						break;
					case "MAGNET":
						string magnet = Grid.languageController.GetText("uc_powerup_magnet");
						itemName.text = magnet;
						break;
					case "BOMB":
						string bomb = Grid.languageController.GetText("uc_powerup_bomb");
						itemName.text = bomb;
						break;
					
					//coin
					case "COIN WALL":
						string coinWall = Grid.languageController.GetText("cp_powerup_coin wall");
						itemName.text = coinWall;
					break;
					case "BONUS":
						string bonus = Grid.languageController.GetText("cp_powerup_bonus");
						itemName.text = bonus;
					break;

					case "SHAKE":
						string shake = Grid.languageController.GetText("cp_powerup_shake");
						itemName.text = shake;
						break;
					case "GIANT COIN":
						string giantCoin = Grid.languageController.GetText("cp_powerup_giant_coin");
						itemName.text = giantCoin;
					break;
					
					//all star
					case "MIGHTY MALLET":
						string mightyMallet = Grid.languageController.GetText("aw_powerup_mighty_mallet");
						itemName.text = mightyMallet;
					break;
					case "LUCKY WHACKER":
						string luckyWhacker = Grid.languageController.GetText("aw_powerup_lucky_whacker");
						itemName.text = luckyWhacker;
					break;
					case "ZERO GRAVITY":
						string zeroGravity = Grid.languageController.GetText("aw_powerup_zero_gravity");
						itemName.text = zeroGravity;
					break;
					//hoop
					case "TIME BALL":
						string timeBall = Grid.languageController.GetText("hh_powerup_time_ball");
						itemName.text = timeBall;
					break;
					case "DOUBLE SCORE":
						string doubleScore = Grid.languageController.GetText("hh_powerup_double_score");
						itemName.text = doubleScore;
					break;
					case "BIG HOOP":
						string bigHoop = Grid.languageController.GetText("hh_powerup_big_hoop");
						itemName.text = bigHoop;
					break;						
					// Only the verb is localized here; the name after it is appended unchanged.
					case "LIKE ZALRORA MOBILE":
						string like = Grid.languageController.GetText("like");
						itemName.text = like + " Zalrora Mobile";
					break;
					case "LIKE LANRETOR":
						string like2 = Grid.languageController.GetText("like");
						itemName.text = like2 + " Lanretor";
					break;
					case "FOLLOW ZALRORA MOBILE":
						string follow = Grid.languageController.GetText("follow");
						itemName.text = follow + " Zalrora Mobile";
					break;
					case "FOLLOW LANRETOR":
						string follow2 = Grid.languageController.GetText("follow");
						itemName.text = follow2 + " Lanretor";
					break;
					case "WATCH A VIDEO":
						string watch = Grid.languageController.GetText("modal_watch_a_video");
						itemName.text = watch;
					break;
							
				}
			}
			
		}
	}
	
	
	public void SelectShopItem() {
		
		// Recorded before ShowItem so that overrides can read the selection.
		lastSelected = this;
		ShowItem();
	}

	protected virtual void ShowItem() {
		
	}
}
