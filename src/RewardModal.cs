/*
 * Reward popup built on BaseModal. SetData fills the image, message and button from a reward pair
 * scaled by a multiplier, then localizes them. Confirm takes one of two paths. Openable rewards
 * hide the watch-ad button and run the open animation; OnRewardOpen spawns a gift particle, and
 * OnRewardOpenFinished stops it and hides the modal. Other rewards start the ParticleRewarder,
 * whose didCompleteAnim, wired in Start, hides through RewardFinished. OnHide notifies
 * OnHideRewardModal listeners and resets the open animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardModal : BaseModal
{
    public Text title;
    public Text message;
    public Text button;
    public Image image;

    //Gift opening particle effect
    public GameObject particleEffect;
    ParticleSystem currentParticle;

    /// <summary>
    /// The add accessor first removes the same delegate, so subscribing one delegate twice leaves a
    /// single subscription that runs once per hide. A new lambda each time counts as a different
    /// delegate.
    /// </summary>
    public event System.Action OnHideRewardModal
    {
        add
        {
            _onHideRewardModal -= value;
            _onHideRewardModal += value;
        }
        remove
        {
            _onHideRewardModal -= value;
        }
    }

    /// <summary>
    /// Backing delegate for OnHideRewardModal; OnHide invokes it only when at least one listener is
    /// attached.
    /// </summary>
    public System.Action _onHideRewardModal;

    public GameObject watchAdButton;

    /// <summary>
    /// Copied from the reward's isOpenable in SetData. Confirm reads it to choose the open path or
    /// the particle path.
    /// </summary>
    bool willOpenReward;

    public Transform particleRewarderOrigin;

    public ParticleRewarder particleRewarder;

    public Text watchVideoToDouble;
    public Text awesomeText;

    /// <summary>
    /// Hold the name and the scaled amount from SetData so ChangeLanguage can rebuild the message
    /// in the current language.
    /// </summary>
    string rewardNameHolder;
    int rewardAmountHolder;


    void Start()
    {
        // The rewarder's spawn point is replaced here, so its particles start at
        // particleRewarderOrigin.
        particleRewarder.spawnPoint = particleRewarderOrigin;
        particleRewarder.didCompleteAnim.AddListener(RewardFinished);
    }

    void ChangeLanguage()
    {
        // Each GetText result replaces a text only when it is not null, so a key without a
        // translation leaves the current text in place.
        string awesomeTextBuffer = Grid.languageController.GetText("modal_reward_title");
        if (awesomeTextBuffer != null)
        {
            awesomeText.text = awesomeTextBuffer;
        }

        if (watchVideoToDouble != null)
        {
            string watchVideoTextBuffer = Grid.languageController.GetText("modal_msg_double_rewards");
            if (watchVideoTextBuffer != null)
            {
                watchVideoToDouble.text = watchVideoTextBuffer;
            }
        }

        string okTextBuffer = Grid.languageController.GetText("modal_ok");
        if (okTextBuffer != null)
        {
            button.text = okTextBuffer;
        }

        // The rebuilt message keeps the English lead-in. A 100 coin reward becomes "You received
        // 100 " followed by the shop_header_coins text.
        if (message != null)
        {
            // The match ignores case, in any device culture. A reward name not listed keeps the
            // English text from SetData. This must run after SetData has set rewardNameHolder, or
            // ToUpperInvariant is called on null.
            switch (rewardNameHolder.ToUpperInvariant())
            {
                case "COINS":
                    string coinsTextBuffer = Grid.languageController.GetText("shop_header_coins");
                    message.text = "You received " + rewardAmountHolder + " " + coinsTextBuffer;
                    break;
                case "INSTA-PRIZE":
                    string instaPrizeTextBuffer = Grid.languageController.GetText("uc_powerup_instaprize");
                    message.text = "You received " + rewardAmountHolder + " " + instaPrizeTextBuffer;
                    break;
                case "MAGNET":
                    string magnetTextBuffer = Grid.languageController.GetText("uc_powerup_magnet");
                    message.text = "You received " + rewardAmountHolder + " " + magnetTextBuffer;
                    break;
                case "BOMB":
                    string bombTextBuffer = Grid.languageController.GetText("uc_powerup_bomb");
                    message.text = "You received " + rewardAmountHolder + " " + bombTextBuffer;
                    break;
                case "COIN WALL":
                    string coinWallTextBuffer = Grid.languageController.GetText("cp_powerup_coin wall");
                    message.text = "You received " + rewardAmountHolder + " " + coinWallTextBuffer;
                    break;
                case "BONUS":
                    string bonusTextBuffer = Grid.languageController.GetText("cp_powerup_bonus");
                    message.text = "You received " + rewardAmountHolder + " " + bonusTextBuffer;
                    break;
                case "SHAKE":
                    string shakeTextBuffer = Grid.languageController.GetText("cp_powerup_shake");
                    message.text = "You received " + rewardAmountHolder + " " + shakeTextBuffer;
                    break;
                case "GIANT COIN":
                    string giantCoinTextBuffer = Grid.languageController.GetText("cp_powerup_giant_coin");
                    message.text = "You received " + rewardAmountHolder + " " + giantCoinTextBuffer;
                    break;
                case "MIGHTY MALLET":
                    string mightyMalletTextBuffer = Grid.languageController.GetText("aw_powerup_mighty_mallet");
                    message.text = "You received " + rewardAmountHolder + " " + mightyMalletTextBuffer;
                    break;
                case "LUCKY WHACKER":
                    string luckyWhackerTextBuffer = Grid.languageController.GetText("aw_powerup_lucky_whacker");
                    message.text = "You received " + rewardAmountHolder + " " + luckyWhackerTextBuffer;
                    break;
                case "ZERO GRAVITY":
                    string zeroGravityTextBuffer = Grid.languageController.GetText("aw_powerup_zero_gravity");
                    message.text = "You received " + rewardAmountHolder + " " + zeroGravityTextBuffer;
                    break;
                case "TIME BALL":
                    string timeballTextBuffer = Grid.languageController.GetText("hh_powerup_time_ball");
                    message.text = "You received " + rewardAmountHolder + " " + timeballTextBuffer;
                    break;
                case "DOUBLE SCORE":
                    string doubleScoreTextBuffer = Grid.languageController.GetText("hh_powerup_double_score");
                    message.text = "You received " + rewardAmountHolder + " " + doubleScoreTextBuffer;
                    break;
                case "BIG HOOP":
                    string bigHoopTextBuffer = Grid.languageController.GetText("hh_powerup_big_hoop");
                    message.text = "You received " + rewardAmountHolder + " " + bigHoopTextBuffer;
                    break;
            }
        }
    }

    public void SetData(GameRewardDataPair rewardDataPair, int multiplier) {

        // The multiplier is applied before anything reads the amount, so the message,
        // rewardAmountHolder and the ParticleRewarder all get the scaled value. For example, 50
        // coins with multiplier 2 shows and spawns 100.
        rewardDataPair.amount = rewardDataPair.amount * multiplier;
        if (image != null) {
            image.sprite = rewardDataPair.gameReward.rewardSprite;
            image.SetNativeSize();
            // SetNativeSize sizes the image to its sprite, and the scale is reset to 1 so it
            // appears at that size.
            image.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (message != null) {
            message.text = "You received " + rewardDataPair.amount + " " + rewardDataPair.gameReward.rewardName;
            rewardAmountHolder = rewardDataPair.amount;
            rewardNameHolder = rewardDataPair.gameReward.rewardName;
        }

        if (button != null) {
            button.text = "OK";
        }

        willOpenReward = rewardDataPair.gameReward.isOpenable;

        // SetReward also clears the rewarder's triggered flag, so TriggerReward can fire for this
        // reward.
        particleRewarder.SetReward(rewardDataPair);

        // Runs last so the localized texts overwrite the English defaults written above.
        ChangeLanguage();
    }

    public override void Confirm() {
        base.Confirm();

        if (willOpenReward) {
            // The watch-ad button is hidden only on the open path; the particle path leaves it as
            // it is.
            watchAdButton.SetActive(false);
            OpenReward();
        }
        else {
            SpawnRewardParticles();
        }
    }

    void SpawnRewardParticles() {
        particleRewarder.TriggerReward();
    }

    public void SetParticleStartingCoins(int startingCoins) {
        particleRewarder.SetStartingCoins(startingCoins);
    }

    /// <summary>
    /// Listener for particleRewarder.didCompleteAnim, which the rewarder raises one second after
    /// its currency has finished landing.
    /// </summary>
    void RewardFinished() {
        Hide();
    }

    public void OpenReward()
    {
        // Without an animator, no open trigger is sent.
        if (anim != null) {
            ResetTriggers();
            anim.SetTrigger("openRewardTrigger");
        }
    }

    public void ResetReward()
    {
        if (anim != null) {
            // Sent from OnHide so the open animation state is reset after each hide.
            anim.SetTrigger("resetRewardTrigger");
        }
    }

    public void OnRewardOpen()
    {
        //.......... Display particle effect
        currentParticle = GameObject.Instantiate(particleEffect).GetComponent<ParticleSystem>();
        // The particle is parented to the modal, so destroying the modal object also removes it.
        // Its world position is taken from the reward image.
        currentParticle.transform.SetParent(this.transform);
        currentParticle.transform.position = image.transform.position;
        // The fixed scale is applied after parenting, so it is local to the modal.
        currentParticle.transform.localScale = new Vector3(0.292f, 0.364f, 0.2f);
        
    }

    public void OnRewardOpenFinished() {
        // currentParticle is still null if OnRewardOpen never ran; then only the hide happens.
        if (currentParticle != null) {
            currentParticle.Stop();

        }
        Hide();

    }

    protected override void OnHide() {
        // Listeners run after base.OnHide. RewardModalHandler's listener destroys this modal, but
        // Destroy waits until the end of the frame, so ResetReward still runs here.
        base.OnHide();

        if (_onHideRewardModal != null) {
            _onHideRewardModal();
        }

        ResetReward();
    }
}
