/*
 * Base for powerups. Use logs an analytics event, starts the duration timer if there is one, and
 * raises the use event; when the timer finishes, the end event fires. Subclasses must call
 * Initialize first, so the timer gets the duration and reports back when it finishes.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;

public abstract class BasePowerup : MonoBehaviour
{
    public PowerupType powerupType;
    public CountdownTimer powerupTimer;
    public float duration;

    public const string USE_POWERUP_EVENT = "event_use_powerup";

    private Action _onUsePowerupEvent;

    public event Action OnUsePowerupEvent
    {
        // Removing before adding keeps each handler subscribed at most once, so registering it
        // twice still gives one call per use.
        add
        {
            _onUsePowerupEvent -= value;
            _onUsePowerupEvent += value;
        }
        remove
        {
            _onUsePowerupEvent -= value;
        }
    }

    private Action _onEndPowerupDurationEvent;

    public event Action OnEndPowerupDurationEvent
    {
        add
        {
            _onEndPowerupDurationEvent -= value;
            _onEndPowerupDurationEvent += value;
        }
        remove
        {
            _onEndPowerupDurationEvent -= value;
        }
    }

    /// <summary>
    /// powerupTimer must be assigned before this runs, since it is used without a null check.
    /// </summary>
    protected void Initialize()
    {
       
        powerupTimer.countdownTime = duration;
        powerupTimer.OnTimerFinish += OnPowerupTimerFinish;
    }

    public virtual void Use( int amount)
    {
        var eventData = new Dictionary<string, object>();
        eventData.Add( "timestamp", DateTime.Now );
        eventData.Add( "type", powerupType.ToString() );
        Analytics.CustomEvent( USE_POWERUP_EVENT, eventData );
        // A duration of zero or less makes the powerup instant: no timer runs, so the end event is
        // never raised for that use.
        if (powerupTimer != null && duration > 0)
            powerupTimer.StartTimer();
        if ( _onUsePowerupEvent != null )
        {
            _onUsePowerupEvent();
        }
    }

    void OnPowerupTimerFinish()
    {
        if ( _onEndPowerupDurationEvent != null )
        {
            _onEndPowerupDurationEvent();
        }
    }
}
