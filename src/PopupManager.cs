using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens popups by the name of their layout, stacked in front of each other, and closes them; a
/// menu button's SUBMENU_OPEN_REQUEST opens the popup its data names. Android's back key is
/// announced as GameEvent.BACK.
/// </summary>
public class PopupManager : Singleton<PopupManager>
{
	/// <summary>
	/// Each popup sits this much closer to the camera than the one below it.
	/// </summary>
	private const float _Z_STEP = -10f;

	private List<BasePopup> _openPopups = new List<BasePopup>();

	private void Awake()
	{
		Singleton<EventManager>.Instance.AddEventListener(MenuEvent.SUBMENU_OPEN_REQUEST, _HandleSubMenuOpenRequest);
	}

	private void OnDestroy()
	{
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(MenuEvent.SUBMENU_OPEN_REQUEST, _HandleSubMenuOpenRequest);
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.BACK));
		}
	}

	public int openPopupCount
	{
		get { return _openPopups.Count; }
	}

	public void openPopup(string popupName)
	{
		openPopup(popupName, true);
	}

	/// <summary>
	/// With stack false the popup opens only when no other popup is open.
	/// </summary>
	public void openPopup(string popupName, bool stack)
	{
		if (!stack && _openPopups.Count > 0)
		{
			return;
		}

		GameObject prefab = Singleton<ResourceManager>.Instance.GetByName(popupName);
		if (prefab == null)
		{
			return;
		}

		GameObject popupGO = NGUITools.AddChild(gameObject, prefab);
		BasePopup popup = popupGO.GetComponent<BasePopup>();
		_openPopups.Add(popup);
		popup.SetInitialPosition(_Z_STEP * _openPopups.Count);

		Singleton<EventManager>.Instance.DispatchEvent(new PopupEvent(PopupEvent.OPEN, popupGO));
		popup.HandlePopupOpen();
	}

	public void ClosePopup(GameObject popup)
	{
		BasePopup basePopup = popup.GetComponent<BasePopup>();
		if (basePopup != null && _openPopups.Contains(basePopup))
		{
			basePopup.HandlePopupClose();
		}
	}

	public void _CloseTopPopup()
	{
		if (_openPopups.Count > 0)
		{
			ClosePopup(_openPopups[_openPopups.Count - 1].gameObject);
		}
	}

	private void _HandleSubMenuOpenRequest(BaseEvent evt)
	{
		openPopup((string)evt.data, false);
	}

	/// <summary>
	/// Called by the popup once it is gone; listeners of CLOSED see the new count.
	/// </summary>
	internal void _HandlePopupClosed(BasePopup popup)
	{
		_openPopups.Remove(popup);
		Singleton<EventManager>.Instance.DispatchEvent(new PopupEvent(PopupEvent.CLOSED, popup.gameObject));
	}
}
