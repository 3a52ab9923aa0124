/// <summary>
/// A heading in a menu; its text is a language id.
/// </summary>
public class MenuDivider : MenuTextItem
{
	public MenuDivider(string text, string id) : base(text, id)
	{
	}
}
