using UnityEngine;

/// <summary>
/// The shop opened by the menu's shop button: the Shop menu group in a scrolling sub menu; the
/// back key closes the popup on top.
/// </summary>
public class ShopPopup : BasePopup
{
	protected override void _Init()
	{
		GameObject subMenu = NGUITools.AddChild(gameObject, Singleton<ResourceManager>.Instance.GetByName("SubMenuWithScrollbar"));
		SubMenu subMenuComp = subMenu.GetComponentInChildren<UIRelativeTable>().gameObject.AddComponent<SubMenu>();
		subMenuComp.CreateSubMenu(Singleton<MenuManager>.Instance.GetMenuByName("Shop"));
		// Analytics read Shop_FirstTime as it is when the shop opens: true only the first time.
		Singleton<EventManager>.Instance.DispatchEvent(new MenuEvent(MenuEvent.MENU_OPENED, "Shop"));
		Singleton<VarManager>.Instance.SetVar("Shop_FirstTime", false);

		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BACK, _HandleBack);
	}

	protected override void _Cleanup()
	{
		base._Cleanup();
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BACK, _HandleBack);
		}
	}

	private void _HandleBack(BaseEvent evt)
	{
		Singleton<PopupManager>.Instance._CloseTopPopup();
	}
}
