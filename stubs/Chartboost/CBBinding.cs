// Stand-in for the Chartboost SDK's CBBinding: records the calls; nothing is ever cached, so each
// cache request ends in CBManager's failure event.
using UnityEngine;

namespace Chartboost
{
	public class CBBinding
	{
		public static void init(string appId, string appSignature)
		{
			Debug.Log("Chartboost: init " + appId);
		}

		public static void cacheInterstitial()
		{
			Debug.Log("Chartboost: cacheInterstitial");
			CBManager.FailInterstitial("Default");
		}

		public static bool hasCachedInterstitial()
		{
			return false;
		}

		public static void showInterstitial()
		{
			Debug.Log("Chartboost: showInterstitial (nothing cached)");
			CBManager.FailInterstitial("Default");
		}

		public static void cacheMoreApps()
		{
			Debug.Log("Chartboost: cacheMoreApps");
			CBManager.FailMoreApps();
		}

		public static void showMoreApps()
		{
			Debug.Log("Chartboost: showMoreApps (nothing cached)");
			CBManager.FailMoreApps();
		}

		public static void pause(bool paused)
		{
		}

		public static void destroy()
		{
		}

		public static bool onBackPressed()
		{
			return false;
		}
	}
}
