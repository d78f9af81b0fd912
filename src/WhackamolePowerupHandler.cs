/*
 * Connects powerup buttons to the machine. A press is checked with the delegate, spent, reported
 * and counted in stats. Each button's use and duration-end events then switch its effect on and
 * off. Mighty Mallet acts at once, while Zero Gravity and Lucky Whacker are recorded in a list
 * that the machine queries through IsPowerupActivated. Zero Gravity also spawns a particle object,
 * which is destroyed on deactivation.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.Recycler;

public interface IWhackamolePowerupHandler {
	
	void MightyMallet ();
	void ToggleAntiGravity (bool enabled);
	
	bool CanUsePowerup (WhackamolePowerup powerup);
	void OnUsePowerup (WhackamolePowerup powerup);
	
	void OnReturnFloaters ();
}

public class WhackamolePowerupHandler : MonoBehaviour {
	
	public IWhackamolePowerupHandler _delegate;
	public IWhackamolePowerupHandler Delegate {
		get {
			return _delegate;
		}
		
		set {
			_delegate = value;
		}
	}
	
	public Whackamole machine;
	public WhackamolePowerup[] powerups;

	private List<PowerupType> activatedPowerups;

	private GameObject antiGravityEffect;

	public Transform gravityPowerTransform;

	private System.Action<WhackamolePowerup> _onNoPowerup;
	/// <summary>
	/// Adding removes the handler first, so each handler is called once per raise.
	/// </summary>
	public event System.Action<WhackamolePowerup> OnNoPowerup {
			add {
				_onNoPowerup -= value;
				_onNoPowerup += value;
			}
			
			remove {
				_onNoPowerup -= value;
			}
		}

	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		// The list is created here, so IsPowerupActivated needs Start to have run.
		activatedPowerups = new List<PowerupType>();
		
		// Each powerup's use event activates its own type, and its duration-end event deactivates
		// it.
		foreach (WhackamolePowerup powerup in powerups) {
			powerup.OnEndPowerupDurationEvent += delegate {
				DeactivatePowerup(powerup.powerupType);
			};
			
			powerup.OnUsePowerupEvent += delegate {
				ActivatePowerup(powerup.powerupType);
			};
		}
	}
	
	public void UsePowerup (WhackamolePowerup powerup) {
        // The no-stock warning fires before the delegate check, so it can show even when the board
        // would refuse the powerup; showing it pauses the machine, so the delegate then refuses.
        if(!powerup.HasStock() && _onNoPowerup != null){
            _onNoPowerup (powerup);
        }
		// Without a delegate every press goes through; with one, a refusal returns before any
		// stock is spent.
		if (_delegate != null && !_delegate.CanUsePowerup(powerup)) {
			return;
		}
		
		powerup.Use(1);
		
		if (_delegate != null) {
			_delegate.OnUsePowerup(powerup);
		}

        // Achievements and Stats
        AccountManager.Instance.SaveData.SetStat("Powerup_Used", 1);
        Grid.achievementReporter.CheckStat("Powerup_Used");
		
		switch (powerup.powerupType) {
			case PowerupType.AW_MightyMallet:
                AccountManager.Instance.SaveData.IncrementStat("AW_MightyMallet_Used", 1);
                Grid.achievementReporter.CheckStat("AW_MightyMallet_Used");
				break;
			case PowerupType.AW_ZeroGravity:
                AccountManager.Instance.SaveData.IncrementStat("AW_ZeroGravity_Used", 1);
                Grid.achievementReporter.CheckStat("AW_ZeroGravity_Used");
				break;
			case PowerupType.AW_LuckyWhacker:
                AccountManager.Instance.SaveData.IncrementStat("AW_LuckyWhacker_Used", 1);
                Grid.achievementReporter.CheckStat("AW_LuckyWhacker_Used");
				break;
			default:
				break;
		}

	}
	
	public void ActivatePowerup (PowerupType powerupType) {
		switch (powerupType) {
			case PowerupType.AW_MightyMallet:
				machine.MightyMallet();
				break;
			case PowerupType.AW_ZeroGravity:
				// Add does not check for an existing entry, and Remove in DeactivatePowerup drops
				// one occurrence.
				activatedPowerups.Add(powerupType);

				SpawnGravityParticles();
				
				machine.ToggleAntiGravity(true);
				break;
			case PowerupType.AW_LuckyWhacker:
				activatedPowerups.Add(powerupType);
				break;
			default:
				break;
		}
	}
	
	public void DeactivatePowerup (PowerupType powerupType) {
		switch (powerupType) {
			case PowerupType.AW_MightyMallet:
				break;
			case PowerupType.AW_ZeroGravity:
				activatedPowerups.Remove(powerupType);

				Destroy(antiGravityEffect);

				machine.ToggleAntiGravity(false);
				break;
			case PowerupType.AW_LuckyWhacker:
				activatedPowerups.Remove(powerupType);
				break;
			default:
				break;
		}
	}
	
	public bool IsPowerupActivated (PowerupType powerupType) {
		return activatedPowerups.Exists(x => x == powerupType);
	}
	
	/// <summary>
	/// Only cooldowns are finished; the activated list is left unchanged.
	/// </summary>
	public void ResetPowerups () {
		foreach (WhackamolePowerup powerup in powerups) {
			powerup.ResetPowerup();
		}
	}

    /// <summary>
    /// The effect comes from the object recycler and takes gravityPowerTransform's position and
    /// rotation.
    /// </summary>
    void SpawnGravityParticles() {
        antiGravityEffect = ObjectRecycler.Spawn("gravity_particles");
        antiGravityEffect.transform.position = gravityPowerTransform.position;
        antiGravityEffect.transform.rotation = gravityPowerTransform.rotation;
    }
}
