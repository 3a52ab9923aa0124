// Stand-in for the Android immersive-mode plugin: there is no system bar to hide, so it records the call.
public class ImmersiveMode
{
	public static int calls;

	public static void AddCurrentActivity() { calls++; }
}
