/*
 * Plays an ad, and only its success callback hides the watch-ad button, applies the reward
 * multiplier and closes the reward modal.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Lanretor.Util;

public class AdRewardHandler : MonoBehaviour
{
    public RewardModal rewardModal;
    public GameObject watchAdButton;
    /// <summary>
    /// With the default of 2, a successful ad doubles the pending reward through the reward
    /// handler.
    /// </summary>
    public int multiplier = 2;

    public void ShowAd()
    {
        PA_AdManager.Instance.ShowAd(() =>
        {
            AwardReward();
        }, null);
    }

    private void AwardReward()
    {
        watchAdButton.SetActive(false);
        Grid.rewardHandler.SetMultiplier(multiplier);
        rewardModal.Close();
    }
}
