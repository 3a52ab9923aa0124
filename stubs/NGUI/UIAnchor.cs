// Stand-in for NGUI's UIAnchor: keeps the camera it anchors to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}
