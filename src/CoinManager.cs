/*
 * Coins regenerate over time, one for each full countdownTime seconds of the coin timer, until the
 * count reaches coinLimit; this includes time spent away from the app. The count lives in the
 * AccountManager save data. On load and on resume, InitializeCoins adds the seconds since the last
 * session to the saved timer progress, grants the whole periods and restarts the timer with the
 * remainder. Listeners registered through AddReference hear about count changes, timer ticks and
 * reaching the limit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Lanretor.Util;

public class CoinManager : BaseManager
{
	public CountdownTimer coinTimer;
	public int startingCoins;
	/// <summary>
	/// Regeneration stops once Coins reaches this value; AddCoin and SetCoin can still set counts
	/// above it.
	/// </summary>
	public int coinLimit = 50;

	private Action _onUpdateCoinDelegate;
	private Action<int> _onCoinTimerCountDelegate;
	private Action _onCoinLimitReachedDelegate;

	public int StartingCoins {
		get { return startingCoins; }
		set { startingCoins = value; }
	}

	public int Coins {
		get {
			// Without save data the getter reports 0; the setter has no such check and needs save
			// data present.
			if (SingletonBehaviour<AccountManager>.Instance.SaveData == null) {
				return 0;
			}

			return SingletonBehaviour<AccountManager>.Instance.SaveData.Coins;
		} set {
			SingletonBehaviour<AccountManager>.Instance.SaveData.Coins = value;
		}
	}

	public override void Initialize()
	{
		coinTimer.OnTimerCount += OnTimerCount;
		coinTimer.OnTimerFinish += OnTimerFinish;

		InitializeCoins();
	}

    public void Sync()
    {
		UpdateCoins();
    }

	public override void SaveData()
	{
		if (SingletonBehaviour<AccountManager>.Instance.SaveData == null) {
			return;
		}

		// Stores the seconds elapsed in the current timer period so InitializeCoins can add them
		// to the offline time later.
		SingletonBehaviour<AccountManager>.Instance.SaveData.CoinRestockTimer = coinTimer.Timer;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		//Run only when pausestatus is false, the app has resumed
		if (!pauseStatus && Grid.gameManager.IsRootScene) {
			//Initialize the coins when the app resumes
			InitializeCoins();
		}
	}

	#region Private Funcs
	private void InitializeCoins()
	{
		float countTime = 0;

		//If we don't have save data, return
		if (SingletonBehaviour<AccountManager>.Instance.SaveData == null) {
			return;
		}

		//Starting order of operations
		//Get last save time
		DateTime lastTime = SingletonBehaviour<AccountManager>.Instance.SaveData.LastActiveSessionTime;
		//Check if we have a last save time
		bool isFirstTime = lastTime == DateTime.MinValue;
		// With no recorded session nothing is earned, and the timer is not started here.
		if (!isFirstTime) {
			//Get current time
			DateTime currentTime = DateTime.Now;

			//Get difference in last save time to see when the last time we were in game
			float passedTime = (float)currentTime.Subtract(lastTime).TotalSeconds;

			float lastCoinRestockTimer = SingletonBehaviour<AccountManager>.Instance.SaveData.CoinRestockTimer;
			// Example: countdownTime 60, 150 s away and 20 s saved on the timer give countTime
			// 170, which earns 2 coins and restarts the timer at 50.
			countTime = passedTime + lastCoinRestockTimer;

			//Earn coins
			EarnOfflineCoins(countTime);

			//Adjust the timer
			AdjustCoinTimer(countTime);
		}
	}

	private void EarnOfflineCoins(float passedTime)
	{
		// Offline coins are skipped when the count is already at or above the limit, and are
		// otherwise capped at it.
		if (Coins >= coinLimit) {
			return;
		}

		int amount = GetEarnedCoins(passedTime);

		if (amount > 0) {
			int newCoins = Mathf.Min(Coins + amount, coinLimit);
			SetCoin(newCoins);
		}
	}

	private int GetEarnedCoins(float passedTime)
	{
		int earnedCoins = 0;
		if (passedTime >= coinTimer.countdownTime) {
			earnedCoins = Mathf.FloorToInt(passedTime / coinTimer.countdownTime);
		}

		return earnedCoins;
	}

	private void AdjustCoinTimer(float passedTime)
	{
		if (Coins < coinLimit) {
			SetCoinTimer(passedTime);
		} else {
			coinTimer.StopTimer();
			if (_onCoinLimitReachedDelegate != null) {
				_onCoinLimitReachedDelegate();
			}
		}
	}

	private void SetCoinTimer(float startTime)
	{
		coinTimer.StopTimer();
		// Keeps only the part of a period already elapsed: 170 % 60 = 50, while countdownTime %
		// countdownTime = 0 starts a fresh period.
		coinTimer.Timer = startTime % coinTimer.countdownTime;
		coinTimer.StartTimer();
	}
	#endregion

	#region Handle Timer
	private void OnTimerCount(float timer)
	{
		// The timer counts up, so the shown value is the whole seconds left: timer 50 of 60 shows
		// 10.
		int displayTimer = Mathf.FloorToInt(coinTimer.countdownTime - timer);
		if (_onCoinTimerCountDelegate != null) {
			_onCoinTimerCountDelegate(displayTimer);
		}
	}

	private void OnTimerFinish()
	{
		EarnCoinFromTimer();
	}

	public void EarnCoinFromTimer()
	{
		AddCoin(1);
        CheckCoinLimit();
	}
	#endregion

	#region Use/Add Coins
	public void UseCoin(int amount)
	{
		// Spending more than the balance leaves 0 rather than a negative count.
		Coins = Mathf.Max(Coins - amount, 0);

		UpdateCoins();
        CheckCoinLimit();
	}

	public void AddCoin(int amount, bool shouldUpdate = true)
	{
		// Also counts the amount in the Coins_Earned stat and lets the achievement reporter check
		// it.
		Coins += amount;

		SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("Coins_Earned", amount);
		Grid.achievementReporter.CheckStat("Coins_Earned");

		if (shouldUpdate) {
			UpdateCoins();
		}
        
        CheckCoinLimit();
	}

	public void SetCoin(int amount)
	{
		Coins = amount;

		UpdateCoins();
	}

	private void CheckCoinLimit()
	{
		if (Coins < coinLimit) {
			//If the timer isn't already running, start it
			if (!coinTimer.IsRunning) {
				// Starts a fresh period only when the timer is stopped, so a running period is not
				// reset by each change.
				SetCoinTimer(coinTimer.countdownTime);
			}
		} else {
			coinTimer.StopTimer();
			if (_onCoinLimitReachedDelegate != null) {
				_onCoinLimitReachedDelegate();
			}
		}
	}

	public void UpdateCoins()
	{
		if (_onUpdateCoinDelegate != null) {
			_onUpdateCoinDelegate();
		}
	}
	#endregion

	#region References
	public void AddReference(Action onUpdateCoin, Action<int> onCoinTimerCount, Action onCoinLimitReached)
	{
		// Handlers are combined, so several listeners can register; RemoveReference must pass the
		// same delegate instances to detach them.
		_onUpdateCoinDelegate += onUpdateCoin;
		_onCoinTimerCountDelegate += onCoinTimerCount;
		_onCoinLimitReachedDelegate += onCoinLimitReached;
	}

	public void RemoveReference(Action onUpdateCoin, Action<int> onCoinTimerCount, Action onCoinLimitReached)
	{
		_onUpdateCoinDelegate -= onUpdateCoin;
		_onCoinTimerCountDelegate -= onCoinTimerCount;
		_onCoinLimitReachedDelegate -= onCoinLimitReached;
	}
	#endregion
}
