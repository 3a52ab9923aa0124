// Stand-in for NGUI's UIImageButton: keeps whether it takes clicks.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public bool isEnabled { get; set; } = true;
}
