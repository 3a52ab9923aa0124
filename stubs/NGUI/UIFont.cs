// Stand-in for NGUI's UIFont: a font asset, only passed around.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
