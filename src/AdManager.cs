/*
 * Sends interstitial and banner ad requests to provider components and picks which provider to
 * call for each request. Providers are added through the Add methods and parented under this
 * object. Initialize sets up any providers already added and registers the persisted rotation
 * indices. It must run before RegisterShowAdEvent, which needs the event list Initialize creates.
 * ShowAd gates each request on total play time and a call counter. It sends every second eligible
 * request to the personal list in round robin; otherwise it walks the regular list from the saved
 * index until a provider succeeds, dispatching a shown or failed event for each attempt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdManager : Singleton<AdManager>, IAdManager, IBannerAdManager
{
	/// <summary>
	/// With 2, the 1st, 3rd, 5th and later odd-numbered eligible interstitial requests go to the
	/// personal providers.
	/// </summary>
	private const int _PERSONAL_AD_INTERVAL = 2;
	
	public float minTimePlayed = 0;	
	
	/// <summary>
	/// Counted in calls, not time: with 3, the 1st, 4th and 7th eligible calls pass the interval
	/// check.
	/// </summary>
	public float adInterval = 1;
	/// <summary>
	/// Starts at -1 so the first counted call becomes 0 and passes; it advances only past the
	/// play-time gate and when ignoreAdInterval is false.
	/// </summary>
	private int _showAdCounter = -1;
	private int _personalAdCounter = -1;
	/// <summary>
	/// Banner counterpart of _showAdCounter, counted separately but checked against the same
	/// adInterval.
	/// </summary>
	private int _showBannerAdCounter = -1;
	private List<string> _adEvents;

	private List<IAdManager> _implementations;
	private List<IAdManager> _personalImplementations;
	private List<IBannerAdManager> _bannerImplementations;
	
	/// <summary>
	/// Kept only in memory, unlike the regular and banner indices stored through VarManager and
	/// SaveDataManager.
	/// </summary>
	private int _personalAdIndex;
	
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
			return _GetInterstitialOpened();
		}
	}
	#endregion
	
	#region Public interface
	public void Initialize()
	{
		if(_initialized)
		{
			return;
		}
		
		// Providers added before this call are initialized here; providers added later are
		// initialized by the Add methods instead.
		if(_implementations != null && _implementations.Count > 0)
		{
			foreach(IAdManager adManager in _implementations)
			{
				adManager.Initialize();
			}
		}
		
		if(_personalImplementations != null && _personalImplementations.Count > 0)
		{
			foreach(IAdManager adManager in _personalImplementations)
			{
				adManager.Initialize();
			}
		}
		
		if(_bannerImplementations != null && _bannerImplementations.Count > 0)
		{
			foreach(IBannerAdManager adManager in _bannerImplementations)
			{
				adManager.Initialize();
			}
		}
		
		DontDestroyOnLoad(this);

		// Both rotation indices start at 0 and are registered with SaveDataManager so ShowAd and
		// ShowBannerAd can resume the rotation where it stopped.
		Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>("AD_IMPLEMENTATION_INDEX", 0));
		Singleton<SaveDataManager>.Instance.RegisterVar("AD_IMPLEMENTATION_INDEX");

		Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>("BANNER_AD_IMPLEMENTATION_INDEX", 0));
		Singleton<SaveDataManager>.Instance.RegisterVar("BANNER_AD_IMPLEMENTATION_INDEX");
		
		id = "AdManager";

		_adEvents = new List<string>();

		// A zero interval would make the int-by-float modulo NaN, so no request would ever pass;
		// any non-positive value becomes 1, letting every eligible call through.
		if(adInterval <= 0)
		{
			adInterval = 1;
		}
		
		_initialized = true;
	}

	private void OnDestroy()
	{
		if(!_initialized)
		{
			return;
		}
		
		// EventManager may already be gone during teardown; the names in _adEvents match the
		// listeners added by RegisterShowAdEvent.
		if(Singleton<EventManager>.exists)
		{
			foreach(string adEvent in _adEvents)
			{
				Singleton<EventManager>.Instance.RemoveEventListener(adEvent, new DelegateEventHandler(_HandleEvent));
			}
		}
	}

	public void AddBannerImplementation(IBannerAdManager adManagerImplementation)
	{
		if(_bannerImplementations == null)
		{
			_bannerImplementations = new List<IBannerAdManager>();
		}
		
		_bannerImplementations.Add(adManagerImplementation);
		// Parenting keeps providers under the manager's object, which DontDestroyOnLoad holds
		// across scene loads.
		adManagerImplementation.transform.parent = this.transform;
		
		if(_initialized)
		{
			adManagerImplementation.Initialize();
		}
	}

	public void AddPersonalImplementation(IAdManager adManagerImplementation)
	{
		if(_personalImplementations == null)
		{
			_personalImplementations = new List<IAdManager>();
		}
		
		_personalImplementations.Add(adManagerImplementation);
		adManagerImplementation.transform.parent = this.transform;
		
		if(_initialized)
		{
			adManagerImplementation.Initialize();
		}
	}

	public void AddImplementation(IAdManager adManagerImplementation)
	{
		if(_implementations == null)
		{
			_implementations = new List<IAdManager>();
		}
		
		_implementations.Add(adManagerImplementation);
		adManagerImplementation.transform.parent = this.transform;
		
		if(_initialized)
		{
			adManagerImplementation.Initialize();
		}
	}

	public void RegisterShowAdEvent(string eventName)
	{
		// A name that is already registered is skipped, so one event never attaches this handler
		// twice.
		if(!_adEvents.Contains(eventName))
		{
			Singleton<EventManager>.Instance.AddEventListener(eventName, new DelegateEventHandler(_HandleEvent));
			_adEvents.Add(eventName);
		}
	}

	public bool ShowAd()
	{
		return ShowAd(false);
	}

	public bool ShowAd(bool ignoreAdInterval)
	{
		if(Singleton<VarManager>.Instance.GetVar<float>("TimePlayed_Total") > minTimePlayed)
		{
			// ignoreAdInterval short-circuits, so forced calls do not advance the counter.
			if(ignoreAdInterval || ++_showAdCounter % adInterval == 0)
			{
				// play Ad every other time from personal first
				if((_personalAdCounter = (_personalAdCounter + 1)) % _PERSONAL_AD_INTERVAL == 0)
				{
					// On a personal turn with no personal providers, the call returns false
					// without falling back to the regular providers.
					if(_personalImplementations != null && _personalImplementations.Count > 0)
					{
						// Post-increment with modulo gives round robin: with 2 personal providers,
						// the turns go 0, 1, 0, 1.
						return _personalImplementations[(_personalAdIndex++) % _personalImplementations.Count].ShowAd();
					}
					else
					{
						return false;
					}
				}
				
				if(_implementations != null && _implementations.Count > 0)
				{
					int index = Singleton<VarManager>.Instance.GetVar<int>("AD_IMPLEMENTATION_INDEX");
					
					// A stored index at or past Count restarts at 0.
					if(index >= _implementations.Count)
					{
						index = 0;
					}
					
					int old = index;
					
					bool first = true;
					bool success = false;
					
					// Tries each provider at most once, wrapping at the end of the list; first
					// lets the loop start even though index equals old.
					while(!success && (first || index != old))
					{
						// set first to false after first try
						first = false;
						
						success = _implementations[index].ShowAd();
						
						if(success)
						{
							Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.AD_SHOWN, _implementations[index].id));
						}
						else
						{
							Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.AD_FAILED, _implementations[index].id));
						}
						
						index++;
						
						if(index >= _implementations.Count)
						{
							index = 0;
						}
					}
					
					// Stores the position after the last provider tried: with 3 providers and
					// saved 1, a failure at 1 and a success at 2 stores 0; if all fail, the walk
					// wraps and stores 1 again.
					Singleton<VarManager>.Instance.SetVar<int>("AD_IMPLEMENTATION_INDEX", index);
					
					return success;
				}
			}
		}

		return false;
	}

	public bool ShowBannerAd()
	{
		return ShowBannerAd(false);
	}

	public bool ShowBannerAd(bool ignoreAdInterval)
	{		
		if(Singleton<VarManager>.Instance.GetVar<float>("TimePlayed_Total") > minTimePlayed)
		{
			// No personal turn is taken for banners.
			if(ignoreAdInterval || (_showBannerAdCounter = (_showBannerAdCounter + 1)) % adInterval == 0)
			{
				if(_bannerImplementations != null && _bannerImplementations.Count > 0)
				{
					int index = Singleton<VarManager>.Instance.GetVar<int>("BANNER_AD_IMPLEMENTATION_INDEX");

					if(index >= _bannerImplementations.Count)
					{
						index = 0;
					}

					int old = index;
					
					bool first = true;
					bool success = false;
					
					while(!success && (first || index != old))
					{
						// set first to false after first try
						first = false;
						
						success = _bannerImplementations[index].ShowBannerAd();

						if(success)
						{
							Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.BANNER_AD_SHOWN, _bannerImplementations[index].id));
						}
						else
						{
							Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.BANNER_AD_FAILED, _bannerImplementations[index].id));
						}
						
						index++;

						if(index >= _bannerImplementations.Count)
						{
							index = 0;
						}
					}
					
					Singleton<VarManager>.Instance.SetVar<int>("BANNER_AD_IMPLEMENTATION_INDEX", index);
					
					return success;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Hides on every banner provider, not only the one that last succeeded.
	/// </summary>
	public void HideBannerAd()
	{
		if(_bannerImplementations != null && _bannerImplementations.Count > 0)
		{
			foreach(IBannerAdManager adManager in _bannerImplementations)
			{
				adManager.HideBannerAd();
			}
		}
	}
	#endregion
	
	#region Private methods
	/// <summary>
	/// Only the regular providers are asked; personal and banner providers are not consulted.
	/// </summary>
	private bool _GetInterstitialOpened()
	{
		bool fullscreenOpened = false;
		
		foreach(IAdManager impl in _implementations)
		{
			if(impl.interstitialOpened)
			{
				fullscreenOpened = true;
				break;
			}
		}
		
		return fullscreenOpened;
	}
	#endregion
	
	#region Handlers
	/// <summary>
	/// Listener for each name passed to RegisterShowAdEvent; it calls ShowAd() so the play-time and
	/// interval gates still apply.
	/// </summary>
	private void _HandleEvent(BaseEvent evt)
	{
		if(ShowAd())
		{
			Debug.Log("Ad shown");
		}
		else
		{
			Debug.Log("Ad not shown");
		}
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
