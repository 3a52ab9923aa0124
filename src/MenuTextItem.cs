/// <summary>
/// A line of text in a menu.
/// </summary>
public class MenuTextItem : MenuDataItem
{
	public string text;

	public MenuTextItem(string text, string id) : base(id)
	{
		this.text = text;
	}
}
