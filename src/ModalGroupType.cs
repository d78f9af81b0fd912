/// <summary>
/// Identifies a ModalGroup to ModalManager.ShowModal.
/// </summary>
public enum ModalGroupType
{
    Settings,
    DailyReward,
    InitialReward,
    FacebookLogin,
    CloudSync,
    GrantPermission,
    NoCoinsWarning,
    NoPowerupsWarning,
    PromoReward,
    PurchaseShopItem,
}
