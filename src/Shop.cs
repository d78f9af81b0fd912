/*
 * Root of the shop screen. On Start it sets the two tab labels from the language controller. While
 * it is enabled, back presses close the shop unless a modal is showing. Closing unloads the shop
 * through the game manager and quietly saves the account.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
	public Text coinsTab;
	public Text powerUpsTab;
	
	void Start () {
	ChangeLanguage();
	}

	private void ChangeLanguage()
	{
		// coin CP
		string coinsText = Grid.languageController.GetText("shop_header_coins");
		// A null lookup leaves the label's existing text in place.
		if (coinsText != null)
		{
			coinsTab.text = coinsText;
		}
		
		// power ups
		string powerupsText = Grid.languageController.GetText("shop_powerups");
		if (powerupsText != null)
		{
			powerUpsTab.text = powerupsText;
		}
	}

	private void OnEnable() {
        SingletonBehaviour<EventManager>.Instance.AddListenerOnce<OnBackPressedEvent>(OnBackPressed);
    }

	private void OnDisable() {
		SingletonBehaviour<EventManager>.Instance.RemoveListener<OnBackPressedEvent>(OnBackPressed);
	}

	protected void OnBackPressed(OnBackPressedEvent aEvent) {
			if (!Grid.modalManager.IsShowingModal()) {
				CloseShop();
			}
	}

	public void CloseShop() {
		Grid.gameManager.UnloadShop();
		SingletonBehaviour<AccountManager>.Instance.QuietSave();
	}
}
