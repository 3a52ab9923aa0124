/*
 * Looks up display texts by id. The English file is read once and cached as the fallback, the
 * selected language's file fills the current table, and every lookup applies the global
 * replacements followed by the caller's own. Selecting a language also writes the saved
 * SELECTED_LANGUAGE var, which is registered the first time it is needed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by id in the selected language, read from Resources/Languages/&lt;id&gt;.txt (one "ID=text"
/// line each; "\n" in a text is a line break). An id the language lacks shows the English text.
/// </summary>
public class LanguageManager : Singleton<LanguageManager>
{
	public const string DEFAULT_LANGUAGE = "en";

	private Dictionary<string, string> _texts = new Dictionary<string, string>();
	private Dictionary<string, string> _defaultTexts;
	private Dictionary<string, string> _globalReplacements = new Dictionary<string, string>();
	private string _languageId;

	void Awake()
	{
		_RegisterVars();
	}

	public string languageId
	{
		get { return _languageId; }
	}

	public static string Gets(string id)
	{
		return Singleton<LanguageManager>.Instance.GetById(id);
	}

	public void RegisterGlobalReplacements(Dictionary<string, string> replacements)
	{
		foreach (KeyValuePair<string, string> replacement in replacements)
		{
			_globalReplacements[replacement.Key] = replacement.Value;
		}
	}

	/// <summary>
	/// Loads the language's texts, stores the choice in the saved var SELECTED_LANGUAGE and so tells
	/// every label (they listen to that var).
	/// </summary>
	public void LoadLanguage(string languageId)
	{
		// Registered here too, in case a language is loaded before Awake has run.
		_RegisterVars();

		if (_defaultTexts == null)
		{
			_defaultTexts = _ReadTexts(DEFAULT_LANGUAGE);
		}

		_languageId = languageId;
		// For English, the current table is the cached fallback dictionary itself, not a second
		// read.
		_texts = languageId == DEFAULT_LANGUAGE ? _defaultTexts : _ReadTexts(languageId);

		Singleton<VarManager>.Instance.SetVar<string>("SELECTED_LANGUAGE", languageId);
	}

	public string GetById(string id)
	{
		return GetById(id, null);
	}

	public string GetById(string id, Dictionary<string, string> replacements)
	{
		string text;

		if (_defaultTexts == null)
		{
			_defaultTexts = _ReadTexts(DEFAULT_LANGUAGE);
		}

		// Falls back from the current language to English, then to the id itself. For example, a
		// French table without PLAY shows the English PLAY text, and an id found in neither file
		// comes back unchanged as PLAY.
		if (!_texts.TryGetValue(id, out text) && (_defaultTexts == null || !_defaultTexts.TryGetValue(id, out text)))
		{
			Debug.LogWarning("LanguageManager: no text for " + id);
			return id;
		}

		// Global replacements run first, so a per-call key can also match text that a global value
		// inserted.
		text = _Replace(text, _globalReplacements);
		return _Replace(text, replacements);
	}

	private string _Replace(string text, Dictionary<string, string> replacements)
	{
		if (replacements != null)
		{
			foreach (KeyValuePair<string, string> replacement in replacements)
			{
				text = text.Replace(replacement.Key, replacement.Value);
			}
		}

		return text;
	}

	private Dictionary<string, string> _ReadTexts(string languageId)
	{
		Dictionary<string, string> texts = new Dictionary<string, string>();
		TextAsset file = (TextAsset)Resources.Load("Languages/" + languageId, typeof(TextAsset));

		if (file == null || file.text == null)
		{
			Debug.LogWarning("LanguageManager: no texts for language " + languageId);
			return texts;
		}

		foreach (string line in file.text.Split('\n'))
		{
			int separator = line.IndexOf('=');

			// A line without '=', starting with '=' or starting with '#' is skipped. Only the
			// first '=' splits the line, so a text may contain more of them.
			if (separator > 0 && !line.StartsWith("#"))
			{
				// The key is trimmed, but the text only loses a trailing '\r'. For example, "TITLE
				// = Hi\nyou" gives key TITLE and text " Hi", a line break, then "you". A repeated
				// key keeps its last line.
				texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}

		return texts;
	}

	private void _RegisterVars()
	{
		// Guarded by SELECTED_LANGUAGE alone, so both vars are registered together once.
		if (Singleton<VarManager>.Instance.HasVar("SELECTED_LANGUAGE"))
		{
			return;
		}

		Singleton<VarManager>.Instance.RegisterVar<string>(new VarData<string>("SELECTED_LANGUAGE", string.Empty));
		Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>("LAST_LANGUAGE_UPDATE", 0));

		Singleton<SaveDataManager>.Instance.RegisterVar("SELECTED_LANGUAGE");
		Singleton<SaveDataManager>.Instance.RegisterVar("LAST_LANGUAGE_UPDATE");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("SELECTED_LANGUAGE");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("LAST_LANGUAGE_UPDATE");
	}
}
