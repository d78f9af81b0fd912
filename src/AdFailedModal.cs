/*
 * Shows a modal telling the player an ad failed, with a localized title and description. It
 * subscribes to the language controller's change event in Start and unsubscribes in OnDestroy, so
 * the text is refreshed on every language switch while the modal exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdFailedModal : BaseModal
{

    #region editor

    public Text titleText;
    public Text descriptionText;

    #endregion

    #region monobehaviour

    void Start()
    {
        Grid.languageController.ChangeLanguage += ChangeLanguage;

        ChangeLanguage();
    }

    void OnDestroy()
    {
        Grid.languageController.ChangeLanguage -= ChangeLanguage;
    }
    #endregion

    void ChangeLanguage()
    {
        string text = Grid.languageController.GetText("modal_fail_ad_title");
        // A null lookup keeps whatever text the label already shows instead of blanking it.
        if (text != null)
        {
            titleText.text = text;
        }

        text = Grid.languageController.GetText("modal_fail_ad_description");
        if (text != null)
        {
            descriptionText.text = text;
        }
    }

    public void CloseModal()
    {
        Close();
    }
}
