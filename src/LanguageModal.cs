/*
 * Language picker modal that keeps the button for the active language disabled, rechecking
 * whenever the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageModal : BaseModal
{
    public LanguageButton[] languageButtons;

    void Start()
    {
        Grid.languageController.ChangeLanguage += CheckButton;
        // Also run once now so the buttons match the language already set.
        CheckButton();
    }

    void OnDestroy()
    {
        Grid.languageController.ChangeLanguage -= CheckButton;
    }

    void CheckButton()
    {
        foreach (var languageButton in languageButtons)
        {
            var button = languageButton.GetComponent<Button>();
            button.interactable = Grid.languageController.Language != languageButton.language;
        }
    }
}
