using UnityEngine;

public static class TK2dUtil
{
	/// <summary>
	/// Sets the alpha of every sprite on the object and its children, keeping their colours.
	/// </summary>
	public static void ChangeAlphaColor(GameObject go, float alpha)
	{
		foreach (tk2dBaseSprite sprite in go.GetComponentsInChildren<tk2dBaseSprite>()) {
			Color color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}
	}
}
