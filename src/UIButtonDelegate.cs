using UnityEngine;

/// <summary>
/// Hands an NGUI click to OnClickEvent listeners and dispatches the picked event, if any. With
/// includeChildren, clicks on child objects count as clicks on this button.
/// </summary>
public class UIButtonDelegate : MonoBehaviour
{
	public EventPicker eventName;

	public event DelegateEventHandler OnClickEvent;

	private UIButtonDelegate _owner;

	public bool includeChildren
	{
		set
		{
			foreach (Transform child in transform)
			{
				UIButtonDelegate childDelegate = child.gameObject.GetComponent<UIButtonDelegate>() ?? child.gameObject.AddComponent<UIButtonDelegate>();
				childDelegate._owner = value ? this : null;
				childDelegate.includeChildren = value;
			}
		}
	}

	private void OnClick()
	{
		UIButton button = GetComponent<UIButton>();
		UIImageButton imageButton = GetComponent<UIImageButton>();
		// A disabled button takes no clicks.
		if ((button != null && !button.isEnabled) || (imageButton != null && !imageButton.isEnabled))
		{
			return;
		}

		if (_owner != null)
		{
			_owner.OnClick();
		}

		bool picked = eventName != null && !string.IsNullOrEmpty(eventName.selected);
		if (OnClickEvent != null)
		{
			OnClickEvent(new BaseEvent(picked ? eventName.selected : "CLICK", gameObject));
		}
		if (picked)
		{
			Singleton<EventManager>.Instance.DispatchEvent(new BaseEvent(eventName.selected, gameObject));
		}
	}
}
