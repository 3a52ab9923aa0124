using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens popups by their resource name on top of each other and closes them again, announcing both.
/// </summary>
public class PopupManager : Singleton<PopupManager>
{
	private List<GameObject> _popups = new List<GameObject>();

	public int openPopupCount { get { return _popups.Count; } }

	public void openPopup(string popupName)
	{
		openPopup(popupName, true);
	}

	public void openPopup(string popupName, bool flag)
	{
		GameObject popup = Singleton<ResourceManager>.Instance.InstantiateByName(popupName);
		if (popup == null) return;
		_popups.Add(popup);
		Singleton<EventManager>.Instance.DispatchEvent(new PopupEvent(PopupEvent.OPEN, popupName));
		popup.SendMessage("HandlePopupOpened", SendMessageOptions.DontRequireReceiver);
	}

	public void ClosePopup(GameObject popup)
	{
		if (!_popups.Remove(popup)) return;
		popup.SendMessage("HandlePopupClose", SendMessageOptions.DontRequireReceiver);
		Destroy(popup);
		Singleton<EventManager>.Instance.DispatchEvent(new PopupEvent(PopupEvent.CLOSED, popup.name));
	}

	public void _CloseTopPopup()
	{
		if (_popups.Count > 0) ClosePopup(_popups[_popups.Count - 1]);
	}
}
