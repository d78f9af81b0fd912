/*
 * Welcome modal that grants the one-time initial coin reward. Confirming in the main menu scene
 * while the credits object is inactive claims the reward and plays the coin animation. When the
 * animation completes, the coins are awarded and the modal closes. OnShow attaches that completion
 * listener and OnHide detaches it, so awarding happens only while the modal is shown. Once the
 * reward is claimed, confirming just closes the modal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitialRewardModal : BaseModal
{
    public GameObject creditsObject;

    public ParticleRewarder particleRewarder;
    public Transform particleRewarderOrigin;

    public Text welcomeText;
    public Text descriptionText;
    public Text confirmText;

    void Start()
    {
        particleRewarder.spawnPoint = particleRewarderOrigin;

        GameRewardData gameRewardData = Grid.rewardsManager.GetGameRewardDataForKey("coins");
        // The displayed reward amount is set once here, from the rewards manager's
        // initialCoinReward.
        GameRewardDataPair gameRewardDataPair = new GameRewardDataPair(gameRewardData, Grid.rewardsManager.initialCoinReward);
        particleRewarder.SetReward(gameRewardDataPair);

        Grid.languageController.ChangeLanguage += ChangeLanguage;
        ChangeLanguage();
    }

    void OnDestroy()
    {
        Grid.languageController.ChangeLanguage -= ChangeLanguage;
    }

    void ChangeLanguage()
    {
        string welcome = Grid.languageController.GetText("modal_initial_title");
        if (welcome != null)
            welcomeText.text = welcome;
        string description = Grid.languageController.GetText("modal_initial_description");
        if (description != null)
            descriptionText.text = description;
        string confirm = Grid.languageController.GetText("modal_confirm");
        if (confirm != null)
            confirmText.text = confirm;
    }

    public override void Confirm()
    {
        base.Confirm();
        if (!Grid.rewardsManager.HasClaimedReward(RewardType.Initial_Reward))
        {
            // The non-short-circuit & evaluates both sides, so creditsObject is read even outside
            // the main menu. When either check fails and the reward is unclaimed, nothing further
            // happens here.
            if (SceneManager.GetActiveScene().name == "_MainMenu" & !creditsObject.activeSelf)
            {
                // The reward is claimed before the animation plays, so a second Confirm during the
                // animation takes the Close branch.
                Grid.rewardsManager.ClaimReward(RewardType.Initial_Reward);
                ShowReward();
            }
        }
        else
        {
            Close();
        }
    }

    void ShowReward()
    {
        particleRewarder.TriggerReward();
    }

    void OnRewardFinished()
    {
        RewardData rewardData = Grid.rewardsManager.GetRewardData(RewardType.Initial_Reward);
        Grid.coinManager.StartingCoins = rewardData.startingCoins;
        Grid.rewardsManager.AwardRewards(rewardData);
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();
        particleRewarder.didCompleteAnim.AddListener(OnRewardFinished);
        // The starting coins are captured on each show, so the animation counts up from the
        // current balance.
        particleRewarder.SetStartingCoins(Grid.coinManager.Coins);
    }

    protected override void OnHide()
    {
        base.OnHide();
        particleRewarder.didCompleteAnim.RemoveListener(OnRewardFinished);
    }
}
