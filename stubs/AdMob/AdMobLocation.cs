// Stand-in for the AdMob plugin's banner positions.
public enum AdMobLocation
{
	BottomCenter
}
