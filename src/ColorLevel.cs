/*
 * Maps colour names to colours for one level id; adding a name again replaces its colour, and an
 * unknown name makes TryGetColor return false.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tower level's palette: colours by name.
/// </summary>
public class ColorLevel
{
	public string levelId;
	private Dictionary<string, Color> _colors = new Dictionary<string, Color>();

	public ColorLevel(string levelId)
	{
		this.levelId = levelId;
	}

	public void AddColor(string colorName, Color color)
	{
		_colors[colorName] = color;
	}

	public bool TryGetColor(string colorName, out Color color)
	{
		return _colors.TryGetValue(colorName, out color);
	}
}
