/*
 * Coordinates the hoop powerups between their buttons and HoopGameManager. UsePowerup checks
 * stock, lets an optional delegate refuse the use, then spends one and records stats. The
 * powerup's Activate and Deactivate apply or remove the effect. Double points and big hoop are
 * kept in _activatedPowerups, which HoopGameManager queries at each round start to switch them
 * off. ResetPowerups ends the cooldown of every button listed on HoopGameManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lanretor.Util;

public class PowerUpManager : MonoBehaviour
{
    #region Fields
    public int timeValue;
    public HoopGameManager gameManager;
    #endregion

    #region Delegates and Event Properties
    /// <summary>
    /// The public field and the Delegate property hold the same value; either can set it.
    /// </summary>
    public IHoopPowerupHandler _delegate;

    private System.Action<HoopPowerUp> _onNoPowerup;

    public event Action<HoopPowerUp> OnNoPowerup
    {
        add
        {
            _onNoPowerup -= value;
            _onNoPowerup += value;
        }

        remove
        {
            _onNoPowerup -= value;
        }
    }

    public IHoopPowerupHandler Delegate
    {
        get
        {
            return _delegate;
        }
        set
        {
            _delegate = value;
        }
    }
    #endregion

    private List<HoopPowerUp> _activatedPowerups;

    void Awake()
    {
        _activatedPowerups = new List<HoopPowerUp>();
    }

    #region Public Methods
    public void UsePowerup(HoopPowerUp powerup)
    {
        // With no stock, the warning fires and nothing is used or counted.
        if (!powerup.HasStock())
        {
            if (_onNoPowerup != null)
            {
                _onNoPowerup(powerup);
            }
            return;
        }

        // A null delegate allows every use; a non-null one can refuse, and nothing is spent then.
        if (_delegate != null && !_delegate.CanUsePowerup(powerup))
        {
            return;
        }

        powerup.Use(1);
        // The general stat is set to 1, while the per-type stats below are incremented.
        SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat("Powerup_Used", 1);
        Grid.achievementReporter.CheckStat("Powerup_Used");


        //Achvt
        switch(powerup.powerupType)
        {
            case PowerupType.HH_BigHoop:
                SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("HH_BigHoop_Used", 1);
                Grid.achievementReporter.CheckStat("HH_BigHoop_Used");
                break;
            case PowerupType.HH_DoublePoint:
                SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("HH_DoubleScore_Used", 1);
                Grid.achievementReporter.CheckStat("HH_DoubleScore_Used");
                break;
            case PowerupType.HH_TimeBonus:
                SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("HH_TimeBall_Used", 1);
                Grid.achievementReporter.CheckStat("HH_TimeBall_Used");
                break;
        }
    }

    public void Activate(HoopPowerUp powerup)
    {
        switch(powerup.powerupType)
        {
            case PowerupType.HH_TimeBonus:
                Grid.soundManager.PlaySFX("aw_bonus_heart", 1.0f);
                // The time ball is not tracked, so Deactivate has nothing to undo for it.
                gameManager.TimeBall();
                break;

            case PowerupType.HH_DoublePoint:
                // Activating twice adds the button twice, and each Remove in Deactivate takes out
                // one entry.
                _activatedPowerups.Add(powerup);
                Grid.soundManager.PlaySFX("hh_double_score", 1.0f);
                gameManager.ScoreMultiplier(2);
                break;

            case PowerupType.HH_BigHoop:
                _activatedPowerups.Add(powerup);
                Grid.soundManager.PlaySFX("hh_big_hoop", 1.0f);
                gameManager.BigHoop(true);
                break;
        }
    }

    public void Deactivate(HoopPowerUp powerup)
    {
        switch (powerup.powerupType)
        {
            case PowerupType.HH_TimeBonus:
                //Powerup ended
                break;

            case PowerupType.HH_DoublePoint:
                _activatedPowerups.Remove(powerup);
                // The multiplier goes back to 1 whatever it was before.
                gameManager.ScoreMultiplier(1);
                break;

            case PowerupType.HH_BigHoop:
                _activatedPowerups.Remove(powerup);
                gameManager.BigHoop(false);
                break;
        }
    }

    public bool IsPowerupActivated(PowerupType powerupType)
    {
        foreach(HoopPowerUp powerup in _activatedPowerups)
        {
            if (powerup.powerupType == powerupType)
                return true;
        }
        return false;
    }

    public void ResetPowerups()
    {
        foreach(HoopPowerUp powerup in gameManager.powerups)
        {
            powerup.ResetPowerup();
        }
    }
    #endregion
}
