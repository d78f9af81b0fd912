/*
 * A single hoop powerup button that pairs a Cooldown with a stock Quantity. Use spends stock,
 * starts the cooldown, reports the use to the shared powerup manager, fires OnUsePowerupEvent and
 * disables the button until EnablePowerup. The Cooldown calls back into the ICooldown methods to
 * fill the icon and, when done, to fire OnEndPowerupDurationEvent. The count label follows the
 * shared manager's OnUpdatePowerup event.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Cooldown))]
public class HoopPowerUp : BasePowerup, ICooldown
{
    #region Inspector variables
    public Cooldown cooldown;
    public Quantity quantity;
    private Animator iconAnimator;
    public UnityEngine.UI.Image enabledImage;
    public UnityEngine.UI.Text label;
    #endregion

    #region Events
    [System.Serializable]
    public class WhackamolePowerupEvent : UnityEvent
    {
    }

    public WhackamolePowerupEvent OnUsePowerupEvent;
    public WhackamolePowerupEvent OnEndPowerupDurationEvent;
    #endregion

    #region Local variables
    /// <summary>
    /// Cleared by a successful Use and set again only by EnablePowerup.
    /// </summary>
    private bool isEnabled = true;
    #endregion

    #region MonoBehaviour Methods
    void Start()
    {
        cooldown = GetComponent<Cooldown>();
        // Routes the cooldown's timer and finish callbacks to this object.
        cooldown.cooldownDelegate = this;

        iconAnimator = GetComponent<Animator>();
        SetCount();
        // Removed again in OnDestroy, so a destroyed button gets no updates.
        Grid.powerupManager.OnUpdatePowerup += UpdatePowerup;
        ChangeLanguage();
    }

    void OnDestroy()
    {
        Grid.powerupManager.OnUpdatePowerup -= UpdatePowerup;
    }
    #endregion

    void ChangeLanguage()
    {
        string text = string.Empty;
        switch(powerupType)
        {
            case PowerupType.HH_TimeBonus:
                text = Grid.languageController.GetText("hh_powerup_time_ball");                
                break;
            case PowerupType.HH_DoublePoint:
                text = Grid.languageController.GetText("hh_powerup_double_score");
                break;
            case PowerupType.HH_BigHoop:
                text = Grid.languageController.GetText("hh_powerup_big_hoop");
                break;
        }

        // A null translation leaves the scene text in place.
        if (text != null)
        {
            label.text = text;
        }
    }

    public void SetCount()
    {
        quantity.SetCount(Grid.powerupManager.GetCount(powerupType));
    }

    void UpdatePowerup(PowerupManager powerupManager, PowerupType powerupType)
    {
        // The shared event fires for every type; only a matching button refreshes its count.
        if (this.powerupType == powerupType)
            SetCount();

    }


    #region Cooldown Methods
    public void EnablePowerup()
    {
        isEnabled = true;
    }

    public void OnCooldownTimer(float percentage)
    {
        if (this.enabledImage != null)
        {
            // The cooldown's percentage drives the image fill, so it is expected to lie between 0
            // and 1.
            this.enabledImage.fillAmount = percentage;
        }
    }

    // Called when timer is finished.
    public void OnCooldownFinished()
    {
        if (this.iconAnimator != null)
        {
            this.iconAnimator.SetTrigger("enable");
        }

        if(OnEndPowerupDurationEvent != null)
        {
            OnEndPowerupDurationEvent.Invoke();
        }
    }
    #endregion
    #region Local Methods

    bool CanUse(int amount)
    {
        // All three must hold: enabled, not cooling down, and enough stock for the amount.
        return this.isEnabled && !this.cooldown.IsOnCooldown && quantity.CanUse(amount);
    }
    #endregion

    #region BasePowerup Methods
    public bool IsOnCooldown()
    {
        // Reports the isEnabled flag, which stays false after use until EnablePowerup, rather than
        // the cooldown timer.
        return !this.isEnabled;
    }

    public bool HasStock()
    {
        return quantity.CanUse(1);
    }

    public override void Use(int amount)
    {
        // The base call runs even when the checks below refuse the use.
        base.Use(amount);

        if (CanUse(amount))
        {
            cooldown.StartCooldown();
            quantity.Use(amount);
            Grid.powerupManager.UsePowerup(this.powerupType, amount);

            if(OnUsePowerupEvent != null)
            {
                OnUsePowerupEvent.Invoke();
            }

            isEnabled = false;
        }
    }
    #endregion

    public void ResetPowerup()
    {
        // PowerUpManager.ResetPowerups uses this to end every button's cooldown.
        cooldown.FinishCooldown();
    }
}
