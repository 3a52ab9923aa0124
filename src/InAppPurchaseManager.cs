/*
 * Sits between the game and the billing implementation. Products are registered first; once the
 * implementation reports billing support, their prices are loaded and announced by a DATA_LOADED
 * or DATA_LOAD_FAILED event. Purchases and restores go through the implementation and end in each
 * product's Deliver or Restore. implementation must be assigned before Initialize, which calls it
 * straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the store's products, loads their prices, buys and restores them through its
/// implementation, and hands bought products to the player.
/// </summary>
public class InAppPurchaseManager : Singleton<InAppPurchaseManager>
{
	public static string DATA_LOADED = "IAP_DATA_LOADED";
	public static string DATA_LOAD_FAILED = "IAP_DATA_LOAD_FAILED";

	private List<InAppPurchase> _inAppPurchases = new List<InAppPurchase>();
	private Action<bool> _purchaseCallback;
	private bool _initialized;

	public InAppBillingIAPManager implementation { get; set; }

	public bool isAvailable
	{
		get { return implementation != null && implementation.isAvailable; }
	}

	public bool dataLoaded { get; private set; }

	#region Public interface
	public void Initialize()
	{
		if(_initialized)
		{
			return;
		}

		// Keeps this object across scene loads, so store answers that arrive later still reach it.
		DontDestroyOnLoad(this);
		// The receipt check asks the store what the player owns, as a restore does.
		Singleton<EventManager>.Instance.AddEventListener(AppReceiptEvent.CHECK_STARTED, _HandleRestoreEvent);
		implementation.Initialize(_HandleImplementationReady);
		_initialized = true;
	}

	private void OnDestroy()
	{
		if(_initialized && Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(AppReceiptEvent.CHECK_STARTED, _HandleRestoreEvent);
		}
	}

	public void RegisterInAppPurchase(InAppPurchase inAppPurchase)
	{
		_inAppPurchases.Add(inAppPurchase);
		inAppPurchase.Register();
	}

	/// <summary>
	/// Any named event can start a restore, the same way the receipt check does.
	/// </summary>
	public void RegisterRestorePurchasesEvent(string eventName)
	{
		Singleton<EventManager>.Instance.AddEventListener(eventName, _HandleRestoreEvent);
	}

	public void LoadData()
	{
		if(!isAvailable)
		{
			Singleton<EventManager>.Instance.DispatchEvent(new BaseEvent(DATA_LOAD_FAILED, null));
			return;
		}

		// Ids are sent in registration order; with no products registered, an empty array is sent.
		string[] productIds = new string[_inAppPurchases.Count];
		for(int i = 0; i < _inAppPurchases.Count; i++)
		{
			productIds[i] = _inAppPurchases[i].productId;
		}
		implementation.LoadProducts(productIds, _HandleProductsLoaded);
	}

	public InAppPurchase GetInAppPurchaseByProductId(string productId)
	{
		return _inAppPurchases.Find(iap => iap.productId == productId);
	}

	public void Purchase(string productId, int quantity, Action<bool> callback)
	{
		// An unknown product or missing billing answers false at once, without reaching the store.
		if(!isAvailable || GetInAppPurchaseByProductId(productId) == null)
		{
			callback(false);
			return;
		}

		_purchaseCallback = callback;
		implementation.Purchase(productId, _HandlePurchaseResult);
	}

	public void RestorePurchases()
	{
		if(!isAvailable)
		{
			_HandleRestored(new List<string>());
			return;
		}

		implementation.RestorePurchases(_HandleRestored);
	}
	#endregion

	#region Handlers
	private void _HandleImplementationReady(bool available)
	{
		if(available)
		{
			LoadData();
		}
		else
		{
			Singleton<EventManager>.Instance.DispatchEvent(new BaseEvent(DATA_LOAD_FAILED, null));
		}
	}

	private void _HandleProductsLoaded(Dictionary<string, string> prices)
	{
		if(prices == null)
		{
			Singleton<EventManager>.Instance.DispatchEvent(new BaseEvent(DATA_LOAD_FAILED, null));
			return;
		}

		// A product the store did not price keeps its earlier formattedPrice, and dataLoaded stays
		// true after a later failed load.
		foreach(InAppPurchase iap in _inAppPurchases)
		{
			string price;
			if(prices.TryGetValue(iap.productId, out price))
			{
				iap.formattedPrice = price;
			}
		}
		dataLoaded = true;
		Singleton<EventManager>.Instance.DispatchEvent(new BaseEvent(DATA_LOADED, null));
	}

	private void _HandlePurchaseResult(string productId, bool success)
	{
		if(success)
		{
			// The product is delivered before the caller's callback runs, so the callback already
			// sees the delivered state.
			GetInAppPurchaseByProductId(productId).Deliver();
		}

		Action<bool> callback = _purchaseCallback;
		// The field is cleared before the call, so a callback that starts another purchase keeps
		// its new callback.
		_purchaseCallback = null;
		if(callback != null)
		{
			callback(success);
		}
	}

	private void _HandleRestored(List<string> productIds)
	{
		foreach(InAppPurchase iap in _inAppPurchases)
		{
			// Every registered product is told the outcome, owned or not; without billing, the
			// empty list makes each one Restore(false).
			iap.Restore(productIds.Contains(iap.productId));
		}
	}

	private void _HandleRestoreEvent(BaseEvent evt)
	{
		RestorePurchases();
	}
	#endregion
}
