using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Lanretor.Util;

/// <summary>
/// Reward sources; WatchAd is what the powerup purchase-failed modal awards.
/// </summary>
public enum RewardType
{
    DailyReward,
    FacebookLogin,
    RatingPopup,
    FreeCoins,
    MayanCoinPusher,
    UfoCatcher,
    WatchAd,
    ScratchCard,
    Initial_Reward,
}

public enum RewardState
{
    Disabled,
    Unclaimed,
    Claimed,
    BeginClaim,
}

public class RewardItem
{
    public RewardType rewardType;

    public RewardState rewardState;
}

/// <summary>
/// The rewards the game hands out: which ones the player has claimed (saved by RewardType), what
/// each one holds, and granting it. A RewardData lists a chest, bundle or membership together
/// with its contents, so the reward modals show each part and AwardRewards grants the coins,
/// power-ups and membership among them.
/// </summary>
public class RewardsManager : MonoBehaviour
{
    public GameRewardList rewardList;
    public MembershipManager membershipManager;

    public int duplicatePrizeReward;
    public int watchAdReward;
    public int initialCoinReward;
    public int fbLoginReward;

    private Action _onSyncRewards;
    public event Action OnSyncRewards
    {
        add
        {
            _onSyncRewards -= value;
            _onSyncRewards += value;
        }
        remove
        {
            _onSyncRewards -= value;
        }
    }

    void OnEnable()
    {
        SingletonBehaviour<EventManager>.Instance.AddListener<OnLoadSceneFinishEvent>(OnLoadSceneFinish);
    }

    void OnDisable()
    {
        SingletonBehaviour<EventManager>.Instance.RemoveListener<OnLoadSceneFinishEvent>(OnLoadSceneFinish);
    }

    /// <summary>
    /// Runs each time the save data is loaded or synced; the claimed states may have changed, so
    /// the listeners check again.
    /// </summary>
    public void Initialize()
    {
        if (_onSyncRewards != null)
        {
            _onSyncRewards();
        }
    }

    /// <summary>
    /// The doors have opened on a new scene; on the main menu this shows the rewards waiting.
    /// </summary>
    void OnLoadSceneFinish(OnLoadSceneFinishEvent aEvent)
    {
        CheckUnclaimedRewards();
    }

    /// <summary>
    /// Shows the welcome reward and the daily reward when they are due. Both can only be claimed
    /// on the main menu, so elsewhere nothing is checked.
    /// </summary>
    public void CheckUnclaimedRewards()
    {
        if (SceneManager.GetActiveScene().name != "_MainMenu")
        {
            return;
        }

        Grid.initialRewardManager.CheckReward();
        Grid.dailyRewardManager.CheckReward();
    }

    public bool HasClaimedReward(RewardType rewardType)
    {
        return SingletonBehaviour<AccountManager>.Instance.SaveData.GetGameReward(rewardType) == RewardState.Claimed;
    }

    public void ClaimReward(RewardType rewardType)
    {
        SingletonBehaviour<AccountManager>.Instance.SaveData.SetGameReward(rewardType, RewardState.Claimed);
    }

    public bool HasClaimedPromoType(PromoType promoType)
    {
        return HasClaimedReward(RewardTypeForPromo(promoType));
    }

    /// <summary>
    /// A watch-ad promo plays an ad and rewards each completed view. Any other promo opens its
    /// page once: its reward is marked as begun, and PromoHandler grants it when the game resumes.
    /// </summary>
    public void ProcessPromoItem(PromoShopItem promoShopItem)
    {
        RewardType rewardType = RewardTypeForPromo(promoShopItem.promoType);

        if (rewardType == RewardType.WatchAd)
        {
            SingletonBehaviour<PA_AdManager>.Instance.ShowAd(Grid.promoHandler.OnWatchedAd);
            return;
        }

        if (HasClaimedReward(rewardType))
        {
            return;
        }

        SingletonBehaviour<AccountManager>.Instance.SaveData.SetGameReward(rewardType, RewardState.BeginClaim);
        Application.OpenURL(promoShopItem.url);
    }

    public GameRewardData GetGameRewardDataForKey(string key)
    {
        return rewardList.GetRewardForKey(key);
    }

    public PowerupRewardData GetRewardForPowerup(PowerupType powerupType)
    {
        return rewardList.powerupRewardList.Find(x => x.powerupType == powerupType);
    }

    /// <summary>
    /// The coins of a one-off reward; a promo gives the amount its shop item shows.
    /// </summary>
    public RewardData GetRewardData(RewardType rewardType)
    {
        RewardData rewardData = NewRewardData();
        GameRewardData coins = GetGameRewardDataForKey("coins");

        switch (rewardType)
        {
            case RewardType.FacebookLogin:
                AddReward(rewardData, coins, fbLoginReward);
                break;
            case RewardType.Initial_Reward:
                AddReward(rewardData, coins, initialCoinReward);
                break;
            case RewardType.WatchAd:
                AddReward(rewardData, coins, watchAdReward);
                break;
            default:
                ShopItem promoItem = Grid.shopManager.shopItemData.shopItemList.Find(x => x is PromoShopItem
                    && RewardTypeForPromo(((PromoShopItem)x).promoType) == rewardType);
                AddReward(rewardData, coins, ((PromoShopItem)promoItem).amount);
                break;
        }

        return rewardData;
    }

    public RewardData GetRewardDataForKey(string key, int amount)
    {
        RewardData rewardData = NewRewardData();
        AddReward(rewardData, GetGameRewardDataForKey(key), amount);
        return rewardData;
    }

    /// <summary>
    /// What a bought item holds, times the quantity bought.
    /// </summary>
    public RewardData GetRewardDataForShopItem(ShopItem.PurchasedItem purchasedItem)
    {
        RewardData rewardData = NewRewardData();
        ShopItem shopItem = purchasedItem.shopItem;
        int qty = purchasedItem.qty;

        if (shopItem is CoinShopItem)
        {
            AddReward(rewardData, GetGameRewardDataForKey("coins"), ((CoinShopItem)shopItem).noOfCoins * qty);
        }
        else if (shopItem is RandomCoinShopItem)
        {
            for (int i = 0; i < qty; i++)
            {
                AddReward(rewardData, GetGameRewardDataForKey("coins"), ((RandomCoinShopItem)shopItem).GetCoins);
            }
        }
        else if (shopItem is ChestShopItem)
        {
            ChestShopItem chestItem = (ChestShopItem)shopItem;
            rewardData.AddGameReward(rewardList.chestRewardList.Find(x => x.chestType == chestItem.chestType), qty);
            AddChestContents(rewardData, chestItem.noOfCoins * qty, chestItem.noOfPowerups * qty);
        }
        else if (shopItem is MembershipShopItem)
        {
            MembershipShopItem membershipItem = (MembershipShopItem)shopItem;
            AddReward(rewardData, rewardList.membershipRewardList.Find(x => x.membershipType == membershipItem.membershipType), qty);
        }
        else if (shopItem is PowerupShopItem)
        {
            AddReward(rewardData, GetRewardForPowerup(((PowerupShopItem)shopItem).powerupType), qty);
        }
        else if (shopItem is BundleShopItem)
        {
            AddReward(rewardData, rewardList.bundleRewardList.Find(x => x.bundle == shopItem), qty);
        }

        return rewardData;
    }

    /// <summary>
    /// Grants the coins (any key containing "coins", as the particle rewarder counts them), the
    /// power-ups and the membership in rewardData. Chest and bundle entries grant nothing of their
    /// own: their contents are listed beside them.
    /// </summary>
    public void AwardRewards(RewardData rewardData)
    {
        foreach (GameRewardDataPair pair in rewardData.rewardTable.Values)
        {
            GameRewardData reward = pair.gameReward;

            if (reward is PowerupRewardData)
            {
                Grid.powerupManager.AddPowerup(((PowerupRewardData)reward).powerupType, pair.amount);
            }
            else if (reward is MembershipRewardData)
            {
                membershipManager.SetMembership(((MembershipRewardData)reward).membershipType, DateTime.Now);
            }
            else if (reward.key.Contains("coins"))
            {
                Grid.coinManager.AddCoin(pair.amount);
            }
        }
    }

    /// <summary>
    /// Promo members are named after the reward type they are saved under.
    /// </summary>
    RewardType RewardTypeForPromo(PromoType promoType)
    {
        return (RewardType)Enum.Parse(typeof(RewardType), promoType.ToString());
    }

    RewardData NewRewardData()
    {
        RewardData rewardData = new RewardData();
        rewardData.startingCoins = Grid.coinManager.Coins;
        return rewardData;
    }

    /// <summary>
    /// Adds amount of reward, with what a chest, bundle or membership holds; a random reward adds
    /// a value drawn from its range for each one. A zero amount adds nothing, so a chest without
    /// coins shows no coin reward.
    /// </summary>
    void AddReward(RewardData rewardData, GameRewardData reward, int amount)
    {
        if (amount < 1)
        {
            return;
        }

        if (reward is ChestRewardData)
        {
            ChestRewardData chest = (ChestRewardData)reward;
            rewardData.AddGameReward(chest, amount);
            AddChestContents(rewardData, chest.noOfCoins * amount, chest.noOfPowerups * amount);
        }
        else if (reward is BundleRewardData)
        {
            BundleShopItem bundle = ((BundleRewardData)reward).bundle;
            rewardData.AddGameReward(reward, amount);
            AddReward(rewardData, GetGameRewardDataForKey("coins"), bundle.leftItem.noOfCoins * amount);
            foreach (BundleShopItem.BundleItem bundleItem in bundle.rightItems)
            {
                AddReward(rewardData, GetRewardForPowerup(bundleItem.item.powerupType), bundleItem.quantity * amount);
            }
        }
        else if (reward is MembershipRewardData)
        {
            MembershipRewardData membership = (MembershipRewardData)reward;
            rewardData.AddGameReward(membership, amount);
            AddReward(rewardData, GetGameRewardDataForKey("coins"), membership.noOfCoins * amount);
            AddReward(rewardData, rewardList.chestRewardList.Find(x => x.chestType == membership.chestType), amount);
        }
        else if (reward is RandomGameRewardData)
        {
            Vector2 range = ((RandomGameRewardData)reward).range;
            int total = 0;
            for (int i = 0; i < amount; i++)
            {
                // The int Range excludes the upper bound, as RandomCoinShopItem draws its coins.
                total += UnityEngine.Random.Range((int)range.x, (int)range.y);
            }
            rewardData.AddGameReward(reward, total);
        }
        else
        {
            rewardData.AddGameReward(reward, amount);
        }
    }

    /// <summary>
    /// The coins and the power-ups, each drawn at random from every power-up reward, of a chest.
    /// </summary>
    void AddChestContents(RewardData rewardData, int noOfCoins, int noOfPowerups)
    {
        AddReward(rewardData, GetGameRewardDataForKey("coins"), noOfCoins);

        List<PowerupRewardData> powerups = rewardList.powerupRewardList;
        for (int i = 0; i < noOfPowerups; i++)
        {
            AddReward(rewardData, powerups[UnityEngine.Random.Range(0, powerups.Count)], 1);
        }
    }
}
