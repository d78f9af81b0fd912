/*
 * A powerup button whose Quantity display mirrors the powerup manager's stock, refreshed whenever
 * the manager reports an update for this button's type. Use spends stock through the manager and
 * raises OnPowerupTrigger, and ChangeLanguage sets the label from localized text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Cooldown))]
public class CranePowerup : BasePowerup
{
	[SerializeField] Quantity quantity;
	private Animator iconAnimator;
	public Image enabledImage;

	public AudioSource buttonSource;

	[System.Serializable] public class CranePowerupEvent : UnityEngine.Events.UnityEvent<PowerupType> { };
	public CranePowerupEvent OnPowerupTrigger;
	public Text pUpText;

	private bool isEnabled = true;

	private void Start()
	{
		iconAnimator = GetComponent<Animator>();
		SetCount();

		// OnDestroy unsubscribes, so the manager keeps no reference to this component after it is
		// destroyed.
		Grid.powerupManager.OnUpdatePowerup += UpdatePowerup;
		ChangeLanguage();
	}

	private void UpdatePowerup(PowerupManager powerupManager, PowerupType powerupType)
	{
		if (this.powerupType == powerupType) {
			SetCount();
		}
	}

	private void OnDestroy()
	{
		Grid.powerupManager.OnUpdatePowerup -= UpdatePowerup;
	}

	private void ChangeLanguage()
	{
		string pUp = string.Empty;
		switch (powerupType)
		{
			case PowerupType.UC_InstaPrize:
				pUp = Grid.languageController.GetText("uc_powerup_instaprize");
				break;
			case PowerupType.UC_Magnet:
				pUp= Grid.languageController.GetText("uc_powerup_magnet");
				break;
			case PowerupType.UC_Bomb:
				pUp = Grid.languageController.GetText("uc_powerup_bomb");
				break;
		}

		// A null lookup keeps the current label; a type outside the three cases leaves pUp empty
		// and clears the label.
		if (pUp != null)
		{
			pUpText.text = pUp;
		}
	}
	private void SetCount()
	{
		int stock = Grid.powerupManager.GetCount(this.powerupType);
		quantity.SetCount(stock);
	}

	public void EnablePowerup()
	{
		this.isEnabled = true;
	}

	private bool CanUse(int amount)
	{
		return isEnabled && quantity.CanUse(amount);
	}

	/// <summary>
	/// Checks for one unit of stock and, unlike CanUse, ignores isEnabled.
	/// </summary>
	public bool HasStock()
	{
		return quantity.CanUse(1);
	}

	public override void Use(int amount) {
		// The base call and the button sound run even when the use is refused for lack of stock or
		// a disabled button.
		base.Use(amount);
		if (CanUse(amount)) {
			quantity.Use(amount);
			Grid.powerupManager.UsePowerup(powerupType, amount);
			if (OnPowerupTrigger != null) {
				OnPowerupTrigger.Invoke(powerupType);
			}
		}

		Grid.soundManager.PlaySingle(buttonSource, "common_button", 1f, false);
	}
}
