/*
 * Runs the timed hoop-shooting session. StartGame charges the entry coins, resets to level 1,
 * loads that level's time and target, and runs a countdown that ends in machine.StartGame. The
 * machine then raises OnStartGame, which refreshes the labels. While the machine is started,
 * Update counts the timer down; at zero the round ends, and the game enters the bonus round,
 * levels up or triggers game over depending on roundScore. ContinueGame pauses the machine and
 * replays the countdown to resume after a level-up, a paid continue, a bonus round or a shop
 * visit. PowerUpManager changes the shared _multiplier and timer here.
 */
using Lanretor.Util;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HoopGameManager : PAGameScene, IContinue
{
    [Header("Managers")]
    public HoopMachine machine;
    public HoopLevelData hoopLevelData;
    public ContinueHandler continueHandler;
    public HoopManager hoopManager;
    public BallManager ballManager;
    public BonusManager bonusManager;
    public PowerUpManager powerUpManager;
    public BallDetector detector;

    [Header("Game Labels")]
    public Text scoreText;
    public Text timerText;
    public Text levelText;
    public Text announcer;
    public Text targetNextText;
    public Text roundScoreText;

    [Header("Start Game UIs")]
    public GameObject startBtn;
    public PowerupMenu powerupBtn;
    public HoopPowerUp[] powerups;

    [Header("Countdown UIs")]
    public GameObject[] countdownImages = new GameObject[3];
    public GameObject countDownHolder;

    [Header("Gameplay Values")]
    public int level = 1;
    public int startingCost = 5;
    /// <summary>
    /// Running total for the whole session across levels; only ResetLevel clears it, so a paid
    /// continue keeps it.
    /// </summary>
    private int accumulatedScore;
    /// <summary>
    /// Points scored in the current round, compared with scoreToAdvance when the timer expires;
    /// InitializeValue zeroes it.
    /// </summary>
    public int roundScore;
    /// <summary>
    /// Seconds left in the round. Update subtracts frame time from it, and AddTime adds the
    /// powerup's timeValue to it.
    /// </summary>
    public float timer;

    #region Language UIs
    public Text scoreLabel;
    public Text highScoreLabel;
    public Text startDescription;
    public Text startBtnLabel;
    public Text roundScoreLabel;
    public Text targetScoreLabel;
    private string levelString;
    #endregion

    private LevelData levelData;
    /// <summary>
    /// Either 1 or 2, set through ScoreMultiplier by PowerUpManager; AddScore applies it to both
    /// scores.
    /// </summary>
    private int _multiplier = 1;
    /// <summary>
    /// Set by LevelUp and cleared when the next round starts, so ContinueGame knows to load the new
    /// level's time and target.
    /// </summary>
    private bool _didLevelup;

    /// <summary>
    /// True while a session should resume after an app pause, a shop visit or a modal; game over
    /// and stop clear it.
    /// </summary>
    private bool _isRunning;

    public CoinPanel coinPanel;
    /// <summary>
    /// Set by a paid continue so that ContinueGame restarts the same level with a full timer;
    /// cleared once used.
    /// </summary>
    private bool _didContinue;

    public Text highScoreText;

    protected override void CollectData()
    {
    }

    void OnStartGame()
    {
        // While the bonus round is active its labels are left alone, and the powerup menu stays
        // disabled.
        if (!bonusManager.IsActivated)
        {
            scoreText.text = accumulatedScore.ToString();
            timerText.text = timer.ToString("N1");
            levelText.text = (levelString + " " + level.ToString("00"));
            targetNextText.text = levelData.scoreToAdvance.ToString();
            roundScoreText.text = roundScore.ToString();
            _didLevelup = false;
            ActivatePowerupMenu();
        }

        // Double points and big hoop are switched off at every round start, so their effects do
        // not carry into the next round.
        if (powerUpManager.IsPowerupActivated(PowerupType.HH_DoublePoint))
        {
            DeactivateDoubleScore();
        }

        if (powerUpManager.IsPowerupActivated(PowerupType.HH_BigHoop))
        {
            DeactivateBigHoop();
        }

        Debug.Log("Done initializing game UIs.");
    }

    void OnPauseGame()
    {
        // Only a running session should resume when the shop closes; game over removes the handler
        // again. The event's add accessor removes before adding, so repeated pauses do not stack the
        // handler.
        if (_isRunning)
        {
            Grid.gameManager.OnUnloadShop += ContinueGame;
        }
    }

    void OnGameOver()
    {
        _isRunning = false;
        // Removing the handler keeps a later shop close from restarting a finished game.
        Grid.gameManager.OnUnloadShop -= ContinueGame;
        Grid.pa_Leaderboards.RecordScore(PA_Leaderboards.HH_Leaderboard);
        continueHandler.Show();
    }

    void OnStopGame()
    {
        _isRunning = false;
        // Restores default gravity, which StartGame changed.
        machine.AlterGravity(false);
        UpdateInfo();
        startBtn.SetActive(true);
        DeactivatePowerupMenu();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Grid.gameManager.OnUnloadShop -= ContinueGame;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // When the shop is open, play was already paused on entry and resumes through
            // OnUnloadShop, so both branches leave it alone.
            if (!Grid.gameManager.IsShopLoaded)
            {
                machine.PauseGame();
            }
        }
        else
        {
            if (Grid.gameManager.IsShopLoaded)
                return;

            if(_isRunning)
            {
                ContinueGame();
            }
        }
    }

    protected override void PauseGame()
    {
        base.PauseGame();
        machine.PauseGame();
    }

    /// <summary>
    /// Clears the round labels and keeps the best score and level in the max stats; called once per
    /// timer expiry, whatever the outcome.
    /// </summary>
    void RoundEnd()
    {
        timerText.text = "00";
        levelText.text = string.Empty;
        targetNextText.text = "00";
        roundScoreText.text = "00";
        DeactivatePowerupMenu();
        detector.BreakStreak();
        Grid.soundManager.PlaySFX("hh_whistle", 1.0f);

        //Achvt
        PlayerData saveData = SingletonBehaviour<AccountManager>.Instance.SaveData;
        // Keeps the larger value; for example, a stored 120 and a session total of 90 leave 120.
        saveData.SetStat("HH_Max_Score", Mathf.Max(saveData.GetStat("HH_Max_Score"), accumulatedScore));
        Grid.achievementReporter.CheckStat("HH_Max_Score");
        saveData.SetStat("HH_Max_Level", Mathf.Max(saveData.GetStat("HH_Max_Level"), level));
        Grid.achievementReporter.CheckStat("HH_Max_Level");
    }

    // Use this for initialization
    void Start()
    {
        // Clears the labels before the events are wired. continueHandler reports back through the
        // IContinue methods below.
        ResetLevel();
        UpdateInfo();
        continueHandler.Delegate = this;
        machine.OnStartGame += OnStartGame;
        machine.OnPauseGame += OnPauseGame;
        machine.OnStopGame += OnStopGame;
        machine.OnGameOver += OnGameOver;
        powerUpManager.OnNoPowerup += ShowNoPowerupsWarning;

        highScoreText.text = SingletonBehaviour<AccountManager>.Instance.SaveData.GetStat("HH_Max_Score").ToString();

        ChangeLanguage();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing happens while the machine is paused or stopped, including during countdowns.
        if (!machine.IsStarted)
            return;

        if (bonusManager.IsActivated)
        {
            //Handled by BonusRound so this should be skipped
            return;
        }

        // The timer is shown with no decimals here, while a round start shows one decimal.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            timerText.text = timer.ToString("N0");
            scoreText.text = accumulatedScore.ToString();
            roundScoreText.text = roundScore.ToString();
        }
        else
        {
            // GameOver and ContinueGame both take the machine out of the started state, so this
            // branch runs once per expiry.
            RoundEnd();
            // For example, with scoreToAdvance 30, a roundScore of 32 advances and 29 ends the
            // game.
            if (roundScore >= levelData.scoreToAdvance)
            {
                // The timer is not refilled for the bonus round. On the next expiry check after
                // it, with HasFinished true, the same roundScore reaches LevelUp.
                if (levelData.hasBonusRound && !bonusManager.HasFinished)
                {
                    DeactivatePowerupMenu();
                    bonusManager.ActivateBonusRound();
                    Grid.soundManager.PlaySFX("hh_crowd_cheer", Grid.soundManager.AudioClip("hh_crowd_cheer").length);
                    ContinueGame();
                    return;
                }
                LevelUp();
                DeactivatePowerupMenu();
                ContinueGame();
            }
            else
            {
                // Raises OnGameOver, which records the score and offers the continue prompt.
                machine.GameOver();
            }
        }
    }

    public void StartGame()
    {
        // The coin check comes before any state change, so a refused start leaves everything as it
        // was.
        if (startingCost > Grid.coinManager.Coins)
        {
            ShowInsufficientCoinsWarning();
            return;
        }
        startBtn.SetActive(false);
        machine.AlterGravity(true);
        // ResetLevel has to run before InitializeValue so that the timer and target come from
        // level 1.
        ResetLevel();
        hoopManager.ResetMoveList();
        InitializeValue();
        _isRunning = true;
        Grid.soundManager.PlaySFX("hh_crowd_cheer", 1.0f);
        Grid.soundManager.PlaySFX("aw_dropcoins", 1.0f);
        // The coin panel and the coin manager are charged separately.
        coinPanel.SpendCoin(startingCost);
        Grid.coinManager.UseCoin(startingCost);
        //Achvt
        SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat("HH_Play", 1);
        Grid.achievementReporter.CheckStat("HH_Play");
        // The machine starts only after the countdown, and then OnStartGame fills in the labels.
        StartCoroutine(Countdown(3, machine.StartGame));
    }
    

    void ContinueGame()
    {
        // Pausing first stops Update during the countdown. It also resets the hoop through
        // HoopManager's pause handler.
        machine.PauseGame();
        // Only a level-up or a paid continue reloads the timer and roundScore; after a bonus round
        // or a shop visit the remaining time is kept.
        if(DidLevelUp() || _didContinue)
        {
            InitializeValue();
            powerUpManager.ResetPowerups();
            _didContinue = false;
        }
        _isRunning = true;
        StartCoroutine(Countdown(3, machine.StartGame));
        
    }

    /// <summary>
    /// Shows countdownImages[time-1] down to [0], each for 0.9 seconds, so time must not exceed the
    /// array length. With 3, the images [2], [1] and [0] play over about 2.7 seconds.
    /// </summary>
    IEnumerator Countdown(int time, Action action = null)
    {
        if (announcer.gameObject.activeSelf)
        {
            announcer.gameObject.SetActive(false);
        }

        if (countDownHolder.activeSelf)
        {
            countDownHolder.SetActive(false);
            foreach (GameObject countdownImage in countdownImages)
            {
                countdownImage.SetActive(false);
            }
        }

        if (bonusManager.IsActivated)
        {
            // A bonus round refills as many balls as BallManager reports; normal play always
            // spawns 5.
            ballManager.InstantiateBalls(ballManager.CountBeforeDestroyed);
        }
        else
        {
            ballManager.InstantiateBalls(5);
        }

        countDownHolder.SetActive(true);
        Grid.soundManager.PlaySFX("aw_countdown", 1.0f);

        while (time > 0)
        {
            // Opening the shop cuts the countdown short, and the action below is then skipped; the
            // shop's unload handler resumes play instead.
            if (Grid.gameManager.IsShopLoaded)
            {
                break;
            }
            foreach (GameObject countdownImage in countdownImages)
            {
                countdownImage.SetActive(false);
            }

            time--;
            countdownImages[time].SetActive(true);
            yield return new WaitForSeconds(0.9f);
        }

        countDownHolder.SetActive(false);
        foreach (GameObject countdownImage in countdownImages)
        {
            countdownImage.SetActive(false);
        }

        if (bonusManager.IsActivated)
        {
            bonusManager.IsStarted = true;
        }

        if (action != null && !Grid.gameManager.IsShopLoaded)
        {
            action();
        }
    }

    void InitializeValue()
    {
        // Uses the level field, so LevelUp must run before this to pick up the next level.
        levelData = GetCurrentLevelData;
        timer = levelData.roundTime;
        roundScore = 0;
    }

    public void ResetLevel()
    {
        scoreText.text = string.Empty;
        timerText.text = "00";
        levelText.text = string.Empty;
        targetNextText.text = "00";
        roundScoreText.text = "00";

        // Levels are 1-based; GetCurrentLevelData subtracts one.
        level = 1;
        accumulatedScore = 0;
    }

    public void AddScore(int amount)
    {
        // With double points active, AddScore(3) adds 6 to both totals.
        roundScore += _multiplier * amount;
        accumulatedScore += _multiplier * amount;
        Grid.soundManager.PlaySFX("hh_score2", 1.0f);
    }

    public void AddTime()
    {
        timer += powerUpManager.timeValue;
        Grid.soundManager.PlaySFX("hh_score1", 1.0f);
    }

    public bool DidLevelUp()
    {
        return _didLevelup;
    }

    public void LevelUp()
    {
        level++;
        // Play wraps past the last level; with 10 levels, level 10 goes to 11 and then back to 1.
        if (level > hoopLevelData.levelData.Count)
        {
            level = 1;
        }

        _didLevelup = true;
        // Allows the next level's bonus round to run.
        bonusManager.HasFinished = false;
    }

    public int RoundScore { get { return roundScore; } }

    public int GameScore { get { return accumulatedScore; } }

    public int Level { get { return level; } }

    /// <summary>
    /// Converts the 1-based level to the list's 0-based index.
    /// </summary>
    public LevelData GetCurrentLevelData { get { return hoopLevelData.GetLevelData(level - 1); } }

    void UpdateInfo()
    {
        int currentHigh = SingletonBehaviour<AccountManager>.Instance.SaveData.GetStat("HH_Max_Score");
        highScoreText.text = currentHigh.ToString();

    }

    public void TimeBall()
    {
        ballManager.SpawnTimeBall(3);
    }

    public void ScoreMultiplier(int multiply)
    {
        _multiplier = multiply;
    }

    public void BigHoop(bool activate)
    {
        hoopManager.AnimateRing(activate);
    }

    void DeactivateDoubleScore()
    {
        // Searches the configured powerup buttons, because PowerUpManager.Deactivate takes a
        // button rather than a type.
        foreach (HoopPowerUp powerup in powerups)
        {
            if (powerup.powerupType == PowerupType.HH_DoublePoint)
            {
                powerUpManager.Deactivate(powerup);
            }
        }
    }

    void DeactivateBigHoop()
    {
        foreach (HoopPowerUp powerup in powerups)
        {
            if (powerup.powerupType == PowerupType.HH_BigHoop)
            {
                powerUpManager.Deactivate(powerup);
            }
        }
    }

    void ActivatePowerupMenu()
    {
        powerupBtn.EnableButton(true);
    }

    void DeactivatePowerupMenu()
    {
        // Ending the cooldown of every powerup happens whenever the menu is disabled.
        powerUpManager.ResetPowerups();
        if (powerupBtn.IsOpen())
        {
            powerupBtn.ClosePowerup();
        }
        powerupBtn.EnableButton(false);
    }

    public void OnContinueSuccess(int continueCost)
    {
        // Spends the continue cost here, then resumes the same level with a fresh timer through
        // _didContinue.
        Grid.coinManager.UseCoin(continueCost);
        _didContinue = true;
        ContinueGame();
    }

    public void OnContinueFailed()
    {
        // Ends the session through OnStopGame, which restores gravity and shows the start button.
        machine.StopGame();
    }

    public void OnContinueFailedNoCoins()
    {
        ShowInsufficientCoinsWarning();
    }

    void ChangeLanguage()
    {
        // Saved for the level label built when a round starts.
        levelString = Grid.languageController.GetText("hh_round");

        string score = Grid.languageController.GetText("score");
        string maxScore = Grid.languageController.GetText("machine_high_score");
        string description = Grid.languageController.GetText("hh_description");
        string start = Grid.languageController.GetText("start");
        string round = Grid.languageController.GetText("hh_round");
        string target = Grid.languageController.GetText("hh_target");

        // Each label keeps its scene text when the language controller returns null.
        if (score != null)
        {
            scoreLabel.text = score + ":";
        }

        if (maxScore != null)
        {
            highScoreLabel.text = maxScore;
        }

        if (description != null)
        {
            startDescription.text = description;
        }

        if (start != null)
        {
            startBtnLabel.text = start;
        }

        if (round != null)
        {
            roundScoreLabel.text = round.ToUpper();
        }

        if (target != null)
        {
            targetScoreLabel.text = target.ToUpper();
        }
    }

    void NextAction()
    {
        NoPowerUpWarningModalGroup modal = (NoPowerUpWarningModalGroup)Grid.modalManager.modalGroupList.Find(group => group.groupType == ModalGroupType.NoPowerupsWarning);
        // The handler unsubscribes itself, so it runs once for each time the warning is shown.
        modal.OnCloseModalGroup -= NextAction;

        if (!Grid.gameManager.IsShopLoaded)
        {
            ContinueGame();
        }
        else
        {
            // If the modal led to the shop, play resumes when the shop unloads.
            Grid.gameManager.OnUnloadShop += ContinueGame;
        }
    }

    /// <summary>
    /// Pauses play while the modal is shown; NextAction resumes when it closes, or when the shop
    /// closes if the modal opened it.
    /// </summary>
    public void ShowNoPowerupsWarning(HoopPowerUp hoopPowerUp)
    {
        _isRunning = false;
        machine.PauseGame();

        NoPowerUpWarningModalGroup modal = (NoPowerUpWarningModalGroup)Grid.modalManager.modalGroupList.Find(group => group.groupType == ModalGroupType.NoPowerupsWarning);
        modal.OnCloseModalGroup += NextAction;
        modal.SetPowerupType(hoopPowerUp.powerupType);
        Grid.modalManager.ShowModal(ModalGroupType.NoPowerupsWarning);
    }

    /// <summary>
    /// Shown only on a refused start or continue, when nothing runs: closing it resumes nothing.
    /// </summary>
    public void ShowInsufficientCoinsWarning()
    {
        Grid.modalManager.ShowModal(ModalGroupType.NoCoinsWarning);
    }
}
