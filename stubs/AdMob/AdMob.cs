// Stand-in for the AdMob plugin's cross-platform AdMob class: no ad is ever received; every request
// fails a frame later through the plugin's failure event.
using System;
using UnityEngine;

public class AdMob
{
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;

	public static void requestInterstital(string androidAdUnitId, string iosAdUnitId)
	{
		Debug.Log("AdMob: requestInterstital " + androidAdUnitId);
		PluginCallbacks.Later(() =>
		{
			if(interstitialFailedToReceiveAdEvent != null)
			{
				interstitialFailedToReceiveAdEvent("No fill");
			}
		});
	}

	public static void destroyBanner()
	{
		Debug.Log("AdMob: destroyBanner");
	}
}
