/*
 * Button that shows or hides the power-ups panel through the animator's "isHidden" flag, playing a
 * drop sound, with isOpen mirroring the panel's state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PowerupMenu : MonoBehaviour {

	public Animator powerupsPanelAnimator;
	public bool canOpen;
	public bool isOpen;

	public AudioSource audioSource;

	public Text pUpText;

	void Start()
	{
		audioSource = this.GetComponent<AudioSource>();

		this.ChangeLanguage();
	}

	void ChangeLanguage()
	{
		// A null lookup keeps the label's current text.
		var pUpTextValue = Grid.languageController.GetText("shop_powerups");

		if(pUpTextValue != null)
			this.pUpText.text = pUpTextValue;
	}

	public bool IsOpen()
	{
		return isOpen;
	}

	public void TogglePowerups() {
		if (canOpen) {
			Grid.soundManager.PlaySingle(audioSource, "common_powerup_dropmenu", 1, false);
			// Flips the flag; isOpen takes its old value, so a hidden panel (true) becomes open
			// and isOpen becomes true.
			bool isHidden = powerupsPanelAnimator.GetBool("isHidden");
			powerupsPanelAnimator.SetBool ("isHidden", !isHidden);
			isOpen = isHidden;

		}
	}

	public void ClosePowerup() {
		Grid.soundManager.PlaySingle(audioSource, "common_powerup_dropmenu", 1, false);
		powerupsPanelAnimator.SetBool ("isHidden", true);
		isOpen = false;
	}

	public void EnableButton(bool enabled) {
		GetComponent<Button> ().interactable = enabled;
	}
}
