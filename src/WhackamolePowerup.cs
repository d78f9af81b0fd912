/*
 * Acts as a powerup button that spends stocked uses, starts a cooldown, shows its progress on the
 * icon, and keeps its displayed count in line with the powerup manager. After a use it stays
 * disabled until EnablePowerup is called, even once the cooldown has finished.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Cooldown))]
public class WhackamolePowerup : BasePowerup, ICooldown {
	
	public Cooldown cooldown;
    public Quantity quantity;
	private Animator iconAnimator;
	public Image enabledImage;

    public AudioSource buttonSource;
    public AudioSource powerupSource;

    public Text pUpText;
    public string audioKey;

	private bool isEnabled = true;

	void Start () {

		Initialize();
		
		// The Cooldown component required by the attribute replaces any inspector value, and this
		// button becomes its delegate for timer and finish callbacks.
		cooldown = GetComponent<Cooldown>();
		cooldown.cooldownDelegate = this;

		iconAnimator = GetComponent<Animator>();

		SetCount();

		Grid.powerupManager.OnUpdatePowerup += UpdatePowerup;

        ChangeLanguage();

	}

	void OnDestroy () {
		Grid.powerupManager.OnUpdatePowerup -= UpdatePowerup;
	}

	void UpdatePowerup (PowerupManager powerupManager, PowerupType powerupType) {
		if (this.powerupType == powerupType) {
			SetCount();
		}
	}

    /// <summary>
    /// The label holds a placeholder key in the scene; it is replaced only when it matches one of
    /// the three keys and a translation exists.
    /// </summary>
    void ChangeLanguage(){
        
        string luckyWhackerText = Grid.languageController.GetText("aw_powerup_lucky_whacker");
        string zeroGravityText = Grid.languageController.GetText("aw_powerup_zero_gravity");
        string mightyMalletText = Grid.languageController.GetText("aw_powerup_mighty_mallet");


        if(pUpText.text == "MightyMalletKey"){
            if(mightyMalletText != null){
                pUpText.text = mightyMalletText;
            }
        }else if(pUpText.text == "ZeroGravityKey"){
            if(zeroGravityText != null){
                pUpText.text = zeroGravityText;
            }
        }else if(pUpText.text == "LuckyWhackerKey"){
            if(luckyWhackerText != null){
                pUpText.text = luckyWhackerText;
            }
        }


    }

	public void SetCount () {
		quantity.SetCount(Grid.powerupManager.GetCount(powerupType));
	}

	public void EnablePowerup () {
		isEnabled = true;
	}

	/// <summary>
	/// The cooldown percentage is written straight into the image fill.
	/// </summary>
	public void OnCooldownTimer(float percentage){
		if(enabledImage != null)
			enabledImage.fillAmount = percentage;
	}
	
	public void OnCooldownFinished(){
		if(iconAnimator != null)
			iconAnimator.SetTrigger("enable");
	}

	bool CanUse (int amount) {
		return isEnabled && !cooldown.IsOnCooldown && quantity.CanUse(amount);
	}
	
	/// <summary>
	/// Reports the enabled flag rather than the Cooldown component's state.
	/// </summary>
	public bool IsOnCooldown () {
		return !isEnabled;
	}

    public bool HasStock()
    {
        return quantity.CanUse(1);
    }
	
	/// <summary>
	/// A use needs isEnabled, no running cooldown and enough stock; the button sound plays even
	/// when the press is refused.
	/// </summary>
	public override void Use (int amount) {
		if (CanUse(amount)) {
			cooldown.StartCooldown();
			quantity.Use(amount);
			Grid.powerupManager.UsePowerup(powerupType, amount);
			
			base.Use(amount);
			
			isEnabled = false;

            //sfx
            Grid.soundManager.PlaySingle(powerupSource, audioKey, 1f, false);

		}

        Grid.soundManager.PlaySingle(buttonSource, "common_button", 1f, false);
	}

	/// <summary>
	/// Ends the cooldown but leaves isEnabled as it is.
	/// </summary>
	public void ResetPowerup () {
		cooldown.FinishCooldown();
	}
	
}
