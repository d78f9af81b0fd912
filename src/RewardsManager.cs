using UnityEngine;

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
}

public enum RewardState
{
    Disabled,
    Unclaimed,
    Claimed,
}

public class RewardItem
{
    public RewardType rewardType;

    public RewardState rewardState;
}
