/*
 * Shown after a failed power-up purchase, offering an ad whose completion grants the watch-ad coin
 * reward. SetPowerupItem fills the power-up image, reward amount and localized texts. WatchAd
 * plays the ad; on success the scene's particle rewarder animates the coins while RewardsManager
 * grants them. The modal hides once the animation ends, calling its OnClose listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.Util;
using System;

public class PurchasePowerupFailedModal : BaseModal
{
    public ParticleRewarder particleRewarder;
    public Transform particleRewarderOrigin;
    public Image powerupImage;
    public Text rewardAmount;

    Action _onClose;

    public Text needMoreCoinsText;
    public Text dontHaveEnoughText;
    public Text watchVideo;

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

    /// <summary>
    /// Uses the first ParticleRewarder in the scene and makes this modal's origin its spawn point.
    /// </summary>
    void Start ()
    {
        particleRewarder = FindObjectOfType<ParticleRewarder>();
        particleRewarder.spawnPoint = particleRewarderOrigin;
        particleRewarder.didCompleteAnim.AddListener(RewardFinished);
    }

    public void SetPowerupItem(PowerupShopItem powerupItem)
    {
        powerupImage.sprite = powerupItem.itemSprite;
        powerupImage.SetNativeSize();
        rewardAmount.text = Grid.rewardsManager.watchAdReward.ToString();
        ChangeLanguage();
    }

    void ChangeLanguage()
    {
        var needMoreCoinsModalText = Grid.languageController.GetText("modal_fail_purchase");

        if(needMoreCoinsModalText != null)
            needMoreCoinsText.text = needMoreCoinsModalText;

        var dontHaveText = Grid.languageController.GetText("modal_powerup_purchase_failed");

        if (dontHaveText != null)
            dontHaveEnoughText.text = dontHaveText;

        var watchVideoText = Grid.languageController.GetText("modal_watch_a_video");

        if(watchVideoText != null)
            watchVideo.text = watchVideoText;
    }

    public void WatchAd()
    {
        SingletonBehaviour<PA_AdManager>.Instance.ShowAd(OnWatchAdSuccess, null);
    }

    void OnWatchAdSuccess()
    {
        Debug.Log("ON WATCH AD SUCCESS!");

        ShowReward();
    }

    void ShowReward()
    {
        // Remove then add leaves exactly one registration, even after RewardFinished has removed
        // it.
        particleRewarder.didCompleteAnim.RemoveListener(RewardFinished);
        particleRewarder.didCompleteAnim.AddListener(RewardFinished);

        var gameRewardData = Grid.rewardsManager.GetGameRewardDataForKey("coins");

        // Set before awarding so the animation counts up from the balance the player had.
        particleRewarder.SetStartingCoins(Grid.coinManager.Coins);

        var rewardPair = new GameRewardDataPair(gameRewardData, Grid.rewardsManager.watchAdReward);
        particleRewarder.SetReward(rewardPair);

        particleRewarder.TriggerReward();

        // Built by RewardsManager with watchAdReward coins and startingCoins read from the current
        // balance, matching the animation's starting point.
        var rewardData = Grid.rewardsManager.GetRewardData(RewardType.WatchAd);

        Grid.coinManager.StartingCoins = rewardData.startingCoins;
        Grid.rewardsManager.AwardRewards(rewardData);
    }

    void RewardFinished()
    {
        // Unhooked so later rewards played by the shared rewarder don't hide this modal.
        particleRewarder.didCompleteAnim.RemoveListener(RewardFinished);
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
