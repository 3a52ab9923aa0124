using UnityEngine;

/// <summary>
/// A line of text in a menu, in its own colour.
/// </summary>
public class ColoredMenuTextItem : MenuTextItem
{
	public Color color;

	public ColoredMenuTextItem(string text, Color color, string id) : base(text, id)
	{
		this.color = color;
	}
}
