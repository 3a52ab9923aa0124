// Stand-in for FingerGestures' Gesture: a recognised gesture and the object it was made on.
using UnityEngine;

public class Gesture
{
	public GameObject Selection { get; internal set; }
}
