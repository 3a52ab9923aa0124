// Stand-in for NGUI's UIScrollView: only marks a draggable area.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
