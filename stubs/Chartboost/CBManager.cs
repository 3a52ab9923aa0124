// Stand-in for the Chartboost SDK's CBManager: the component that receives the SDK's callbacks. No
// ad is ever cached; the failures that CBBinding's requests cause are raised here on the next frame.
using System;
using UnityEngine;

namespace Chartboost
{
	public class CBManager : MonoBehaviour
	{
		public enum CBImpressionError
		{
			NoAdFound
		}

		public static event Action<string> didCacheInterstitialEvent;
		public static event Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
		public static event Action<CBImpressionError> didFailToLoadMoreAppsEvent;
		public static event Action<string> didCloseInterstitialEvent;

		internal static void FailInterstitial(string location)
		{
			PluginCallbacks.Later(() => { if(didFailToLoadInterstitialEvent != null) didFailToLoadInterstitialEvent(location, CBImpressionError.NoAdFound); });
		}

		internal static void FailMoreApps()
		{
			PluginCallbacks.Later(() => { if(didFailToLoadMoreAppsEvent != null) didFailToLoadMoreAppsEvent(CBImpressionError.NoAdFound); });
		}
	}
}
