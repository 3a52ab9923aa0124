// Stand-in for an offer-wall plugin: the wall opens with no offers and pays nothing.
using System;
using UnityEngine;

public class OfferWall
{
	public static event Action<int> currencyEarnedEvent;

	public static void init(string appId)
	{
		Debug.Log("OfferWall: init " + appId);
	}

	public static bool showOfferWall()
	{
		Debug.Log("OfferWall: showOfferWall (no offers)");
		return true;
	}
}
