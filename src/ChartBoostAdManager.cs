using UnityEngine;

public class ChartBoostAdManager : MonoBehaviour, IAdManager, ICrossPromotionManager
{
	public string appId;
	public string appSignature;
	
	private bool _interstitialOpenend;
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
			return _interstitialOpenend;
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
		
		if(string.IsNullOrEmpty(appId))
		{
			Debug.LogError("ChartBoost appId can not be empty");
			return;
		}
		
		if(string.IsNullOrEmpty(appSignature))
		{
			Debug.LogError("ChartBoost appSignature can not be empty");
			return;
		}
		
		DontDestroyOnLoad(this);
		
		id = "ChartBoost";

		Chartboost.CBManager chartBoostManager = WBTools.CreateMonoBehaviourObject<Chartboost.CBManager>();
		chartBoostManager.transform.parent = this.transform;
		
		Chartboost.CBManager.didCacheInterstitialEvent += _HandleAdSuccess;
		Chartboost.CBManager.didFailToLoadInterstitialEvent += _HandleAdError;
		Chartboost.CBManager.didFailToLoadMoreAppsEvent += _HandleCrossPromotionError;
		Chartboost.CBManager.didCloseInterstitialEvent += _HandleCloseInterstitial;

		_InitChartBoost();
		
		_initialized = true;
	}

	private void OnDestroy()
	{
		if(!_initialized)
		{
			return;
		}
		
		Chartboost.CBManager.didCacheInterstitialEvent -= _HandleAdSuccess;
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= _HandleAdError;
		Chartboost.CBManager.didFailToLoadMoreAppsEvent -= _HandleCrossPromotionError;
		Chartboost.CBManager.didCloseInterstitialEvent -= _HandleCloseInterstitial;
	}

	private void OnApplicationPause(bool paused)
	{
		Chartboost.CBBinding.pause(paused);
		
		if(!paused && _initialized)
		{
			_InitChartBoost();
		}
	}

	private void OnDisable()
	{
		// Destroy callback delegates for memory optimization
		Chartboost.CBBinding.destroy();
	}

	private void Update()
	{
	    // If the user presses the back key and no Chartboost view is currently open,
	    // forward the call to Chartboost to determine if there is a Chartboost view
	    // that should be dismissed.
	    if (Input.GetKeyUp(KeyCode.Escape))
	    {
#if UNITY_ANDROID
	        Chartboost.CBBinding.onBackPressed();
#endif
	    }
	}

	public bool ShowAd()
	{
		Debug.Log("ChartBoostAdManager: ShowAd called");
		
		if(Chartboost.CBBinding.hasCachedInterstitial())
		{
			Debug.Log("ChartBoostAdManager: Displaying Ad");
			
			Chartboost.CBBinding.showInterstitial();
			Chartboost.CBBinding.cacheInterstitial();
			
			_interstitialOpenend = true;
			
			return true;
		}
		else
		{
			// Note that in this sample we cache when we did not display ad. 
			// In production code you may want to call cacheInterstitial() when you receive close ad callback.
			Chartboost.CBBinding.cacheInterstitial();
			return false;
		}
	}

	public bool ShowCrossPromotion()
	{
		Debug.Log("ChartBoostAdManager: ShowCrossPromotion called");
		
		Debug.Log("ChartBoostAdManager: Displaying CrossPromotion");
		Chartboost.CBBinding.showMoreApps();
		return true;
	}
	#endregion
	#region Private methods
		
	private void _InitChartBoost()
	{
		if(!string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(appSignature))
		{
			Chartboost.CBBinding.init(appId, appSignature);
			Chartboost.CBBinding.cacheInterstitial();
			Chartboost.CBBinding.cacheMoreApps();
		}
	}
	#endregion

	#region Handlers
	private void _HandleAdSuccess(string result)
	{
	}
	
	private void _HandleAdError(string error, Chartboost.CBManager.CBImpressionError impressionError)
	{
		Debug.LogError("ChartBoostAdManager: Error ["+ impressionError + "] in ChartBoost Ad call: " + error);
	}
	
	private void _HandleCrossPromotionError(Chartboost.CBManager.CBImpressionError impressionError)
	{
		Debug.LogError("ChartBoostAdManager: Error ["+ impressionError + "] in ChartBoost CrossPromotion call.");
	}
	
	private void _HandleCloseInterstitial(string result)
	{
		_interstitialOpenend = false;
	}
	#endregion
	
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

	#region ICrossPromotionManager implementation
	GameObject ICrossPromotionManager.gameObject
	{
		get
		{
			return this.gameObject;
		}
	}

	Transform ICrossPromotionManager.transform
	{
		get
		{
			return this.transform;
		}
	}
	#endregion
}
