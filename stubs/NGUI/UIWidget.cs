// Stand-in for NGUI's UIWidget: the size, colour and alpha every widget keeps (NGUIMath measures bounds from them).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }
}
