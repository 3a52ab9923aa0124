using System;
using UnityEngine;

/// <summary>
/// Hands NGUI's press and release of a button to Press and Release listeners (with the button
/// and its data), and dispatches the picked event, if any, on click.
/// </summary>
public class UIDelegateButton : MonoBehaviour
{
	public EventPicker eventName;
	public string data;

	public event Action<UIDelegateButton, object> Press;
	public event Action<UIDelegateButton, object> Release;

	private bool _takesClicks
	{
		get
		{
			UIButton button = GetComponent<UIButton>();
			UIImageButton imageButton = GetComponent<UIImageButton>();
			return (button == null || button.isEnabled) && (imageButton == null || imageButton.isEnabled);
		}
	}

	private void OnPress(bool pressed)
	{
		if (!_takesClicks)
		{
			return;
		}

		if (pressed && Press != null)
		{
			Press(this, data);
		}
		else if (!pressed && Release != null)
		{
			Release(this, data);
		}
	}

	private void OnClick()
	{
		if (_takesClicks && eventName != null && !string.IsNullOrEmpty(eventName.selected))
		{
			Singleton<EventManager>.Instance.DispatchEvent(new BaseEvent(eventName.selected, data));
		}
	}
}
