/*
 * Holds the current language, loads it from the account save data when the sync manager's init
 * event fires, and switches the localization library to the matching culture code. Changing
 * language takes two calls: SelectLanguage stores a pending choice and fills the confirmation
 * text, then SetLanguage commits it to save data and applies it. Each apply through InitLanguage
 * ends by invoking the ChangeLanguage subscribers.
 */
using System;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LanguageController : MonoBehaviour {
	private SupportedLanguages _language;
	public SupportedLanguages Language { get { return _language; } }

	private SupportedLanguages _tempLanguage;
	public Action _changeLanguage;
	/// <summary>
	/// Add removes the handler before adding it, so subscribing the same handler twice leaves one
	/// copy that is called once per change; assigning the public _changeLanguage field directly
	/// skips this.
	/// </summary>
	public event Action ChangeLanguage
	{
		add
		{
			_changeLanguage -= value;
			_changeLanguage += value;
		}
		remove
		{
			_changeLanguage -= value;
		}
	}

	public Text confirmationDescription;

	#region Unity Lifecycle
	void Start()
	{
		LanguageManager.SetDontDestroyOnLoad();
	}

	/// <summary>
	/// The listener exists only while enabled, so a sync-init event raised while disabled is missed
	/// and _language keeps the enum's zero value.
	/// </summary>
	void OnEnable()
	{
		SingletonBehaviour<EventManager>.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
	}

	void OnDisable()
	{
		SingletonBehaviour<EventManager>.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);
	}
	#endregion


	void OnInitUserData(OnSyncManagerInitEvent aEvent)
	{
		int languageSetting = SingletonBehaviour<AccountManager>.Instance.SaveData.LanguageSetting;

		// Stored values outside the enum fall back to English; for example, a saved 99 fails
		// IsDefined and English is applied.
		if (Enum.IsDefined(typeof (SupportedLanguages), languageSetting))
		{
			_language = (SupportedLanguages)languageSetting;
		}
		else
		{
			_language = SupportedLanguages.English;
		}

		InitLanguage(_language);
	}

	/// <summary>
	/// Returns null rather than the key when the current language has no entry for it, so callers
	/// must handle null.
	/// </summary>
	public string GetText(string key)
	{
		if(LanguageManager.Instance.HasKey(key))
		{
			return LanguageManager.Instance.GetTextValue(key);
		}

		return null;
	}

	public void SelectLanguage(SupportedLanguages language)
	{
        _tempLanguage = language;
        // The enum name, such as "Japanese", is inserted into a fixed English sentence.
        confirmationDescription.text = "Do you want to change your language to " + _tempLanguage + "?";
	}
		
	/// <summary>
	/// Commits whatever SelectLanguage stored last; called without it, _tempLanguage is still the
	/// enum's zero value.
	/// </summary>
	public void SetLanguage()
	{
		_language = _tempLanguage;

		SingletonBehaviour<AccountManager>.Instance.SaveData.LanguageSetting = (int)_language;
		InitLanguage(_language);
	}

	/// <summary>
	/// Public, so a caller can apply a language without updating _language or the save data; any
	/// value without a case falls to the default and loads "en".
	/// </summary>
	public void InitLanguage(SupportedLanguages language)
	{
		switch(language)
		{
		case SupportedLanguages.English:
			LanguageManager.Instance.ChangeLanguage("en");
			break;
		case SupportedLanguages.Chinese:
			LanguageManager.Instance.ChangeLanguage("zh-CHS");
			break;
		case SupportedLanguages.Japanese:
			LanguageManager.Instance.ChangeLanguage("ja");
			break;
		case SupportedLanguages.Spanish:
			LanguageManager.Instance.ChangeLanguage("es");
			break;
		case SupportedLanguages.Portuguese:
			LanguageManager.Instance.ChangeLanguage("pt-BR");
			break;
		case SupportedLanguages.Russian:
			LanguageManager.Instance.ChangeLanguage("ru");
			break;
		default:
			LanguageManager.Instance.ChangeLanguage("en");
			break;
		}

		if(_changeLanguage != null)
		{
			_changeLanguage();
		}
	}

}
