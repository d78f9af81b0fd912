/*
 * Sequences numbered rounds and their countdown. InitRound advances the round number unless a
 * repeat was requested, marks every bonusRoundInterval-th round as a bonus, loads that round's
 * settings, refreshes the UI and notifies OnInitRound listeners. StartRound then runs the timer,
 * for normal rounds only. The timer's ticks feed the UI's progress bar, and its finish raises
 * OnEndRound. Both events remove a handler before adding it, so subscribing the same delegate
 * twice leaves one copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoundManager : MonoBehaviour
{
    public WhackamoleRoundData roundData;

    public CountdownTimer roundTimer;
    public RoundUI roundUI;
    private List<WhackamoleRound> rounds;

    WhackamoleRound _currentRoundData;
    public int bonusRoundInterval = 10;

    private int roundNo;
    private RoundType roundType;
    
    private bool willRepeatRound;
    public int Round
    {
        get
        {
            return roundNo;
        }
    }

    public bool IsBonusRound
    {
        get
        {
            return roundType == RoundType.Bonus;
        }
    }

    public bool WillRepeatRound
    {
        set
        {
            willRepeatRound = value;
        }
    }

    #region Round Delegate

    private Action _onInitRound;
    public event Action OnInitRound
    {
        add
        {
            _onInitRound -= value;
            _onInitRound += value;
        }
        remove
        {
            _onInitRound -= value;
        }
    }

    private Action _onEndRound;
    public event Action OnEndRound
    {
        add
        {
            _onEndRound -= value;
            _onEndRound += value;
        }
        remove
        {
            _onEndRound -= value;
        }
    }

    #endregion

    public WhackamoleRound RoundData
    {
        get
        {
            return _currentRoundData;
        }
    }

    void Start()
    {
        rounds = roundData.rounds;
        roundTimer.OnTimerCount += CountTimer;
        roundTimer.OnTimerFinish += EndRound;

        UpdateRoundUI();
    }

    public void InitRound()
    {
        InitRoundParameters();
        InitRoundData();
        UpdateRoundUI();

        if (_onInitRound != null)
        {
            _onInitRound();
        }
    }

    void InitRoundParameters()
    {
        // Round 0 always advances, so a repeat request before the first round is ignored. Example:
        // a repeat set after round 4 keeps round 4 and its bonus flag; without it, the next round
        // is 5.
        if (!willRepeatRound || roundNo == 0)
        {
            ++roundNo;
            CheckBonusRound();
        }

        // A repeat request applies to a single InitRound.
        willRepeatRound = false;

        roundTimer.StopTimer();
    }

    void InitRoundData()
    {
        WhackamoleRound data = rounds.Find(x => x.roundNo == roundNo);

        // When no entry has this number, the previous round's data and countdown time stay in
        // effect.
        if (data != null)
        {
            _currentRoundData = data;
            roundTimer.countdownTime = data.roundTime;
        }
    }

    void CheckBonusRound()
    {
        // Example: an interval of 10 makes rounds 10, 20 and 30 bonus rounds; the interval must
        // not be zero.
        bool isBonus = roundNo % bonusRoundInterval == 0;
        roundType = isBonus ? RoundType.Bonus : RoundType.Normal;
    }

    public void StartRound()
    {
        // Bonus rounds run no timer, so in those rounds OnEndRound does not come from the timer.
        if (!IsBonusRound)
        {
            roundTimer.StartTimer();
        }
    }

    public void PauseRound()
    {
        roundTimer.PauseTimer();
    }

    public void StopRound()
    {
        roundTimer.StopTimer();
        // Pushes the timer's current value to the UI so the bar shows where it stopped.
        CountTimer(roundTimer.Timer);
    }

    void EndRound()
    {
        if (_onEndRound != null)
        {
            _onEndRound();
        }
    }

    void CountTimer(float timer)
    {
        // Example: a timer value of 15 with countdownTime 30 gives 0.5.
        float progress = timer / roundTimer.countdownTime;
        roundUI.UpdateRoundTimer(progress);
    }

    void UpdateRoundUI()
    {
        roundUI.UpdateUI(roundNo, roundType == RoundType.Bonus);
    }

    public void ResetRounds()
    {
        StopRound();
        // Resetting to zero makes the next InitRound start at round 1.
        roundNo = 0;
        roundType = RoundType.Normal;
        UpdateRoundUI();
    }
}
