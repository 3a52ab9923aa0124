/// <summary>
/// An entry of a MenuGroup; its id names the renderer prefab that SubMenu instantiates for it.
/// </summary>
public class MenuDataItem : DataItem
{
	public MenuDataItem(string id) : base(id)
	{
	}
}
