/*
 * Wraps the Android in-app billing plugin's static calls and events behind callbacks. Each request
 * stores its caller's callback and starts the plugin call, and the matching success or failure
 * event later answers that callback. Initialize must run first, since it attaches the handlers and
 * starts the plugin with the public key. isAvailable is only set once the plugin reports whether
 * billing is supported.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The purchase manager's implementation over the Android in-app billing plugin.
/// </summary>
public class InAppBillingIAPManager : MonoBehaviour
{
	public string publicKey;

	private Action<bool> _initCallback;
	private Action<Dictionary<string, string>> _productsCallback;
	private Action<string, bool> _purchaseCallback;
	private Action<List<string>> _restoreCallback;
	private bool _initialized;

	public bool isAvailable { get; private set; }

	public void Initialize(Action<bool> callback)
	{
		// A repeated call returns here without storing its callback, so only the first caller
		// hears whether billing is supported.
		if(_initialized)
		{
			return;
		}

		_initCallback = callback;
		InAppBilling.billingSupportedEvent += _HandleBillingSupported;
		InAppBilling.billingNotSupportedEvent += _HandleBillingNotSupported;
		InAppBilling.queryInventorySucceededEvent += _HandleInventory;
		InAppBilling.queryInventoryFailedEvent += _HandleInventoryFailed;
		InAppBilling.purchaseSucceededEvent += _HandlePurchaseSucceeded;
		InAppBilling.purchaseFailedEvent += _HandlePurchaseFailed;
		InAppBilling.restoreSucceededEvent += _HandleRestored;
		// The handlers are attached before init is started, so they are already in place when the
		// plugin answers.
		InAppBilling.init(publicKey);
		_initialized = true;
	}

	private void OnDestroy()
	{
		if(!_initialized)
		{
			return;
		}

		// The plugin's events are static, so without removing the handlers they would keep this
		// destroyed component referenced and keep calling it.
		InAppBilling.billingSupportedEvent -= _HandleBillingSupported;
		InAppBilling.billingNotSupportedEvent -= _HandleBillingNotSupported;
		InAppBilling.queryInventorySucceededEvent -= _HandleInventory;
		InAppBilling.queryInventoryFailedEvent -= _HandleInventoryFailed;
		InAppBilling.purchaseSucceededEvent -= _HandlePurchaseSucceeded;
		InAppBilling.purchaseFailedEvent -= _HandlePurchaseFailed;
		InAppBilling.restoreSucceededEvent -= _HandleRestored;
	}

	/// <summary>
	/// Asks the store for the products; the callback gets their prices by product id, or null.
	/// </summary>
	public void LoadProducts(string[] productIds, Action<Dictionary<string, string>> callback)
	{
		// Only one request of each kind is tracked: a later call replaces the stored callback, so
		// only that caller is answered.
		_productsCallback = callback;
		InAppBilling.queryInventory(productIds);
	}

	public void Purchase(string productId, Action<string, bool> callback)
	{
		_purchaseCallback = callback;
		InAppBilling.purchaseProduct(productId);
	}

	public void RestorePurchases(Action<List<string>> callback)
	{
		_restoreCallback = callback;
		InAppBilling.restoreTransactions();
	}

	#region Handlers
	private void _HandleBillingSupported()
	{
		isAvailable = true;
		_initCallback(true);
	}

	private void _HandleBillingNotSupported(string error)
	{
		Debug.LogWarning("InAppBillingIAPManager: billing not supported: " + error);
		isAvailable = false;
		_initCallback(false);
	}

	private void _HandleInventory(List<InAppBillingProduct> products)
	{
		// An empty product list gives an empty dictionary, while null is kept for a failed query,
		// so callers can tell the two apart. A product id listed twice keeps its last price.
		Dictionary<string, string> prices = new Dictionary<string, string>();
		foreach(InAppBillingProduct product in products)
		{
			prices[product.productId] = product.price;
		}
		_productsCallback(prices);
	}

	private void _HandleInventoryFailed(string error)
	{
		Debug.LogWarning("InAppBillingIAPManager: products not loaded: " + error);
		_productsCallback(null);
	}

	private void _HandlePurchaseSucceeded(string productId)
	{
		_purchaseCallback(productId, true);
	}

	private void _HandlePurchaseFailed(string productId, string error)
	{
		Debug.Log("InAppBillingIAPManager: purchase of " + productId + " failed: " + error);
		_purchaseCallback(productId, false);
	}

	private void _HandleRestored(List<string> productIds)
	{
		_restoreCallback(productIds);
	}
	#endregion
}
