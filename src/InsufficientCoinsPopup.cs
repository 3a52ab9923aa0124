/*
 * Popup shown when the player cannot afford something. Start builds a scrollable sub menu from the
 * "InsufficientCoins" menu group, hides the back button and points its anchor at the top GUI
 * camera. It also listens for the BACK event and starts loading in-app purchase data if that isn't
 * loaded yet. Opening and closing the popup slide the back button in and out.
 */
using System.Collections;
using UnityEngine;

public class InsufficientCoinsPopup: BasePopup
{
	/// <summary>
	/// Local y of the back button when hidden and when shown; the slides tween between these two
	/// values.
	/// </summary>
	const float _BACK_BUTTON_Y_POSITION_HIDDEN = 33f;
	const float _BACK_BUTTON_Y_POSITION_VISIBLE = -28f;

	private GameObject _backButton;

	#region Unity

	void Start ()
	{
		MenuGroup menuGroup = Singleton<MenuManager>.Instance.GetMenuByName("InsufficientCoins");
		_ShowSubMenu(menuGroup);
		
		_backButton = WBTools.FindChildByName(gameObject, "TopLeft/Back Button");
		_backButton.SetActive(false);
		UIAnchor anchor = WBTools.FindInChildrenByName<UIAnchor>(gameObject, "TopLeft");
		anchor.uiCamera = GameObject.Find("TopGUICamera").GetComponent<Camera>();
		
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BACK, _HandleBack);

		// Store data is requested only when the store is available and has not loaded it already.
		if (Singleton<InAppPurchaseManager>.Instance.isAvailable && !Singleton<InAppPurchaseManager>.Instance.dataLoaded)
		{
			Singleton<InAppPurchaseManager>.Instance.LoadData();
		}
	}
	
	void OnDestroy ()
	{
		// Stops any slide still running on the button before the popup goes away.
		iTween.Stop(_backButton);
		_RemoveEventListeners();
	}
	
	#endregion Unity

	public override void HandlePopupOpened ()
	{
		base.HandlePopupOpened ();
		// The button is shown except in the SUB_MENU and MENU states.
		_backButton.SetActive(Singleton<StateManager>.Instance.state != "SUB_MENU" && Singleton<StateManager>.Instance.state != "MENU");
		_ShowBackButton();
	}

	public override void HandlePopupClose ()
	{
		base.HandlePopupClose ();
		_HideBackButton();
	}

	private void _ShowBackButton ()
	{
		_MoveBackButton(_BACK_BUTTON_Y_POSITION_HIDDEN, _BACK_BUTTON_Y_POSITION_VISIBLE);
	}

	private void _HideBackButton ()
	{
		_MoveBackButton(_BACK_BUTTON_Y_POSITION_VISIBLE, _BACK_BUTTON_Y_POSITION_HIDDEN);
	}

	private void _MoveBackButton (float yFrom, float yTo)
	{
		// Stopping first keeps an unfinished slide from fighting the new one. The button then
		// jumps to yFrom and eases to yTo over 0.3 seconds.
		iTween.Stop(_backButton);
		Vector3 position = _backButton.transform.localPosition;
		position.y = yFrom;
		_backButton.transform.localPosition = position;
		
		Hashtable h = new Hashtable();
		h.Add("time", 0.3);
		h.Add("islocal", true);
		// Ignoring time scale lets the slide play even while timeScale is 0.
		h.Add("ignoretimescale", true);
		h.Add("y", yTo);
		h.Add("easetype", iTween.EaseType.easeOutExpo);
		iTween.MoveTo(_backButton, h);
	}
	
	#region Event Listeners
	
	private void _RemoveEventListeners ()
	{
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BACK, _HandleBack);
		}
	}
	
	#endregion Event Listeners
	
	// Menu
	private	void _ShowSubMenu (MenuGroup menuGroup)
	{
		GameObject subMenu = NGUITools.AddChild(gameObject, Singleton<ResourceManager>.Instance.GetByName("SubMenuWithScrollbar"));

		// A positive backgroundHeight stretches the scroll background's y scale to that value;
		// otherwise the prefab's scale stays.
		if(menuGroup.backgroundHeight > 0) {
			GameObject scrollBackground = WBTools.FindChildByName(subMenu, "ScrollBackground");
			if(scrollBackground != null) {
				Vector3 scrollBackgroundScale = scrollBackground.transform.localScale;
				scrollBackgroundScale.y = menuGroup.backgroundHeight;
				scrollBackground.transform.localScale = scrollBackgroundScale;
			}
		}
		
		GameObject relativeTable = subMenu.GetComponentInChildren<UIRelativeTable>().gameObject;
		// The SubMenu component goes on the table object and gets the scroll view, if one exists,
		// before CreateSubMenu fills it.
		SubMenu subMenuComp = relativeTable.AddComponent<SubMenu>();
		
		UIScrollView scrollview = subMenu.GetComponentInChildren<UIScrollView>();
		if(scrollview != null) {
			subMenuComp.draggablePanel = scrollview;
		}
		
		subMenuComp.CreateSubMenu(menuGroup);
	}

	private void _HandleBack (BaseEvent evt)
	{
		// BACK closes this popup through PopupManager.
		Singleton<PopupManager>.Instance.ClosePopup(gameObject);
	}
}
