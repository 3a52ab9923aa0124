// Stand-in for FingerGestures: the global gesture event, raised by the host's typed taps and swipes.
using System;
using UnityEngine;

public class FingerGestures
{
	public enum SwipeDirection { Right, Left, UpperLeftDiagonal, UpperRightDiagonal, LowerRightDiagonal, LowerLeftDiagonal }

	public static event Action<Gesture> OnGestureEvent;

	// Raises a recognised gesture: a tap's selection gets the OnTap message, then every listener hears it.
	public static void FireEvent(Gesture gesture)
	{
		if (gesture is TapGesture && gesture.Selection != null) {
			gesture.Selection.SendMessage("OnTap", gesture, SendMessageOptions.DontRequireReceiver);
		}
		if (OnGestureEvent != null) OnGestureEvent(gesture);
	}
}
