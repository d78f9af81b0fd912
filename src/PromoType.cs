/// <summary>
/// Shop promos; each member has the name of the RewardType its claim is saved under.
/// </summary>
public enum PromoType
{
    RatingPopup,
    FreeCoins,
    MayanCoinPusher,
    UfoCatcher,
    WatchAd,
    ScratchCard,
}
