/*
 * Opens the daily reward modal with the group and closes the group when that modal closes. When
 * the modal reports an earnable day, it re-enables the watch-ad button, points the reward handler
 * at this group's reward modal, loads the daily rewards and shows them. Back presses are ignored.
 */
using UnityEngine;

public class DailyRewardModalGroup : ModalGroup
{
    public DailyRewardModal dailyRewardModal;
    public RewardModal rewardModal;
    public AdRewardHandler adRewardHandler;
    private void Start()
    {
        dailyRewardModal.OnClose += OnClose;
        dailyRewardModal.OnCheckDay += ShowRewards;
    }

    public override void Show()
    {
        base.Show();

        dailyRewardModal.Show();
    }

    private void ShowRewards()
    {
        adRewardHandler.watchAdButton.SetActive(true);
        Grid.rewardHandler.SetModal(rewardModal);
        Grid.rewardHandler.SetRewards(Grid.dailyRewardManager.GetRewardData());
        Grid.rewardHandler.ShowRewards();

        // The particle start uses the coin manager's StartingCoins as it stands after ShowRewards.
        rewardModal.SetParticleStartingCoins(Grid.coinManager.StartingCoins);
    }

    void OnClose()
    {
        Close();
    }

    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        // Ignore back press
    }
}
