/*
 * Groups the modals around buying one shop item. SetItem must come first: it routes power-ups to
 * their info and failed-purchase modals and other items to the general info modal. Show then opens
 * the power-up info or starts the purchase directly, and ShowFailedModal picks the failed modal by
 * the same item type.
 */
using UnityEngine;

public class ShopItemInfoModalGroup : ModalGroup
{
    public ShopItemInfoModal shopItemInfoModal;
    public PowerupShopItemInfoModal powerupShopItemInfoModal;
    public PurchasePowerupFailedModal purchasePowerupFailedModal;
    public PurchaseFailedModal purchaseFailedModal;

    public RewardModal rewardModal;

    private ShopItem shopItem;

    // Use this for initialization
    void Start()
    {
        // Closing either info modal or the general failed modal closes the whole group.
        shopItemInfoModal.OnClose += OnClose;
        powerupShopItemInfoModal.OnClose += OnClose;
        purchaseFailedModal.OnClose += OnClose;
    }

    public override void Show()
    {
        base.Show();

        if (shopItem.itemType == ItemType.Powerup)
        {
            powerupShopItemInfoModal.Show();
        }
        else
        {
            shopItemInfoModal.BuyItem();
        }
    }

    public void ShowRewards(RewardData rewardData)
    {
        // OnFinishRewards drops duplicate handlers, so repeated calls still close the group once,
        // and the handler removes itself when the rewards end.
        Grid.rewardHandler.OnFinishRewards += OnFinishRewards;
        // The modal is hooked and the rewards loaded before ShowRewards shows the first one.
        Grid.rewardHandler.SetModal(rewardModal);
        Grid.rewardHandler.SetRewards(rewardData);
        Grid.rewardHandler.ShowRewards();
        rewardModal.SetParticleStartingCoins(Grid.coinManager.StartingCoins);
    }

    public void ShowFailedModal()
    {
        if (shopItem.itemType == ItemType.Powerup)
        {
            purchasePowerupFailedModal.Show();
        }
        else
        {
            purchaseFailedModal.Show();
        }
    }

    public void SetItem(ShopItem shopItem)
    {
        this.shopItem = shopItem;

        if(shopItem.itemType == ItemType.Powerup)
        {
            powerupShopItemInfoModal.SetItem(shopItem);
            purchasePowerupFailedModal.SetPowerupItem((PowerupShopItem)shopItem);
        }
        else
        {
            shopItemInfoModal.SetItem(shopItem);
        }
    }

    private void OnClose()
    {
        Close();
    }

    private void OnFinishRewards(RewardData rewardData)
    {
        Grid.rewardHandler.OnFinishRewards -= OnFinishRewards;
        Close();
    }

    /// <summary>
    /// Back closes all four child modals, whichever is showing.
    /// </summary>
    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        shopItemInfoModal.Close();
        powerupShopItemInfoModal.Close();
        purchasePowerupFailedModal.Close();
        purchaseFailedModal.Close();
    }

}
