/*
 * Confirms a purchase with the item's sprite and name; Confirm plays the item's reward animation
 * through the scene's particle rewarder, hides when it ends, then calls the OnClose listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PurchaseSuccessModal : RewardModal
{
    public Image itemSprite;
    public Text itemDescription;

    /// <summary>
    /// particleRewarder and its origin belong to RewardModal; this takes the first rewarder in the
    /// scene.
    /// </summary>
    private void Start ()
    {
        particleRewarder = FindObjectOfType<ParticleRewarder>();
        particleRewarder.spawnPoint = particleRewarderOrigin;
        particleRewarder.didCompleteAnim.AddListener(RewardFinished);
    }

    Action _onClose;

    public event Action OnClose
    {
        add
        {
            _onClose -= value;
            _onClose += value;
        }
        remove
        {
            _onClose -= value;
        }
    }

    ShopItem item;

    /// <summary>
    /// Must run before Confirm, which reads the stored item's key and qty.
    /// </summary>
    public void SetItem(ShopItem shopItem)
    {
        item = shopItem;
        itemSprite.sprite = shopItem.itemSprite;
        itemSprite.SetNativeSize();
        itemDescription.text = "You now have a\n" + shopItem.itemName;
    }

    public void Confirm()
    {
        ShowReward();
    }

    void ShowReward()
    {
        var gameRewardData = Grid.rewardsManager.GetGameRewardDataForKey(item.key);
        // An item with no reward entry skips the animation and hides at once.
        if (gameRewardData != null)
        {
            particleRewarder.SetStartingCoins(Grid.coinManager.Coins);
            var rewardPair = new GameRewardDataPair(gameRewardData, item.qty);
            particleRewarder.SetReward(rewardPair);

            particleRewarder.TriggerReward();
        }
        else
        {
            RewardFinished();
        }
    }

    void RewardFinished()
    {
        this.Hide();
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (_onClose != null)
        {
            _onClose();
        }
    }
}
