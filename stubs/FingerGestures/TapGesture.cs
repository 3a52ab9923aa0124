// Stand-in for FingerGestures' TapGesture: a tap.
public class TapGesture : Gesture
{
}
