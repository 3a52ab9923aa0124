/*
 * Picks one of several cross-promotion providers each time a promotion is requested. Providers
 * added before Initialize are initialized there, and later ones are initialized as they are added.
 * Initialize also creates the event list that RegisterShowCrossPromotionEvent needs, so it must
 * run first. ShowCrossPromotion walks the providers from a persisted index until one succeeds,
 * without AdManager's play-time and interval gates or its shown and failed events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrossPromotionManager : Singleton<CrossPromotionManager>, ICrossPromotionManager 
{
	private List<string> _events;

	private List<ICrossPromotionManager> _implementations;
	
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
			foreach(ICrossPromotionManager crossPromotionManager in _implementations)
			{
				crossPromotionManager.Initialize();
			}
		}
		
		DontDestroyOnLoad(this);

		Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>("CROSS_PROMOTION_IMPLEMENTATION_INDEX", 0));
		Singleton<SaveDataManager>.Instance.RegisterVar("CROSS_PROMOTION_IMPLEMENTATION_INDEX");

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
	}

	public void AddImplementation(ICrossPromotionManager implementation)
	{
		if(_implementations == null)
		{
			_implementations = new List<ICrossPromotionManager>();
		}
		
		_implementations.Add(implementation);
		// Providers live under this object, which DontDestroyOnLoad keeps across scene loads.
		implementation.transform.parent = this.transform;
		
		if(_initialized)
		{
			implementation.Initialize();
		}
	}

	public void RegisterShowCrossPromotionEvent(string eventName)
	{
		// A name that is already registered is skipped, so the handler is attached once per event
		// name.
		if(!_events.Contains(eventName))
		{
			Singleton<EventManager>.Instance.AddEventListener(eventName, new DelegateEventHandler(_HandleEvent));
			_events.Add(eventName);
		}
	}

	public bool ShowCrossPromotion()
	{
		if(_implementations != null && _implementations.Count > 0)
		{
			// As in AdManager, a saved index past the current list size starts again at 0.
			int index = Singleton<VarManager>.Instance.GetVar<int>("CROSS_PROMOTION_IMPLEMENTATION_INDEX");
			
			if(index >= _implementations.Count)
			{
				index = 0;
			}
			
			int old = index;
			
			bool first = true;
			bool success = false;
			
			// Each provider is tried at most once per call, wrapping from the end of the list to
			// 0; first allows entry while index still equals old.
			while(!success && (first || index != old))
			{
				// set first to false after first try
				first = false;
				
				success = _implementations[index].ShowCrossPromotion();
				
				index++;
				
				if(index >= _implementations.Count)
				{
					index = 0;
				}
			}
			
			// Stores the index after the last provider tried: with 2 providers and saved 0, a
			// success at 0 stores 1, so the next call starts with the other provider.
			Singleton<VarManager>.Instance.SetVar<int>("CROSS_PROMOTION_IMPLEMENTATION_INDEX", index);
			
			return success;
		}

		return false;
	}
	#endregion
	
	#region Handlers
	private void _HandleEvent(BaseEvent evt)
	{
		if(ShowCrossPromotion())
		{
			Debug.Log("Cross promotion shown");
		}
		else
		{
			Debug.Log("Cross promotion not shown");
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
