// Stand-in for an offer-wall plugin: the wall opens with no offers and pays nothing; only a test's
// own call to EarnForTest reports earned currency.
using System;
using UnityEngine;

public class OfferWall
{
	public static event Action<int> currencyEarnedEvent;

	public static int timesShown;

	public static void init(string appId)
	{
		Debug.Log("OfferWall: init " + appId);
	}

	public static bool showOfferWall()
	{
		timesShown++;
		Debug.Log("OfferWall: showOfferWall (no offers)");
		return true;
	}

	/// <summary>
	/// Test hook: reports currency earned on the wall. Nothing in the game calls this.
	/// </summary>
	public static void EarnForTest(int amount)
	{
		if(currencyEarnedEvent != null)
		{
			currencyEarnedEvent(amount);
		}
	}
}
