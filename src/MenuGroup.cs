using System.Collections.Generic;

/// <summary>
/// A named list of menu items, shown by a SubMenu; a background height above 0 sizes its scroll
/// background.
/// </summary>
public class MenuGroup
{
	private string _name;
	private int _backgroundHeight;
	private List<MenuDataItem> _items = new List<MenuDataItem>();

	public MenuGroup(string name, int backgroundHeight)
	{
		_name = name;
		_backgroundHeight = backgroundHeight;
	}

	public string name
	{
		get { return _name; }
	}

	public int backgroundHeight
	{
		get { return _backgroundHeight; }
	}

	public List<MenuDataItem> items
	{
		get { return _items; }
	}

	public void AddMenuItem(MenuDataItem item)
	{
		_items.Add(item);
	}
}
