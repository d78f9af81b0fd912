/*
 * Drives the whack-a-mole scene around the machine. It charges coins to start or continue, keeps
 * the running score from the machine's score event, and switches the start and game panels. Game
 * over is handled through the continue handler, which calls back with success or failure. A pause
 * from the app or the no-stock modal pauses the machine and takes back the current round's points.
 * Unpausing resumes with a free continue.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhackamoleManager : PAGameScene, IContinue {

	public Text scoreLabel;

	public GameObject gamePanel;
	public StartPanel startPanel;
	public StartTimer startTimer;
	public ContinueHandler continueHandler;
	
	public Whackamole machine;

	private int _score;

	/// <summary>
	/// Points earned since the last round init; the round manager's OnInitRound zeroes it through
	/// ResetScoreHolder.
	/// </summary>
	private int scoreHolder = 0;

	public int _gameCost = 5;

	public WhackamolePowerupHandler powerupHandler;

    //Coin Panel
    public CoinPanel coinPanel;

    public Whackamole whackamole;

    private bool isModalShowing;

	void Start () {

		continueHandler.Delegate = this;
		
		machine.OnAddScore += OnAddScore;
		machine.OnGameOver += OnGameOver;
		
		powerupHandler.OnNoPowerup += ShowNoPowerupsWarning;

        whackamole.roundManager.OnInitRound += ResetScoreHolder;
	
		InitGame();
	}
	
	protected override void OnEnable () {
		base.OnEnable();

		Grid.gameManager.OnUnloadShop += UnpauseGame;
	}
	
	protected override void OnDisable () {
		base.OnDisable();

		Grid.gameManager.OnUnloadShop -= UnpauseGame;
	}

	protected override void PauseGame () {
		base.PauseGame();

		// A continue repeats the paused round, so its points are taken back: a score of 120 with
		// 30 earned this round becomes 90.
		_score -= scoreHolder;
		scoreHolder = 0;

        machine.PauseMachine();
        startTimer.StopTimer();
    }

	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			PauseGame();
		} else {
			UnpauseGame();
		}
	}
	
	/// <summary>
	/// A cost above the balance shows the warning and refuses. A cost of zero, as used by unpause,
	/// succeeds without sound or spending.
	/// </summary>
	public bool InsertCoins (int gameCost) {
		if (gameCost > Grid.coinManager.Coins) {
			ShowInsufficientCoinsWarning();
			return false;
		}
		
		if (gameCost > 0) {
			Grid.soundManager.PlaySingleClip("aw_dropcoins", 1f);
            coinPanel.SpendCoin(gameCost);
			Grid.coinManager.UseCoin(gameCost);
		}
		return true;
	}
	
	public void InitGame () {
		TogglePanels(GameMode.GameOver);
		machine.ResetMachine();
		ResetScore();
	}
	
	public void StartGame () {
		RunGame(_gameCost, GameMode.NewGame);
	}
	
	/// <summary>
	/// The label is refreshed because PauseGame may have lowered the score without updating it.
	/// </summary>
	public void ContinueGame (int continueCost) {	
		RunGame(continueCost, GameMode.Continue);
		UpdateScore();
	}
	
	public void RunGame (int gameCost, GameMode gameMode) {
		bool hasEnoughCoinsToPlay = InsertCoins(gameCost);
		
		if (hasEnoughCoinsToPlay) {
			TogglePanels(gameMode);
			machine.StartMachine(gameMode);
            AccountManager.Instance.SaveData.SetStat("AW_Play", 1);
            Grid.achievementReporter.CheckStat("AW_Play");
		}
	}

	/// <summary>
	/// Resumes only if no powerup modal is open, the shop is not loaded and the machine is Paused;
	/// a free continue then repeats the round.
	/// </summary>
	void UnpauseGame () {
	if(isModalShowing){
            return;
        }
		if (Grid.gameManager.IsShopLoaded) {
			return;
		}
		if (machine.IsPaused) {
			ContinueGame(0);
		}
	}
	
	/// <summary>
	/// Both panels show only in GameOver mode and hide for a new game or a continue.
	/// </summary>
	void TogglePanels (GameMode gameMode) {
		bool isGameOver = gameMode == GameMode.GameOver;
		gamePanel.SetActive(isGameOver);
		startPanel.gameObject.SetActive(isGameOver);
		startPanel.UpdateInfo();
	}
	
	/// <summary>
	/// The continue handler answers with OnContinueSuccess and the paid cost, or with
	/// OnContinueFailed, which returns to the start screen.
	/// </summary>
	void OnGameOver () {
		gamePanel.SetActive(true);
		
		Grid.pa_Leaderboards.RecordScore(PA_Leaderboards.AW_Leaderboard);
		
		continueHandler.Show();
	}

	public void OnContinueSuccess (int continueCost) {
		ContinueGame(continueCost);
	}

	public void OnContinueFailed () {
		InitGame();
	}

	public void OnContinueFailedNoCoins () {
		ShowInsufficientCoinsWarning();
	}
	
	void ResetScore () {
		_score = 0;
		ResetScoreHolder ();
		UpdateScore();
	}
	
	void OnAddScore (int score) {
		_score += score;
		scoreHolder += score;

		UpdateScore();
	}
	
	void UpdateScore () {
		scoreLabel.text = _score.ToString();
	}

	public int GetScore () {
		return _score;
	}

	void ResetScoreHolder () {
		scoreHolder = 0;
	}

    public void ShowNoPowerupsWarning(WhackamolePowerup whackamolePowerup) {
        isModalShowing = true;
        PauseGame();
        NoPowerUpWarningModalGroup modal = (NoPowerUpWarningModalGroup)Grid.modalManager.modalGroupList.Find (group => group.groupType == ModalGroupType.NoPowerupsWarning);
        modal.OnCloseModalGroup += OnCloseNoPowerupModal;
        modal.SetPowerupType(whackamolePowerup.powerupType);
        Grid.modalManager.ShowModal(ModalGroupType.NoPowerupsWarning);
    }

    /// <summary>
    /// The close handler is removed each time, so subscribing again on the next warning does not
    /// stack calls.
    /// </summary>
    void OnCloseNoPowerupModal() {
        isModalShowing = false;
        NoPowerUpWarningModalGroup modal = (NoPowerUpWarningModalGroup)Grid.modalManager.modalGroupList.Find (group => group.groupType == ModalGroupType.NoPowerupsWarning);			
        modal.OnCloseModalGroup -= OnCloseNoPowerupModal;
        UnpauseGame();
    }

    public void ShowInsufficientCoinsWarning () {
        Grid.modalManager.ShowModal(ModalGroupType.NoCoinsWarning);
    }

    protected override void CollectData () {
	}
}
