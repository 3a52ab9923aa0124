using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a MenuGroup's items under its object: each item's renderer prefab (named by the item's
/// id) is added and handed its item, then the table stacks them.
/// </summary>
public class SubMenu : MonoBehaviour
{
	private UIScrollView _draggablePanel;

	public UIScrollView draggablePanel
	{
		set { _draggablePanel = value; }
	}

	public void CreateSubMenu(MenuGroup menuGroup)
	{
		// The old items leave the table at once; they are destroyed at the end of the frame.
		List<Transform> oldItems = new List<Transform>();
		foreach (Transform child in transform)
		{
			oldItems.Add(child);
		}
		foreach (Transform child in oldItems)
		{
			child.parent = null;
			Destroy(child.gameObject);
		}

		foreach (MenuDataItem item in menuGroup.items)
		{
			GameObject prefab = Singleton<ResourceManager>.Instance.GetByName(item.id);
			if (prefab == null)
			{
				continue;
			}

			GameObject itemGO = NGUITools.AddChild(gameObject, prefab);
			MenuItemRenderer itemRenderer = itemGO.GetComponent<MenuItemRenderer>();
			if (itemRenderer != null)
			{
				itemRenderer.SetData(item);
			}
		}

		UIRelativeTable table = GetComponent<UIRelativeTable>();
		if (table != null)
		{
			table.Reposition();
		}
	}
}
