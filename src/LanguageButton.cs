/*
 * Button handler that asks the language controller to switch to this button's language.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
    public SupportedLanguages language;

    public void SelectLanguage()
    {
        Grid.languageController.SelectLanguage(language);
    }
}
