// Stand-in for the GameAnalytics SDK: records and logs the design and business events it is sent.
using System.Collections.Generic;
using UnityEngine;

public class GameAnalytics
{
	public static List<string> sent = new List<string>();

	public static void NewDesignEvent(string eventId)
	{
		_Record("design " + eventId);
	}

	public static void NewDesignEvent(string eventId, float value)
	{
		_Record("design " + eventId + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public static void NewBusinessEvent(string currency, string amount, string itemId)
	{
		_Record("business " + itemId + " " + amount + " " + currency);
	}

	private static void _Record(string line)
	{
		sent.Add(line);
		Debug.Log("GameAnalytics: " + line);
	}
}
