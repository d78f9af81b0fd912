/*
 * When the app resumes, scans the saved reward states, and each one in BeginClaim is shown in the
 * promo reward modal and claimed, with its list index used as the RewardType. OnFinishRewards
 * unsubscribes itself, sets StartingCoins and awards the rewards. A watched ad goes through the
 * same path with WatchAd.
 */
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Ads;
using PocketArcade;
using Lanretor.Util;

public class PromoHandler : MonoBehaviour 
{
    public RewardModal promoModal;

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
            CheckClaimedRewards();
    }

    void CheckClaimedRewards()
    {
        // Resume checks are skipped when no save data is loaded or no shop scroller exists in the
        // scene.
        if (SingletonBehaviour<AccountManager>.Instance.SaveData == null)
            return;

        ShopScrollerController shopScrollerController = FindObjectOfType<ShopScrollerController>();
        if (shopScrollerController == null)
            return;

        List<EncryptedInt> gameRewards = SingletonBehaviour<AccountManager>.Instance.SaveData.GameRewards;
        for (int i = 0; i < gameRewards.Count; i ++)
        {
            RewardState rewardState = (RewardState)gameRewards[i].Value;
            if (rewardState == RewardState.BeginClaim)
            {
                RewardType rewardType = (RewardType)i;
                ShowReward(rewardType);
                Grid.rewardsManager.ClaimReward(rewardType);
                shopScrollerController.UpdatePromoAvailable();
            }
        }
    }

    void ShowReward(RewardType rewardType)
    {
        Grid.rewardHandler.OnFinishRewards += OnFinishRewards;

        Debug.Log("SHOW");
        Grid.rewardHandler.SetModal(promoModal);
        RewardData rewardData = Grid.rewardsManager.GetRewardData(rewardType);
        // The starting coins are the current balance, which OnFinishRewards later writes to the
        // coin manager before awarding.
        rewardData.startingCoins = Grid.coinManager.Coins;
        Grid.rewardHandler.SetRewards(rewardData);
        Grid.modalManager.ShowModal(ModalGroupType.PromoReward);
    }

    public void AddFinishReward()
    {
        Grid.rewardHandler.OnFinishRewards += OnFinishRewards;
    }

    public void RemoveFinishReward()
    {
        Grid.rewardHandler.OnFinishRewards -= OnFinishRewards;
    }

    void OnFinishRewards(RewardData rewardData)
    {
        RemoveFinishReward();
        Grid.coinManager.StartingCoins = rewardData.startingCoins;
        Grid.rewardsManager.AwardRewards(rewardData);
    }

    public void OnWatchedAd()
    {
        ShowReward(RewardType.WatchAd);
    }
}
