// Stand-in for FingerGestures' SwipeGesture: a swipe and its direction.
public class SwipeGesture : Gesture
{
	public FingerGestures.SwipeDirection Direction { get; internal set; }
}
