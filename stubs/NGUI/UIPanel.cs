// Stand-in for NGUI's UIPanel: keeps its clipping rectangle (centre x, y, width, height).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion { get; set; }
}
