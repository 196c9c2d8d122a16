using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LoadLocalesEventArgs : EventArgs
{

	public Dictionary<SystemLanguage, string> locales { get; private set; }

	public LoadLocalesEventArgs (Dictionary<SystemLanguage, string> locales)
	{
		this.locales = locales;
	}

}

/// <summary>
/// Messages of the current locale, read from the "key=value" lines of its file in Resources.
/// </summary>
public static class Localization
{

	static EventHandler<LoadLocalesEventArgs> _loadLanguages;
	static Dictionary<SystemLanguage, string> _locales;
	static Dictionary<string, string> _messages;
	static SystemLanguage _currentLocale = SystemLanguage.English;

	/// <summary>
	/// Each handler is offered the locale list once, at the next load; a new handler makes the list load again.
	/// </summary>
	public static event EventHandler<LoadLocalesEventArgs> LoadLanguages {
		add {
			_loadLanguages += value;
			_locales = null;
		}
		remove { _loadLanguages -= value; }
	}

	public static Dictionary<SystemLanguage, string> locales {
		get {
			if (_locales == null) {
				LoadLocalesEventArgs e = new LoadLocalesEventArgs (new Dictionary<SystemLanguage, string> {
					{ SystemLanguage.English, "English.txt" },
					{ SystemLanguage.Russian, "Russian.txt" }
				});
				EventHandler<LoadLocalesEventArgs> handlers = _loadLanguages;
				_loadLanguages = null;
				if (handlers != null)
					handlers (null, e);
				_locales = e.locales;
				_messages = null;
			}
			return _locales;
		}
	}

	/// <summary>
	/// A locale that is not offered falls back to the first one offered.
	/// </summary>
	public static SystemLanguage currentLocale {
		get {
			if (!locales.ContainsKey (_currentLocale))
				foreach (SystemLanguage locale in locales.Keys)
					return locale;
			return _currentLocale;
		}
		set {
			_currentLocale = value;
			_messages = null;
		}
	}

	public static string GetMessage (string key)
	{
		if (_messages == null)
			_messages = Read (locales.ContainsKey (currentLocale) ? locales [currentLocale] : null);

		string message;
		return _messages.TryGetValue (key, out message) ? message : key;
	}

	public static string GetMessageFormat (string key, params object[] args)
	{
		return string.Format (GetMessage (key), args);
	}

	static Dictionary<string, string> Read (string file)
	{
		Dictionary<string, string> messages = new Dictionary<string, string> ();
		Stream stream = file != null ? typeof(Localization).Assembly.GetManifestResourceStream (file) : null;
		if (stream == null)
			return messages;

		using (StreamReader reader = new StreamReader (stream)) {
			string line;
			while ((line = reader.ReadLine ()) != null) {
				int eq = line.IndexOf ('=');
				if (eq > 0)
					messages [line.Substring (0, eq)] = line.Substring (eq + 1).Replace ("\\n", "\n");
			}
		}
		return messages;
	}

}
