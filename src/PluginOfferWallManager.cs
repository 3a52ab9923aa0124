/*
 * Initialize runs once. It keeps the object across scene loads, starts the plugin with appId and
 * subscribes to its currency event. _HandleCurrencyEarned forwards each reported amount to
 * currencyEarned listeners.
 */
using System;
using UnityEngine;

/// <summary>
/// Offer wall over the offer-wall plugin: shows its wall and passes on the currency it reports.
/// </summary>
public class PluginOfferWallManager : MonoBehaviour, IOfferWallManager
{
	public string appId;

	public event Action<int> currencyEarned;

	private bool _initialized;

	public void Initialize()
	{
		if(_initialized)
		{
			return;
		}

		DontDestroyOnLoad(this);
		OfferWall.init(appId);
		OfferWall.currencyEarnedEvent += _HandleCurrencyEarned;
		_initialized = true;
	}

	private void OnDestroy()
	{
		if(_initialized)
		{
			// The handler is only subscribed if Initialize ran, so it is only removed in that
			// case.
			OfferWall.currencyEarnedEvent -= _HandleCurrencyEarned;
		}
	}

	public bool ShowOfferWall()
	{
		return OfferWall.showOfferWall();
	}

	private void _HandleCurrencyEarned(int amount)
	{
		if(currencyEarned != null)
		{
			currencyEarned(amount);
		}
	}

	#region IOfferWallManager implementation
	/// <summary>
	/// These explicit interface members return this component's own gameObject and transform.
	/// </summary>
	GameObject IOfferWallManager.gameObject
	{
		get
		{
			return this.gameObject;
		}
	}

	Transform IOfferWallManager.transform
	{
		get
		{
			return this.transform;
		}
	}
	#endregion
}
