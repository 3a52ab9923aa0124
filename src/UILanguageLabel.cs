using UnityEngine;

/// <summary>
/// Shows the text of languageID on the label beside it, again whenever the language changes.
/// </summary>
public class UILanguageLabel : MonoBehaviour
{
	public string languageID;

	void OnEnable()
	{
		Singleton<EventManager>.Instance.AddEventListener("SELECTED_LANGUAGE", _HandleLanguageChanged);
		UpdateLabel();
	}

	void OnDisable()
	{
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener("SELECTED_LANGUAGE", _HandleLanguageChanged);
		}
	}

	public void UpdateLabel()
	{
		UILabel label = GetComponent<UILabel>();

		if (label != null && !string.IsNullOrEmpty(languageID))
		{
			label.text = LanguageManager.Gets(languageID);
		}
	}

	private void _HandleLanguageChanged(BaseEvent evt)
	{
		UpdateLabel();
	}
}
