/*
 * Reports a failed Facebook login, with text localized on start and on every language change.
 * Confirm only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class FacebookLoginErrorModal : BaseModal
{
    public Text facebookFail;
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
        facebookFail.text = Grid.languageController.GetText("menu_fb_failed");
    }

    public override void Confirm()
    {
        Hide();
    }
}
