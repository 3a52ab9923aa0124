/*
 * Picks an offer-wall provider for each request and credits the coins that providers report. Each
 * provider's currencyEarned is hooked as soon as the provider is added, and OnDestroy unhooks all
 * of them. Initialize initializes the providers added so far and creates the event list that
 * RegisterShowOfferWallEvent needs, so it must come first. ShowOfferWall rotates through the
 * providers from a persisted index until one succeeds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OfferWallManager : Singleton<OfferWallManager>, IOfferWallManager 
{
	public event Action<int> currencyEarned;

	private List<string> _events;

	private List<IOfferWallManager> _implementations;
	
	private bool _initialized;

	
	#region Public interface
	public void Initialize()
	{
		if(_initialized)
		{
			return;
		}
		
		if(_implementations != null && _implementations.Count > 0)
		{
			foreach(IOfferWallManager offerWallManager in _implementations)
			{
				offerWallManager.Initialize();
			}
		}
		
		DontDestroyOnLoad(this);

		Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>("OFFER_WALL_IMPLEMENTATION_INDEX", 0));
		Singleton<SaveDataManager>.Instance.RegisterVar("OFFER_WALL_IMPLEMENTATION_INDEX");

		_events = new List<string>();
		
		_initialized = true;
	}

	private void OnDestroy()
	{
		if(!_initialized)
		{
			return;
		}
		
		if(Singleton<EventManager>.exists)
		{
			foreach(string evt in _events)
			{
				Singleton<EventManager>.Instance.RemoveEventListener(evt, new DelegateEventHandler(_HandleEvent));
			}
		}
		
		// Detaches this manager from every provider's currencyEarned so providers stop calling
		// into it after destruction.
		if(_implementations != null && _implementations.Count > 0)
		{
			foreach(IOfferWallManager offerWallManager in _implementations)
			{
				offerWallManager.currencyEarned -= _HandleCurrencyEarned;
			}
		}
	}

	public void AddImplementation(IOfferWallManager implementation)
	{
		if(_implementations == null)
		{
			_implementations = new List<IOfferWallManager>();
		}
		
		_implementations.Add(implementation);
		// Subscribed at once, even before Initialize, so earnings from any added provider reach
		// _HandleCurrencyEarned.
		implementation.currencyEarned += _HandleCurrencyEarned;
		implementation.transform.parent = this.transform;
		
		if(_initialized)
		{
			implementation.Initialize();
		}
	}

	public void RegisterShowOfferWallEvent(string eventName)
	{
		if(!_events.Contains(eventName))
		{
			Singleton<EventManager>.Instance.AddEventListener(eventName, new DelegateEventHandler(_HandleEvent));
			_events.Add(eventName);
		}
	}

	public bool ShowOfferWall()
	{
		if(_implementations != null && _implementations.Count > 0)
		{
			// As in AdManager, a saved index at or beyond the provider count starts again at 0.
			int index = Singleton<VarManager>.Instance.GetVar<int>("OFFER_WALL_IMPLEMENTATION_INDEX");
			
			if(index >= _implementations.Count)
			{
				index = 0;
			}
			
			int old = index;
			
			bool first = true;
			bool success = false;
			
			// Tries each provider at most once, starting at the saved index and wrapping to 0
			// after the last one.
			while(!success && (first || index != old))
			{
				// set first to false after first try
				first = false;
				
				success = _implementations[index].ShowOfferWall();
				
				index++;
				
				if(index >= _implementations.Count)
				{
					index = 0;
				}
			}
			
			// The stored index is one past the last provider tried: with 3 providers and saved 2,
			// a success at 2 stores 0.
			Singleton<VarManager>.Instance.SetVar<int>("OFFER_WALL_IMPLEMENTATION_INDEX", index);

			return success;
		}

		return false;
	}
	#endregion
	
	#region Handlers
	private void _HandleEvent(BaseEvent evt)
	{
		if(ShowOfferWall())
		{
			Debug.Log("OfferWall shown");
		}
		else
		{
			Debug.Log("OfferWall not shown");
		}
	}

	/// <summary>
	/// Each reported amount goes straight into the Coins variable through VarManager.AddToVar.
	/// </summary>
	private void _HandleCurrencyEarned(int amount)
	{
		Singleton<VarManager>.Instance.AddToVar<int>("Coins", amount);
	}
	#endregion

	#region IOfferWallManager implementation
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
