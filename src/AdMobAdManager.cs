/*
 * Wraps the AdMob plugin as a provider for AdManager. Initialize needs at least one of the two ad
 * unit ids. It subscribes to the plugin's load and error events and requests the first
 * interstitial when an interstitial id is set. OnDestroy removes those subscriptions only if
 * Initialize got that far.
 */
using UnityEngine;

public class AdMobAdManager : MonoBehaviour, IAdManager, IBannerAdManager
{
	public string interstitialAdUnitId;
	public string bannerAdUnitId;
	
	public AdMobBanner adSize = AdMobBanner.SmartBanner;
	public AdMobLocation adPosition = AdMobLocation.BottomCenter;
	
	private bool _waitingForInterstitialAd = false;
	
	/// <summary>
	/// Set once a request is out; _HandleAdError clears it so that resuming the app issues a new
	/// request.
	/// </summary>
	private bool _nextInterstitialAdRequested;
	
	private bool _initialized;
	
	#region IAdManager
	public string id
	{
		get;
		private set;
	}

	public bool interstitialOpened
	{
		get
		{
			return false;
		}
	}
	#endregion

	#region Public methods
	public void Initialize()
	{
		if(_initialized)
		{
			return;
		}
		
		// Without either id, initialization stops before subscribing and _initialized stays false,
		// which also makes OnDestroy skip unsubscribing.
		if(string.IsNullOrEmpty(interstitialAdUnitId) && string.IsNullOrEmpty(bannerAdUnitId))
		{
			Debug.LogError("AdMob adUnitId can not be empty for both Interstitial & Banner, please supply one or both.");
			return;
		}
		
		DontDestroyOnLoad(this);
		
		id = "AdMob";

		AdMob.interstitialReceivedAdEvent += _HandleInterstitialLoaded;
		// Banner and interstitial load failures share one handler, which clears both request
		// flags.
		AdMob.failedToReceiveAdEvent += _HandleAdError;
		AdMob.interstitialFailedToReceiveAdEvent += _HandleAdError;
		
		if(!string.IsNullOrEmpty(interstitialAdUnitId))
		{
			_LoadNextInterstitialAd();
		}

		_initialized = true;
	}
	
	private void OnDestroy()
	{
		if(!_initialized)
		{
			return;
		}
		
		AdMob.interstitialReceivedAdEvent -= _HandleInterstitialLoaded;
		AdMob.failedToReceiveAdEvent -= _HandleAdError;
		AdMob.interstitialFailedToReceiveAdEvent -= _HandleAdError;
	}

	public bool ShowAd()
	{
		// not implemented
		return false;
	}

	public bool ShowBannerAd()
	{
		// not implemented
		return false;
	}

	public void HideBannerAd()
	{
		Debug.Log("AdMobAdManager: HideBannerAd called");
		
		AdMob.destroyBanner();
	}
	#endregion
	#region Private methods
	
	private void _LoadNextInterstitialAd()
	{
		Debug.Log("AdMobAdManager: _LoadNextInterstitialAd called");

		AdMob.requestInterstital(interstitialAdUnitId, interstitialAdUnitId);
		_nextInterstitialAdRequested = true;
	}

	#endregion

	#region Handlers
	private void _HandleInterstitialLoaded()
	{
		if(_waitingForInterstitialAd)
		{
			_waitingForInterstitialAd = false;
			ShowAd();
		}
	}
	
	private void _HandleAdError(string obj)
	{
		Debug.LogError("AdMobAdManager: Error in AdMob Ad call: " + obj);
		
		_nextInterstitialAdRequested = false;
		_waitingForInterstitialAd = false;
	}
	#endregion
	
	/// <summary>
	/// On resume, a new interstitial is requested only when none is pending, as tracked by
	/// _nextInterstitialAdRequested.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if(!pause && !_nextInterstitialAdRequested)
		{
			_LoadNextInterstitialAd();
		}
	}
	
	#region IAdManager implementation
	GameObject IAdManager.gameObject
	{
		get
		{
			return this.gameObject;
		}
	}

	Transform IAdManager.transform
	{
		get
		{
			return this.transform;
		}
	}
	#endregion
	
	#region IBannerAdManager implementation
	GameObject IBannerAdManager.gameObject
	{
		get
		{
			return this.gameObject;
		}
	}

	Transform IBannerAdManager.transform
	{
		get
		{
			return this.transform;
		}
	}
	#endregion
}
