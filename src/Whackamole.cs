/*
 * Runs the whack-a-mole board. It reacts to round start and end from the round manager, picks and
 * pops holes, and turns hits and returns into score events or lost lives. It also feeds powerup
 * effects back into play. The machine moves from Stopped through a start countdown to Started, and
 * Paused lets an interrupted round be resumed; life costs, round starts and powerup checks all
 * test that state first. Score and game over leave through the two events, while round stats and
 * achievements are written here directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Whackamole : MonoBehaviour, ILife, IWhackamolePowerupHandler {

	public PopController popController;
	public MoleSpawner moleSpawner;
	public RoundManager roundManager;
	public PrizeHandler prizeHandler;
	public WhackamolePowerupHandler powerupHandler;
	public GameCamera gameCamera;
    public GameObject coinBannerPrefab;
    public RectTransform bannerParent;
    public Transform coinTransfer;
	public StartTimer startTimer;
	public Life life;
	public GameObject xMark;

	private bool isPrizeCollected;

	public bool IsStopped {
		get { return _machineState == MachineState.Stopped; }
	}

	public bool IsPaused {
		get { return _machineState == MachineState.Paused; }
	}
	
	public bool IsStarted {
		get { return _machineState == MachineState.Started; }
	}
	
	private MachineState _machineState = MachineState.Stopped;
	private bool machineStarted;

	private System.Action _onGameOver;
	/// <summary>
	/// Adding removes the handler first, so subscribing the same handler twice still calls it only
	/// once per raise.
	/// </summary>
	public event System.Action OnGameOver {
		add {
			_onGameOver -= value;
			_onGameOver += value;
		}
		
		remove {
			_onGameOver -= value;
		}
	}
	
	private System.Action<int> _onAddScore;
	public event System.Action<int> OnAddScore {
		add {
			_onAddScore -= value;
			_onAddScore += value;
		}
		
		remove {
			_onAddScore -= value;
		}
	}

    public Text level;
    public Text readyToWhackText;
    public Text score;
    public Text bonusLabel;
    public Text startText;
    public Text highScoreText;

	/// <summary>
	/// Round events, the countdown, and the life and powerup delegates are wired here once;
	/// StartNextRound from the countdown does nothing unless the state is already Started.
	/// </summary>
	void Start() {
		startTimer.OnFinishTimer += StartNextRound;
		
		roundManager.OnInitRound += OnInitRound;
		roundManager.OnEndRound += OnRoundEnd;
		
		powerupHandler.Delegate = this;
		
		life.Delegate = this;
		
		machineStarted = false;

        ChangeLanguage();

        // OnRoundEnd reads this manager's score and continue count, so one must exist in the
        // scene.
        whackamoleManager = (WhackamoleManager)FindObjectOfType(typeof(WhackamoleManager));
	}

    /// <summary>
    /// Each label keeps its scene text when no translation comes back; the bonus label is switched
    /// on only while its text is set, then hidden again.
    /// </summary>
    void ChangeLanguage(){

        string levelLabel = Grid.languageController.GetText("level");

        if(levelLabel != null){
            level.text = levelLabel;
        }

        bonusLabel.gameObject.SetActive(true);
        string bonusLabelText = Grid.languageController.GetText("cp_powerup_bonus");

        if(bonusLabelText != null){
            bonusLabel.text = bonusLabelText;
        }
        bonusLabel.gameObject.SetActive(false);

        string readyToWhackLabel = Grid.languageController.GetText("aw_msg_start_1");

        if(readyToWhackLabel != null){
            readyToWhackText.text = readyToWhackLabel;
        }

        string scoreLabel = Grid.languageController.GetText("score");

        if(scoreLabel != null){
            score.text = scoreLabel;
        }

        string startButton = Grid.languageController.GetText("start");

        if(startButton != null){
            startText.text = startButton;
        }

        string highScoreLabel = Grid.languageController.GetText("machine_high_score");

        if(highScoreLabel != null){
            highScoreText.text = highScoreLabel;
        }

    }

	void OnInitRound() {
		isPrizeCollected = false;
		
		if (roundManager.IsBonusRound) {
			popController.SelectBonusPoppers();
			moleSpawner.SpawnBonus(popController.SelectedPoppers);
		} else {
			
			// Random.Range on ints excludes the upper bound, hence the + 1: minHoles 2 and
			// maxHoles 4 gives 2, 3 or 4 holes.
			int holes = Random.Range(roundManager.RoundData.minHoles, roundManager.RoundData.maxHoles + 1);
			
			popController.SelectRandomPoppers(holes);
			
			int aliens = Random.Range(roundManager.RoundData.minAlienCount, roundManager.RoundData.maxAlienCount + 1);
			// Aliens are capped by the holes picked, so rolling 5 aliens with 3 holes spawns 3.
			aliens = Mathf.Min(aliens, holes);
			moleSpawner.SpawnMoles(popController.SelectedPoppers, aliens);
		}
		
		// A round can be initialised while not Started; its moles are then placed but not popped.
		if (IsStarted) {
			popController.Pop();
		}
	}
	
	/// <summary>
	/// Called by the round manager and also directly from CheckBonusRound when a bonus life is
	/// collected.
	/// </summary>
	public void OnRoundEnd() {
		popController.Return();
		
		EndLuckyWhacker();

        //Machine Stats
        PlayerData saveData = AccountManager.Instance.SaveData;
        // Both stats only rise: each keeps the larger of the stored and current value.
        saveData.SetStat("AW_Max_Score", Mathf.Max(saveData.GetStat("AW_Max_Score"), whackamoleManager.GetScore()));
        Grid.achievementReporter.CheckStat("AW_Max_Score");
        saveData.SetStat("AW_Max_Level", Mathf.Max(saveData.GetStat("AW_Max_Level"), roundManager.Round));
        Grid.achievementReporter.CheckStat("AW_Max_Level");
        
        // The clean level-50 achievement needs the round to be exactly 50, no powerup used since
        // the last ResetMachine, and ContinueCount below 1.
        if(roundManager.Round == 50 && !_hasUsedPowerup){
            if(whackamoleManager.continueHandler.ContinueCount < 1){
                AccountManager.Instance.SaveData.SetStat("AW_Level_50_Clean", 1);
                Grid.achievementReporter.CheckStat("AW_Level_50_Clean");
            }
        }
	}
	
	/// <summary>
	/// Returning poppers starts the next round, so rounds chain for as long as the machine stays
	/// Started.
	/// </summary>
	public void OnPopControllerReturn() {
		StartNextRound();
	}
	
	/// <summary>
	/// Only normal rounds are started here; bonus rounds are not.
	/// </summary>
	public void OnPopControllerPop() {
		if (!roundManager.IsBonusRound) {
			roundManager.StartRound();
		}
	}
	
	/// <summary>
	/// The mole is hit first and then queried. If it reports CanHit false afterwards, the hit costs
	/// a life. Otherwise a positive Score is added and counted as an alien hit. Bonus handling,
	/// particles and powerup checks follow every hit.
	/// </summary>
	public void OnHitPopper(Popper popper) {
		Mole mole = popper.GetComponentInChildren<Mole>();
		mole.Hit();
		if (!mole.CanHit) {
			SpawnXMarkAtPosition(mole.transform.position);
			Strike();
		} else if (mole.Score > 0) {
			AddScore(mole.Score);
            AccountManager.Instance.SaveData.IncrementStat("AW_Alien_Hits", 1);
            Grid.achievementReporter.CheckStat("AW_Alien_Hits");
		}

        if(roundManager.IsBonusRound)
        {
            CheckBonusRound(mole);
        }

		SpawnHitParticles(mole);
		
		CheckPowerups(mole);
	}
	
	/// <summary>
	/// Only while Started does a returning popper whose mole IsEnemy cost a life; returns during a
	/// pause or after a stop are ignored.
	/// </summary>
	public void OnReturnPopper(Popper popper) {
		if (IsStarted) {
			Mole mole = popper.GetComponentInChildren<Mole>();
			if (mole.IsEnemy) {
				SpawnXMarkAtPosition(mole.transform.position);
				Strike();
			}
		}
	}
	
	/// <summary>
	/// A life is used only while Started, so hits that land after game over or during a pause cost
	/// nothing.
	/// </summary>
	void Strike() {
		if (_machineState == MachineState.Started) {
			gameCamera.ShakeCamera();
			Grid.soundManager.PlaySingleClip("aw_lost_life", 1f);
			life.Use();
		}
	}

	void SpawnXMarkAtPosition(Vector3 position) {
		GameObject xMarkObj = Instantiate(xMark);
		xMarkObj.transform.position = new Vector3(position.x, 2.35f, position.z + 0.25f);
	}
	
	/// <summary>
	/// A popper may carry no mole, hence the check.
	/// </summary>
	public void OnBeforeReturnPopper(Popper popper) {
		Mole mole = popper.GetComponentInChildren<Mole>();
		if (mole) {
			mole.Return();
		}
	}
	
	public void OnLifeEmpty() {
		GameOver();
	}
	
	/// <summary>
	/// The machine is stopped before listeners are told, so they already see IsStopped.
	/// </summary>
	void GameOver() {
		Grid.soundManager.PlaySingleClip("aw_game_over", 1f);
		StopMachine();
		if (_onGameOver != null) {
			_onGameOver();
		}
	}
	
	/// <summary>
	/// Bonus rounds get no hit particles; the Lucky type replaces Whack while that powerup is
	/// active.
	/// </summary>
	void SpawnHitParticles(Mole mole) {
		if (roundManager.IsBonusRound) {
			return;
		}
		
		if (powerupHandler.IsPowerupActivated(PowerupType.AW_LuckyWhacker)) {
			mole.SpawnParticles(Mole.ParticleType.Lucky);
		} else {
			mole.SpawnParticles(Mole.ParticleType.Whack);
		}
	}

	/// <summary>
	/// Runs on every bonus-round hit, so the played stat rises per hit. A life-up mole gives one
	/// life and ends the round at once. Any other hit marks the prize as collected, which keeps
	/// SetupNextRound from repeating the bonus round.
	/// </summary>
	void CheckBonusRound(Mole mole)
	{
        // Achievements and stats
        AccountManager.Instance.SaveData.IncrementStat("Bonus_Round_Played", 1);
        Grid.achievementReporter.CheckStat("Bonus_Round_Played");

        if (mole.IsLifeUp) {
			Grid.soundManager.PlaySingleClip("aw_bonus_heart", 1f);
			life.AddLife(1);
			OnRoundEnd();
		} else {
			isPrizeCollected = true;
			prizeHandler.SelectPrize();
		}
	}

	/// <summary>
	/// One entry of the Lucky Whacker coin table; percentChance acts as a relative weight, because
	/// GetLuckyWhackerChance scales the roll by the sum of all weights.
	/// </summary>
	[System.Serializable]
	public class LuckyWhackerChance
	{
		public int multiplier;
		public float percentChance;
	}

	public LuckyWhackerChance[] luckyWhackerProb;

    private WhackamoleManager whackamoleManager;

	/// <summary>
	/// Weighted pick: the roll falls in [0, sum], and each entry's weight is subtracted until the
	/// roll fits. With weights 70, 25, 5 and a roll of 80, the first test fails, the roll becomes
	/// 10, and the second entry is returned. The final return covers float rounding; an empty table
	/// throws there.
	/// </summary>
	LuckyWhackerChance GetLuckyWhackerChance ()
	{
		float probSum = 0;
		
		foreach (LuckyWhackerChance prob in luckyWhackerProb) {
			probSum += prob.percentChance;
		}
		
		float roll = Random.value * probSum;
		
		foreach (LuckyWhackerChance prob in luckyWhackerProb) {
			if (roll <= prob.percentChance) {
				return prob;
			}
			roll -= prob.percentChance;
		}
		
		return luckyWhackerProb[0];
	}

    /// <summary>
    /// Set by OnUsePowerup and cleared only by ResetMachine, so a powerup used before a continue
    /// still blocks the clean level-50 achievement.
    /// </summary>
    private bool _hasUsedPowerup = false;

	/// <summary>
	/// Each qualifying hit on a normal round pays the drawn multiplier in coins and shows it on a
	/// banner at the mole; CanHit is read after Hit, as in OnHitPopper.
	/// </summary>
	void CheckLuckyWhacker(Mole mole) {
		if (powerupHandler.IsPowerupActivated(PowerupType.AW_LuckyWhacker) && !roundManager.IsBonusRound && mole.CanHit) {
			
			int prizeMultiplier = GetLuckyWhackerChance().multiplier;
			
			Grid.coinManager.AddCoin(prizeMultiplier, true);

            GameObject coinBanner =  Instantiate(coinBannerPrefab);

            coinBanner.GetComponent<CoinBanner>().EarnBigAt(bannerParent, mole.transform.position, Quaternion.identity, Vector3.one, prizeMultiplier);

            coinBanner.transform.localRotation = Quaternion.identity;

			
		}
	}

	void CheckPowerups(Mole mole) {
		CheckLuckyWhacker(mole);
		CheckAntiGravity();
	}
	
	void CheckAntiGravity() {
		if (powerupHandler.IsPowerupActivated(PowerupType.AW_ZeroGravity) && CanStopAntiGravity()) {
			StartCoroutine(EndAntiGravity());
		}
	}
	
	/// <summary>
	/// True when every selected popper is hit, or when every unhit popper's mole can return.
	/// Poppers without a mole are skipped, and a null or empty list gives true.
	/// </summary>
	bool CanStopAntiGravity() {
		bool hit = true;
		bool returning = true;
		
		List<Popper> poppers = popController.SelectedPoppers;
		if (poppers != null) {
			for (int index = 0; index < poppers.Count; index++) {
				hit = hit && poppers[index].isHit;
				if (!poppers[index].isHit) {
					Mole mole = poppers[index].GetComponentInChildren<Mole>();
					if (mole) {
						returning = returning && mole.CanReturn;
					}
				}
			}
		}
		
		return hit || returning;
	}
	
	/// <summary>
	/// Deactivation goes through the handler, which removes the effect and calls
	/// ToggleAntiGravity(false), one second after the deciding hit.
	/// </summary>
	IEnumerator EndAntiGravity() {
		yield return new WaitForSeconds(1);
		powerupHandler.DeactivatePowerup(PowerupType.AW_ZeroGravity);
	}
	
	/// <summary>
	/// Lucky Whacker lasts at most until the round ends.
	/// </summary>
	void EndLuckyWhacker() {
		powerupHandler.DeactivatePowerup(PowerupType.AW_LuckyWhacker);
	}
	
	//
	// Machine State calls
	//
	
	public void StartMachine(GameMode gameMode) {
		// machineStarted marks the countdown period, while the state is still Stopped;
		// PauseMachine relies on it.
		machineStarted = true;
		SetupNextRound(gameMode);
		// Subscribed on every StartMachine call; the timer's event removes a handler before adding
		// it, so SetMachineState still runs once per timer.
		startTimer.OnFinishTimer += SetMachineState;
		startTimer.BeginTimer();
	}
	
	/// <summary>
	/// Runs when the countdown finishes; only here does the state become Started, after which the
	/// first round is initialised.
	/// </summary>
	void SetMachineState() {
		_machineState = MachineState.Started;
		StartNextRound();
	}
	
	/// <summary>
	/// A continue repeats an interrupted normal round, and a bonus round is repeated if its prize
	/// was not collected. Lives refill only from Stopped (a new game or after game over), not when
	/// resuming from Paused.
	/// </summary>
	void SetupNextRound(GameMode gameMode) {
		bool eligibleRepeat = gameMode == GameMode.Continue && !roundManager.IsBonusRound;
		bool eligiblePrizeRepeat = roundManager.IsBonusRound && !isPrizeCollected;
		
		roundManager.WillRepeatRound = eligibleRepeat || eligiblePrizeRepeat;
		
		if (_machineState == MachineState.Stopped) {
			life.ResetLife();
		}
	}
	
	public void PauseMachine() {
		// Pausing during the countdown (state Stopped, machineStarted true) still marks Paused, so
		// UnpauseGame resumes it; pausing an idle machine leaves it Stopped.
		if (_machineState != MachineState.Stopped || machineStarted) {
			_machineState = MachineState.Paused;
		}
		roundManager.PauseRound();
		ResetElements();
	}
	
	public void StopMachine() {
		machineStarted = false;
		_machineState = MachineState.Stopped;
		roundManager.StopRound();
		ResetElements();
	}
	
	/// <summary>
	/// Shared by pause, stop and reset: it clears any prize, resets poppers and finishes powerup
	/// cooldowns.
	/// </summary>
	void ResetElements() {
		prizeHandler.StopPrize();
		popController.ResetPoppers();
		powerupHandler.ResetPowerups();
	}
	
	public void ResetMachine() {
		roundManager.ResetRounds();
		ResetElements();
        _hasUsedPowerup = false;
	}

	void StartNextRound() {
		if (IsStarted) {
			roundManager.InitRound();	
		}
	}
	
	void AddScore(int score) {
		if (_onAddScore != null) {
			_onAddScore(score);
		}
	}

	/// <summary>
	/// Hits each popper that is hittable and whose mole is too; poppers without a mole are skipped.
	/// </summary>
	public void MightyMallet ()
	{
		gameCamera.ShakeCamera();
		
		//Hit all active moles
		List<Popper> poppers = popController.SelectedPoppers;
		if (poppers != null) {
			for (int index = 0; index < poppers.Count; index++) {
				if (poppers[index].CanHit) {
					Mole mole = poppers[index].GetComponentInChildren<Mole>();
					if (mole && mole.CanHit) {
						poppers[index].Hit();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Has no effect unless Started.
	/// </summary>
	public void ToggleAntiGravity (bool enabled)
	{
		if (!IsStarted) {
			return;
		}
		
		if (enabled) {
			// DelayContinue is started by name, which is what lets StopCoroutine(string) cancel a
			// pending resume when zero gravity turns on again.
			StopCoroutine("DelayContinue");
			
			// Floating pauses the round; turning it off returns the floaters and restarts the
			// round one second later.
			popController.Float();
			roundManager.PauseRound();
		} else {
			popController.ReturnPoppersFromFloat();
			
			StartCoroutine("DelayContinue", 1f);
		}
	}
	
	IEnumerator DelayContinue(float delay) {
		yield return new WaitForSeconds(delay);
		roundManager.StartRound();
	}
	
	/// <summary>
	/// Restarts the round at once when the floaters come back.
	/// </summary>
	public void OnReturnFloaters ()
	{
		//Continue
		roundManager.StartRound();
	}
	
	void FloatMoles() {
		popController.Float();
	}

	/// <summary>
	/// Only while Started; all three known powerups need at least one hittable alien on the board,
	/// and any other type is refused.
	/// </summary>
	public bool CanUsePowerup (WhackamolePowerup powerup)
	{
		if (!IsStarted) {
			return false;
		}
		
		switch (powerup.powerupType) {
			case PowerupType.AW_MightyMallet:
				return BoardHasHittableAliens();
			case PowerupType.AW_ZeroGravity:
				return BoardHasHittableAliens();
			case PowerupType.AW_LuckyWhacker:
				return BoardHasHittableAliens();
			default:
				return false;
		}
	}

    public void OnUsePowerup(WhackamolePowerup powerup)
    {
        _hasUsedPowerup = true;
    }
	
	/// <summary>
	/// False until something has popped; after that, true if any unhit popper holds a mole that
	/// cannot return.
	/// </summary>
	bool BoardHasHittableAliens ()
	{
		if (!popController.HasPoppedPoppers()) {
			return false;
		}
		
		bool hasHittableAliens = false;
		
		List<Popper> poppers = popController.SelectedPoppers;
		if (poppers != null) {
			for (int index = 0; index < poppers.Count; index++) {
				if (poppers[index].isHit) {
					continue;
				}
				Mole mole = poppers[index].GetComponentInChildren<Mole>();
				if (mole) {
					hasHittableAliens = hasHittableAliens || !mole.CanReturn;
				}	
			}
		}
		return hasHittableAliens;
	}
}
