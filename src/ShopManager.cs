/*
 * Routes shop purchases. Hard-cost items go to the store through PurchaseManager behind a spinner.
 * Soft-cost items deduct coins and are awarded at once. A completed store purchase finds the item
 * by store code, awards one unit, flags the account as an in-app buyer and saves. A failure hides
 * the spinner and shows the failed modal. Powerup purchases are logged to analytics, while other
 * items open the reward screen. Every modal step looks up the PurchaseShopItem group and casts it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Lanretor.Util;
using Lanretor.Monetization;
using UnityEngine.Purchasing;

public class ShopManager : MonoBehaviour
{
    public ShopItemListData shopItemData;
    List<ShopItem> shopItems;

    public const string PURCHASE_POWERUP_EVENT = "event_purchase_powerup";

    #region MonoBehaviour

    private void Start()
    {
        // This references the data asset's list, so OnPurchaseCompleted searches exactly the items
        // the asset defines.
        shopItems = shopItemData.shopItemList;

        // Store results arrive through these events rather than from Purchase, so the spinner is
        // hidden in the handlers.
        PurchaseManager.Instance.PurchaseCompleted += OnPurchaseCompleted;
        PurchaseManager.Instance.PurchaseFailed += OnPurchaseFailed;
    }

    #endregion

    #region Buy Item
    public void BuyItem(ShopItem shopItem, int qty)
    {
        print("Preparing to buy shop item: " + shopItem.itemName);

        switch (shopItem.costType)
        {
            case CostType.Hard:
                //If costType is hard, load UnityIAP
                BuyInAppItem(shopItem);
                break;
            case CostType.Soft:
                ShopItem.PurchasedItem purchasedItem = new ShopItem.PurchasedItem(shopItem, qty);
                // Coins are taken before the reward is awarded, so the balance captured in
                // BuyInGameItem is already reduced.
                Grid.coinManager.UseCoin((int) purchasedItem.GetTotalCost());
                ProceedBuyItem(purchasedItem);
                break;
            default:
                Debug.LogWarning("Invalid cost type.");
                break;
        }
    }

    public void OnBuyItemFailed(ShopItem shopItem)
    {
        if (shopItem is PowerupShopItem)
        {
            // Only powerup items get the failed modal here; other item types are ignored.
            ShopItemInfoModalGroup modal = (ShopItemInfoModalGroup)Grid.modalManager.modalGroupList.Find(group => group.groupType == ModalGroupType.PurchaseShopItem);
            modal.SetItem(shopItem);
            modal.ShowFailedModal();
        }
    }
    #endregion

    #region In App (Unity IAP)

    private void BuyInAppItem(ShopItem shopItem)
    {
        Grid.spinner.Show();

        string storeCode = shopItem.itemStoreCode;
        print("Preparing to buy in-app item: " + storeCode);

        // This returns before the outcome is known, and OnPurchaseCompleted or OnPurchaseFailed
        // finishes the flow.
        PurchaseManager.Instance.Purchase(storeCode);

    }

    private void ProceedBuyItem(ShopItem.PurchasedItem purchasedItem)
    {
        RewardData rewardData = BuyInGameItem(purchasedItem);

        ShopItem shopItem = purchasedItem.shopItem;
        // Powerups record an analytics event with type and quantity and show no reward screen;
        // every other type shows one.
        if(shopItem.itemType == ItemType.Powerup)
        {
            PowerupShopItem powerupItem = (PowerupShopItem)shopItem;

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("timestamp", DateTime.Now);
            parameters.Add("type", powerupItem.powerupType.ToString());
            parameters.Add("qty", purchasedItem.qty);

            Analytics.CustomEvent(PURCHASE_POWERUP_EVENT, parameters);
        }
        else
        {
            ShowSuccessfulPurchase(shopItem, rewardData);
        }
    }


    /// <summary>
    /// Called after an In-App purchase has been completed.
    /// </summary>
    /// <param name="product">The purchased product.</param>
    public void OnPurchaseCompleted(PurchaseManager purchaseManager, Product product, ValidationResult result)
    {
        print("ShopManager successfully purchased item with id: " + product.definition.id);

        // Find returns the first item whose store code equals the product id, or null when none
        // matches.
        ShopItem shopItem = shopItems.Find(x => x.itemStoreCode == product.definition.id);

        Grid.spinner.Hide();


        //Create new PurchasedItem and proceed with the transaction.
        ShopItem.PurchasedItem purchasedItem = new ShopItem.PurchasedItem(shopItem, 1);
        ProceedBuyItem(purchasedItem);

        // The in-app flag is set and saved only after the reward has been processed.
        AccountManager.Instance.SaveData.HasPurchasedInApp = true;
        AccountManager.Instance.Save();
    }

    /// <summary>
    /// Called when a purchase is failed.
    /// </summary>
    /// <param name="reason">The reason the purchase failed.</param>
    public void OnPurchaseFailed(PurchaseManager purchaseManager, Product product, PurchaseFailureReason reason)
    {
        // The product can be null on failure, so its id is logged only when present; the spinner
        // and failed modal run either way.
        if (product != null)
        {
            print("ShopManager failed to purchase item with id: " + product.definition.id + ". Reason: " + reason.ToString());
        }

        Grid.spinner.Hide();

        ShowFailedPurchase();
    }
    #endregion

    private RewardData BuyInGameItem(ShopItem.PurchasedItem purchasedItem)
    {
        RewardData rewardData = Grid.rewardsManager.GetRewardDataForShopItem(purchasedItem);

        // Recording the balance before AwardRewards lets the reward screen count up from it. With
        // 500 coins and a 200-coin soft purchase, the start is 300.
        rewardData.startingCoins = Grid.coinManager.Coins;
        Grid.coinManager.StartingCoins = rewardData.startingCoins;

        Grid.rewardsManager.AwardRewards(rewardData);

        return rewardData;
    }

    public bool CanBuyItem(ShopItem item, int qty=1)
    {
        if (item == null)
        {
            Debug.LogError("Item is null. Check ShopManager.");
            return false;
        }

        if (item.costType == CostType.Soft)
        {
            // Cost scales with quantity, and an exact balance is enough: cost 50 and qty 3 needs
            // at least 150 coins.
            return Grid.coinManager.Coins >= item.cost * qty;
        }
        else
        {
            //All in-app items can be purchased
            return true;
        }
    }

    #region ShowModal
    public void ShowItem(ShopItem shopItem)
    {
        // Promo items skip the info modal and go straight to the rewards manager.
        if (shopItem.itemType == ItemType.Promo)
        {
            PromoShopItem promoShopItem = (PromoShopItem)shopItem;
            Grid.rewardsManager.ProcessPromoItem(promoShopItem);
        }
        else
        {
            ShowItemInfo(shopItem);
        }
    }

    private void ShowItemInfo(ShopItem shopItem)
    {
        // Find returns the first group of that type, and the cast assumes it is a
        // ShopItemInfoModalGroup.
        ShopItemInfoModalGroup modal = (ShopItemInfoModalGroup) Grid.modalManager.modalGroupList.Find(group => group.groupType == ModalGroupType.PurchaseShopItem);
        modal.SetItem(shopItem);
        // The item is set before the group is shown, so the group opens on this item.
        Grid.modalManager.ShowModal(ModalGroupType.PurchaseShopItem);
    }

    public void ShowSuccessfulPurchase(ShopItem shopItem, RewardData rewardData)
    {
        // The reward screen is driven directly on the group, without going through ShowModal.
        ShopItemInfoModalGroup modal = (ShopItemInfoModalGroup)Grid.modalManager.modalGroupList.Find(group => group.groupType == ModalGroupType.PurchaseShopItem);

        //Show Reward Screen
        modal.ShowRewards(rewardData);
    }

    public void ShowFailedPurchase()
    {
        ShopItemInfoModalGroup modal = (ShopItemInfoModalGroup)Grid.modalManager.modalGroupList.Find(group => group.groupType == ModalGroupType.PurchaseShopItem);

        modal.ShowFailedModal();
    }
    #endregion
}
