/*
 * Drives one powerup button. In Start it hooks up its Cooldown, shows the count held by the
 * powerup manager, subscribes to count changes for its own type and replaces its label's
 * placeholder key with translated text. Use spends stock, starts the cooldown, tells the manager,
 * calls powerupDelegate to run the effect and then clears isEnabled; Cooldown reports fill
 * progress and completion back through the ICooldown callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinDozer
{
	[RequireComponent(typeof(Cooldown))]
	public class CoinDozerPowerup : BasePowerup, ICooldown
	{
		/// <summary>
		/// Set by CoinDozerManager.InitPowerups; when it is null, Use still spends stock but starts
		/// no effect.
		/// </summary>
		public ICoinDozerPowerup powerupDelegate;
		private Cooldown cooldown;

		[SerializeField]
		private Quantity quantity;

		private Animator iconAnimator;
		public Image enabledImage;

		public AudioSource powerupSource;

		private bool isEnabled = true;
		public Text pUpText;

		private void Start () {
			cooldown = GetComponent<Cooldown>();
			cooldown.cooldownDelegate = this;
			
			iconAnimator = GetComponent<Animator>();
			SetCount();
			// Keeps the shown count in sync when the power-up manager changes this type's count;
			// OnDestroy unsubscribes so the manager does not call a destroyed button.
			Grid.powerupManager.OnUpdatePowerup += UpdatePowerup;
			ChangeLanguage();
		}

		private void UpdatePowerup(PowerupManager powerupManager, PowerupType powerupType) {
			if (this.powerupType == powerupType) {
				SetCount();
			}
		}

		private void OnDestroy() {
			Grid.powerupManager.OnUpdatePowerup -= UpdatePowerup;
		}

		private void ChangeLanguage(){
			string coinWall = Grid.languageController.GetText("cp_powerup_coin wall");
			string bonus = Grid.languageController.GetText("cp_powerup_bonus");
			string shake = Grid.languageController.GetText("cp_powerup_shake");
			string giantCoin = Grid.languageController.GetText("cp_powerup_giant_coin");

			// The label changes only while it still holds one of the four placeholder keys and a
			// translation was found; otherwise its text stays as it is.
			if(pUpText.text == "CoinWallKey"){
				if(coinWall != null) {
					pUpText.text = coinWall;
				}
			}else if(pUpText.text == "BonusKey"){
				if(bonus != null) {
					pUpText.text = bonus;
				}
			}else if(pUpText.text == "ShakeKey"){
				if(shake != null) {
					pUpText.text = shake;
				}
			}else if(pUpText.text == "GiantCoinKey"){
				if(giantCoin != null) {
					pUpText.text = giantCoin;
				}
			}
		}
		
		public void SetCount () {
			int currentCount = Grid.powerupManager.GetCount(powerupType);
			quantity.SetCount(currentCount);
		}

		public void EnablePowerup() {
			isEnabled = true;
		}
		
		public void OnCooldownTimer (float percentage) {
			if (enabledImage != null) {
				enabledImage.fillAmount = percentage;
			}
		}
		
		public void OnCooldownFinished () {
			if (iconAnimator != null) {
				iconAnimator.SetTrigger("enable");
			}
		}
		
		private bool CanUse(int amount) {
			return isEnabled && !cooldown.IsOnCooldown && quantity.CanUse(amount);
		}
		
		/// <summary>
		/// Reads the isEnabled flag, not the Cooldown component; only EnablePowerup sets the flag
		/// back to true.
		/// </summary>
		public bool IsOnCooldown() {
			return !isEnabled;
		}
		
		public bool HasStock() {
			return quantity.CanUse(1);
		}
		
		public override void Use(int amount) {
			base.Use(amount);

			
			if (CanUse(amount)) {
				cooldown.StartCooldown();
				quantity.Use(amount);
				
				Grid.powerupManager.UsePowerup(powerupType, amount);
				
				if (powerupDelegate != null) {
					powerupDelegate.OnUsePowerup(this);
				}
				
				// Cleared after the delegate call, so IsOnCooldown reports true from here until
				// EnablePowerup runs.
				isEnabled = false;

				Grid.soundManager.PlaySingle(powerupSource, string.Empty);
			}
		}
	}
}
