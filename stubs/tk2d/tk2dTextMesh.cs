// Stand-in for 2D Toolkit's tk2dTextMesh: keeps the text it shows.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";
}
