// Stand-in for the Android immersive-mode plugin: there is no system bar to hide, so the call does nothing.
public class ImmersiveMode
{
	public static void AddCurrentActivity() { }
}
