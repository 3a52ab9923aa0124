// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite that keeps its colour.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
}
