using UnityEngine;

/// <summary>
/// Shows one menu item; the plain renderer puts a text item's text (a divider's by its language
/// id) into its first label.
/// </summary>
public class MenuItemRenderer : MonoBehaviour
{
	protected DataItem _menuItem;

	private void Awake()
	{
		_Init();
	}

	private void OnDestroy()
	{
		_Cleanup();
	}

	protected virtual void _Init()
	{
	}

	protected virtual void _Cleanup()
	{
	}

	public virtual void SetData(DataItem menuItem)
	{
		_menuItem = menuItem;

		MenuTextItem textItem = menuItem as MenuTextItem;
		UILabel label = GetComponentInChildren<UILabel>();
		if (textItem != null && label != null)
		{
			label.text = textItem is MenuDivider ? LanguageManager.Gets(textItem.text) : textItem.text;
			if (textItem is ColoredMenuTextItem)
			{
				label.color = ((ColoredMenuTextItem)textItem).color;
			}
		}
	}

	/// <summary>
	/// Removes the UIPanels of a piece added into the menu, so it draws with the menu's panel.
	/// </summary>
	protected void _RemoveUIPanels(GameObject go)
	{
		foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
		{
			Destroy(panel);
		}
	}
}
