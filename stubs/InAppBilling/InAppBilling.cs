// Stand-in for the Android in-app billing plugin that InAppBillingIAPManager is written against:
// lists every asked product with a price, answers every purchase unpaid and restores nothing. Only a
// test's own call to AnswerNextPurchasePaid makes the next purchase answer paid. Answers come a
// frame later, as the store's would.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppBilling
{
	public const string PRICE = "$1.99";

	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<InAppBillingProduct>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action<List<string>> restoreSucceededEvent;

	private static bool _nextPurchasePaid;

	/// <summary>
	/// Test hook: the next purchase answers paid. Nothing in the game calls this.
	/// </summary>
	public static void AnswerNextPurchasePaid()
	{
		_nextPurchasePaid = true;
	}

	public static void init(string publicKey)
	{
		Debug.Log("InAppBilling: init");
		PluginCallbacks.Later(() => { if(billingSupportedEvent != null) billingSupportedEvent(); });
	}

	public static void queryInventory(string[] skus)
	{
		List<InAppBillingProduct> products = new List<InAppBillingProduct>();
		foreach(string sku in skus)
		{
			products.Add(new InAppBillingProduct(sku, PRICE));
		}
		PluginCallbacks.Later(() => { if(queryInventorySucceededEvent != null) queryInventorySucceededEvent(products); });
	}

	public static void purchaseProduct(string sku)
	{
		bool paid = _nextPurchasePaid;
		_nextPurchasePaid = false;
		Debug.Log("InAppBilling: purchaseProduct " + sku + (paid ? " answered paid" : " answered unpaid"));
		PluginCallbacks.Later(() =>
		{
			if(paid)
			{
				if(purchaseSucceededEvent != null) purchaseSucceededEvent(sku);
			}
			else if(purchaseFailedEvent != null)
			{
				purchaseFailedEvent(sku, "User cancelled");
			}
		});
	}

	public static void restoreTransactions()
	{
		Debug.Log("InAppBilling: restoreTransactions (nothing owned)");
		PluginCallbacks.Later(() => { if(restoreSucceededEvent != null) restoreSucceededEvent(new List<string>()); });
	}
}
