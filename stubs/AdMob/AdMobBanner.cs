// Stand-in for the AdMob plugin's banner sizes.
public enum AdMobBanner
{
	SmartBanner
}
