/*
 * Cell view for a bundle promo. It shows the bundle's left item as coin text and icon, shows its
 * cost, and spawns one item cell per right-side item. BuyItem hands the stored bundle to the shop
 * manager.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SpecialPromoCellView : EnhancedScrollerCellView {

	public ItemCell itemCellPrefab;
	public ItemCell randomItemCellPrefab;
	public Text promoDescriptionText;
	public Text promoTimerText;
	public Text itemDescription1Text;
	public Text itemDescription2Text;
	public Text coinAmout;
	public Image coinIcon;
	public Transform powerupContainer;
	public Text buttonCostText;

	private BundleShopItem shopItem;

	private List<GameObject> children = new List<GameObject>();

	public void SetData (SpecialPromoRow data) {
		// Old item cells are removed first because this cell can be filled again with new data.
		RefreshCell();
		itemDescription1Text.text = data.item.leftItem.itemName;
		coinAmout.text = data.item.leftItem.noOfCoins.ToString();
		coinIcon.sprite = data.item.leftItem.itemSprite;
		// The cost is shown with a "$" prefix followed by the number's default string form.
		buttonCostText.text = "$" + data.item.cost;
		shopItem = data.item;

		for(int i =0; i < data.item.rightItems.Count; i ++) {
			// The keys "bundle_giveaway" and "bundle_starter" use the random-item prefab and
			// label, and every other key uses the plain ones. The label is written once per right
			// item, inside the loop.
			switch(data.item.key) {
                case "bundle_giveaway":
                case "bundle_starter":
                    itemDescription2Text.text = "Random Power-ups";
                    ItemCell randomCell = Instantiate(randomItemCellPrefab, powerupContainer, false);
                    randomCell.transform.localScale = Vector3.one;
                    randomCell.SetData(data.item.rightItems[i].item, data.item.rightItems[i].quantity);
                    break;
                default:
                    itemDescription2Text.text = "Power-ups";
                    ItemCell cell = Instantiate(itemCellPrefab, powerupContainer, false);
                    cell.transform.localScale = Vector3.one;
                    cell.SetData(data.item.rightItems[i].item, data.item.rightItems[i].quantity);
                    break;

			}
		}
	}

	private void RefreshCell() {
		children.Clear();

		// Children are collected first and then destroyed. Unity's Destroy takes effect at the end
		// of the frame, so they stay in the container until then.
		foreach (Transform child in powerupContainer) {
			children.Add(child.gameObject);
		}

		children.ForEach(child => Destroy(child));
	}

	private void ChangeLanguage() {
		
		string mainDesc = Grid.languageController.GetText(string.Empty);
		string mainTimeDesc = Grid.languageController.GetText(string.Empty);
		
		 if (mainDesc != null) {
			promoDescriptionText.text = mainDesc;
		} 
		 if (mainTimeDesc != null) {
			promoTimerText.text = mainTimeDesc;
		}
	}
	
	public void BuyItem() {
		Grid.shopManager.ShowItem(shopItem);
	}
}
