// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: clip data is art, so every clip is blank:
// a few frames at a fixed rate, one of them carrying the frame event.
public class tk2dSpriteAnimationClip
{
	internal const int FRAMES = 8, EVENT_FRAME = 4;
	internal const float FPS = 16f;

	public string name;
	public bool loops;
}
