using System;
using UnityEngine;
using Lanretor.Util;

/// <summary>
/// The player's power-up stock for every machine, kept in the save data. Every change raises
/// OnUpdatePowerup with the type that changed.
/// </summary>
public class PowerupManager : MonoBehaviour
{
    private Action<PowerupManager, PowerupType> _onUpdatePowerup;
    public event Action<PowerupManager, PowerupType> OnUpdatePowerup
    {
        add
        {
            _onUpdatePowerup -= value;
            _onUpdatePowerup += value;
        }
        remove
        {
            _onUpdatePowerup -= value;
        }
    }

    public int GetCount(PowerupType type)
    {
        return SingletonBehaviour<AccountManager>.Instance.SaveData.GetPowerUp(type);
    }

    /// <summary>
    /// Spends amount from the stock; callers check that enough is left first.
    /// </summary>
    public void UsePowerup(PowerupType type, int amount)
    {
        SetCount(type, GetCount(type) - amount);
    }

    /// <summary>
    /// Adds amount to the stock, as rewards and purchases do.
    /// </summary>
    public void AddPowerup(PowerupType type, int amount)
    {
        SetCount(type, GetCount(type) + amount);
    }

    private void SetCount(PowerupType type, int count)
    {
        SingletonBehaviour<AccountManager>.Instance.SaveData.SetPowerUp(type, count);

        if (_onUpdatePowerup != null)
        {
            _onUpdatePowerup(this, type);
        }
    }
}
