// Stands in for SmartLocalization's LanguageManager: the loaded language's texts by key, read from
// data/languages/<code>.json (one JSON object, key to text) beside the running program. English is
// loaded when the manager is first used; a code without a file falls back to English.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager : MonoBehaviour
	{
		private const string DefaultLanguage = "en";

		private static LanguageManager _instance;

		private Dictionary<string, string> _texts = new Dictionary<string, string>();
		private string _loadedLanguage;

		/// The manager on its own object, made and loaded with English on first use; a manager that
		/// a scene load destroyed is made again.
		public static LanguageManager Instance
		{
			get
			{
				if (_instance == null) {
					_instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
					_instance.ChangeLanguage(DefaultLanguage);
				}
				return _instance;
			}
		}

		/// Keeps the manager, and so the loaded language, across scene loads.
		public static void SetDontDestroyOnLoad()
		{
			DontDestroyOnLoad(Instance.gameObject);
		}

		public bool HasKey(string key)
		{
			return _texts.ContainsKey(key);
		}

		/// The text for the key in the loaded language, or null when it has none.
		public string GetTextValue(string key)
		{
			string text;
			return _texts.TryGetValue(key, out text) ? text : null;
		}

		public void ChangeLanguage(string languageCode)
		{
			Dictionary<string, string> texts = Load(languageCode);
			if (texts == null && languageCode != DefaultLanguage) {
				Debug.LogError("LanguageManager: no language file for " + languageCode + "; using " + DefaultLanguage + ".");
				languageCode = DefaultLanguage;
				texts = Load(languageCode);
			}
			if (texts == null) {
				Debug.LogError("LanguageManager: no language file for " + languageCode + ".");
				texts = new Dictionary<string, string>();
			}
			_texts = texts;
			_loadedLanguage = languageCode;
			Debug.Log("LanguageManager: language " + _loadedLanguage + " (" + _texts.Count + " texts).");
		}

		private static Dictionary<string, string> Load(string languageCode)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "data", "languages", languageCode + ".json");
			if (!File.Exists(path)) return null;
			return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
		}
	}
}
