/*
 * Swaps the sibling UILabel's bitmap font for the one FontManager holds under the original font's
 * name and the current language id, rescaling from the stored original scale; it reapplies on each
 * SELECTED_LANGUAGE event.
 */
using UnityEngine;

/// <summary>
/// Gives the label beside it the replacement font (and scale) registered for the selected language,
/// or its own font back.
/// </summary>
public class UIFontChanger : MonoBehaviour
{
	private UILabel _label;
	private UIFont _originalFont;
	private Vector3 _originalScale;

	void Start()
	{
		_label = GetComponent<UILabel>();

		if (_label == null)
		{
			return;
		}

		// Captured once, so every later swap starts from the original font and scale rather than
		// compounding: a font scale of 2 always gives twice the original size, never twice the
		// previous one.
		_originalFont = _label.bitmapFont;
		_originalScale = transform.localScale;

		Singleton<EventManager>.Instance.AddEventListener("SELECTED_LANGUAGE", _HandleLanguageChanged);
		_ChangeFont();
	}

	void OnDestroy()
	{
		if (_label != null && Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener("SELECTED_LANGUAGE", _HandleLanguageChanged);
		}
	}

	private void _HandleLanguageChanged(BaseEvent evt)
	{
		_ChangeFont();
	}

	private void _ChangeFont()
	{
		if (_originalFont == null)
		{
			return;
		}

		FontDataStruct fontData;

		if (Singleton<FontManager>.Instance.TryGetFont(_originalFont.name, Singleton<LanguageManager>.Instance.languageId, out fontData))
		{
			_label.bitmapFont = fontData.font;
			transform.localScale = _originalScale * fontData.scale;
		}
		else
		{
			_label.bitmapFont = _originalFont;
			transform.localScale = _originalScale;
		}
	}
}
