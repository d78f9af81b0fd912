/*
 * Showing the group shows the promo modal, sets its particle starting coins to the current balance
 * and tells the reward handler to show the rewards; the modal's close closes the group.
 */
using UnityEngine;

public class PromoModalGroup : ModalGroup
{
    public RewardModal promoModal;

    void Start()
    {
        promoModal.OnClose += OnClose;
    }

    public override void Show()
    {
        base.Show();
        promoModal.Show();
        ShowRewards();
    }

    private void ShowRewards()
    {
        promoModal.SetParticleStartingCoins(Grid.coinManager.Coins);
        Grid.rewardHandler.ShowRewards();
    }

    void OnClose()
    {
        Close();
    }

    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        promoModal.Close();
    }
}
