/*
 * Warns that the player has too few coins, with localized texts refreshed on each language change;
 * GoToShop loads the shop and then closes the modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoCoinsWarningModal : BaseModal
{
    /// <summary>
    /// These labels are filled by ChangeLanguage, and each keeps its existing text when its key
    /// returns null.
    /// </summary>
    public Text needMoreCoins;
    public Text notEnoughCoinsToPlay;
    public Text goToShop;

    /// <summary>
    /// Start subscribes to language changes; OnDestroy unsubscribes, so a destroyed modal is not
    /// called.
    /// </summary>
    void Start()
    {
        Grid.languageController.ChangeLanguage += ChangeLanguage;
        ChangeLanguage();
    }

    void OnDestroy()
    {
        Grid.languageController.ChangeLanguage -= ChangeLanguage;
    }

    void ChangeLanguage()
    {
        string failPurchaseText = Grid.languageController.GetText("modal_fail_purchase");
        if (failPurchaseText != null)
            needMoreCoins.text = failPurchaseText;
        string failPlayText = Grid.languageController.GetText("modal_fail_play");
        if (failPlayText != null)
            notEnoughCoinsToPlay.text = failPlayText;
        string goToShopText = Grid.languageController.GetText("modal_go_to_shop");
        if (goToShopText != null)
            goToShop.text = goToShopText;
    }

    public void GoToShop()
    {
        Grid.gameManager.LoadShop();
        Close();
    }
}
