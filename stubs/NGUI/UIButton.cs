// Stand-in for NGUI's UIButton: keeps whether it takes clicks.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled { get; set; } = true;
}
