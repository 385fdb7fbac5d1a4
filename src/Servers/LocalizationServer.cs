using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the game in the device's language, read from the strings file Resources/Localization/&lt;Language&gt;
/// (KEY=text, one a line, split at the first '='). A language without a file falls back to English; a key without
/// a text reads as the key itself.
/// </summary>
public class LocalizationServer : P8Core.P8Component
{
	static LocalizationServer _instance = null;

	public static LocalizationServer SINGLETON {
		get { return _instance; }
	}

	const string FOLDER = "Localization/";

	SystemLanguage _language = SystemLanguage.English;
	Dictionary<string, string> _texts = new Dictionary<string, string>();

	public SystemLanguage Language {
		get { return _language; }
	}

	public string this[string key] {
		get {
			string text;
			if (key != null && _texts.TryGetValue(key, out text))
				return text;
			return key;
		}
	}

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);

		TextAsset strings = Resources.Load(FOLDER + Application.systemLanguage) as TextAsset;
		_language = Application.systemLanguage;
		if (strings == null) {
			strings = Resources.Load(FOLDER + SystemLanguage.English) as TextAsset;
			_language = SystemLanguage.English;
		}
		if (strings == null)
			return;

		foreach (string line in strings.text.Split('\n')) {
			int i = line.IndexOf('=');
			if (i > 0)
				_texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r');
		}
	}
}
