/*
 * Runs the Facebook login flow and its one-time coin reward. LoginToFacebook shows the spinner and
 * starts the login, and the callbacks record the result. When rewards sync while the user is
 * logged in, a first login plays the coin animation and claims and awards the reward, while an
 * already claimed reward skips straight to RewardFinished. RewardFinished is also called on a
 * login error. It waits half a second, hides the spinner, reports the result to OnLoginResult
 * listeners and hides the modal on success. Each hide raises OnRewardFinished.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.Social;
using Lanretor.Util;
using PocketArcade;

public class FacebookLoginModal : BaseModal
{
    public Button loginButton;
    
    public ParticleRewarder particleRewarder;
    public Transform particleRewarderOrigin;

    private Action<LoginResult> _onLoginResult;
    /// <summary>
    /// Each add removes the handler first, so a handler is registered at most once and never fires
    /// twice per result.
    /// </summary>
    public event Action<LoginResult> OnLoginResult
    {
        add { _onLoginResult -= value; _onLoginResult += value; }
        remove { _onLoginResult -= value; }
    }

    private Action _onRewardFinished;
    public event Action OnRewardFinished
    {
        add { _onRewardFinished -= value; _onRewardFinished += value; }
        remove { _onRewardFinished -= value; }
    }
    
    /// <summary>
    /// Holds the enum's zero value until a login callback sets it, and SendResult reads it after
    /// the delay.
    /// </summary>
    private LoginResult loginResult;

    public Text connectToFB;
    public Text loginWithFB;
    public Text get100coinsforFREE;
    public Text backupyourprogress;
    public Text layacrossmultipledevices;

    /// <summary>
    /// Start subscribes to language changes; OnDestroy unsubscribes, so this modal is no listener
    /// after it is destroyed.
    /// </summary>
    void Start()
    {
        particleRewarder.spawnPoint = particleRewarderOrigin;

        Grid.languageController.ChangeLanguage += ChangeLanguage;
        ChangeLanguage();
    }

    void OnDestroy()
    {
        Grid.languageController.ChangeLanguage -= ChangeLanguage;
    }

    void ChangeLanguage()
    {
        string connectText = Grid.languageController.GetText("menu_fb_connect");
        // A null lookup keeps the label's existing text, so a missing key never blanks a label.
        if (connectText != null)
            connectToFB.text = connectText;
        string loginText = Grid.languageController.GetText("menu_fb_login");
        if (loginText != null)
            loginWithFB.text = loginText;
        string coinsText = Grid.languageController.GetText("modal_get_100");
        if (coinsText != null)
            get100coinsforFREE.text = coinsText;
        string backupText = Grid.languageController.GetText("modal_fb_item2_title");
        if (backupText != null)
            backupyourprogress.text = backupText;
        string devicesText = Grid.languageController.GetText("modal_fb_item3_title");
        if (devicesText != null)
            layacrossmultipledevices.text = devicesText;
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a sync that arrives while the modal is inactive does
        // not run the reward path here.
        Grid.rewardsManager.OnSyncRewards += OnSyncRewards;
    }

    void OnDisable()
    {
        Grid.rewardsManager.OnSyncRewards -= OnSyncRewards;
    }

    void OnSyncRewards()
    {
        // Sync events are ignored unless the manager reports a logged-in user.
        if(FacebookManager.Instance.IsLoggedIn)
        {
            if (!Grid.rewardsManager.HasClaimedReward(RewardType.FacebookLogin))
            {
                // The animation reads the coin balance before AwardRewards runs, so it counts up
                // from the balance the player had before the reward.
                ShowReward();
                Grid.rewardsManager.ClaimReward(RewardType.FacebookLogin);
                RewardData rewardData = Grid.rewardsManager.GetRewardData(RewardType.FacebookLogin);
                Grid.coinManager.StartingCoins = rewardData.startingCoins;
                Grid.rewardsManager.AwardRewards(rewardData);
            }
            else
            {
                // A reward that is already claimed skips the animation and goes straight to
                // reporting the result.
                RewardFinished();
            }
        }
    }

    public void LoginToFacebook()
    {
        // The spinner stays up until SendResult hides it, which follows the animation, the already
        // claimed path or the error callback.
        FacebookManager.Instance.LogInWithReadPermissions(OnFacebookLogin, OnFacebookLoginError);
        Grid.spinner.Show();
    }

    /// <summary>
    /// Only records success; the reward and the result report wait for the rewards sync handled in
    /// OnSyncRewards.
    /// </summary>
    public void OnFacebookLogin(FacebookManager facebookManager, Facebook.Unity.IResult result)
    {
        loginResult = LoginResult.Success;
    }

    public void OnFacebookLoginError(FacebookManager facebookManager, Facebook.Unity.IResult result)
    {
        loginResult = LoginResult.Failed;
        RewardFinished();
    }

    void ShowReward()
    {
        // Removing before adding keeps exactly one RewardFinished listener when ShowReward runs
        // more than once.
        particleRewarder.didCompleteAnim.RemoveListener(RewardFinished);
        particleRewarder.didCompleteAnim.AddListener(RewardFinished);

        GameRewardData gameRewardData = Grid.rewardsManager.GetGameRewardDataForKey("coins");
        particleRewarder.SetStartingCoins(Grid.coinManager.Coins);
        GameRewardDataPair gameRewardDataPair = new GameRewardDataPair(gameRewardData, Grid.rewardsManager.fbLoginReward);
        particleRewarder.SetReward(gameRewardDataPair);

        particleRewarder.TriggerReward();
    }

    void RewardFinished()
    {
        // Detaching here means each ShowReward call leads to RewardFinished at most once through
        // the animation.
        particleRewarder.didCompleteAnim.RemoveListener(RewardFinished);
        StartCoroutine(SendResult());
    }

    IEnumerator SendResult()
    {
        yield return new WaitForSeconds(0.5f);
        Grid.spinner.Hide();
        // With no result listener the spinner still hides, but Hide is not called, even on
        // success.
        if(_onLoginResult != null)
        {
            _onLoginResult(loginResult);
            if(loginResult == LoginResult.Success)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Plays the animation without claiming or awarding, and the result goes out through
    /// RewardFinished when the animation completes.
    /// </summary>
    public void SendLoginSuccess()
    {
        ShowReward();
    }

    public void SendLoginFailed()
    {
        Hide();
    }

    public void SendLoginCancelled()
    {
        Hide();
    }

    /// <summary>
    /// Each time OnHide runs, OnRewardFinished is raised first, whichever path hid the modal, and
    /// then ResetTriggers is called.
    /// </summary>
    protected override void OnHide()
    {
        if(_onRewardFinished != null)
        {
            _onRewardFinished();
        }
        ResetTriggers();
    }
}
