/*
 * Shows the "Stats" menu in a scrollable popup. _Init saves the current StateManager state and
 * switches to "MENU", instantiates the scrollable submenu prefab, adds a SubMenu to its table
 * object, and builds it from the "Stats" menu group. The back event restores the saved state and
 * closes the popup.
 */
using UnityEngine;

public class StatisticsPopup : BasePopup
{
	private string _prevState;

	protected override void _Init ()
	{
		_prevState = Singleton<StateManager>.Instance.state;
		Singleton<StateManager>.Instance.state = "MENU";

		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BACK, _HandleBack);

		GameObject menuInstance = NGUITools.AddChild(gameObject, Singleton<ResourceManager>.Instance.GetByName("SubMenuWithScrollbar"));

		GameObject menuTarget = menuInstance.GetComponentInChildren<UIRelativeTable>().gameObject; 

		Vector3 instancePosition = menuInstance.transform.localPosition;
		// The submenu is shifted to local y 6.
		instancePosition.y = 6.0f;
		menuInstance.transform.localPosition = instancePosition;

		SubMenu subMenu = menuTarget.AddComponent<SubMenu>();

		UIScrollView draggablePanel = menuInstance.GetComponentInChildren<UIScrollView>();
		// The scroll view is linked only if the prefab contains one.
		if(draggablePanel != null)
		{
			subMenu.draggablePanel = draggablePanel;
		}
		MenuGroup menuGroup = Singleton<MenuManager>.Instance.GetMenuByName("Stats");
		subMenu.CreateSubMenu(menuGroup);
	}

	protected override void _Cleanup() 
	{
		base._Cleanup();

		_RemoveEventListeners();
	}

	void _RemoveEventListeners()
	{
		if(Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BACK, _HandleBack);
		}
	}

	void _HandleBack(BaseEvent evt)
	{
		// only can close the top popup
		if(Singleton<PopupManager>.Instance.openPopupCount <= 1)
		{
			_RemoveEventListeners();
			// The previous state is restored before the close, so the state never stays "MENU"
			// after back closes this popup.
			Singleton<StateManager>.Instance.state = _prevState;
			Singleton<PopupManager>.Instance._CloseTopPopup();
		}
	}
}
