using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Sends analytics events to GameAnalytics: a business event as a purchase, any other as one design
/// event per parameter ("name:key" with a number, or "name:key:value"), or the bare name without
/// parameters. Ignored events and parameters are not sent.
/// </summary>
public class GameAnalyticsManager : MonoBehaviour, IAnalyticsManager
{
	public string[] ignoreParameters = new string[0];
	public string[] ignoreEvents = new string[0];

	public void LogEvent(AnalyticsEvent analyticsEvent)
	{
		foreach(string ignoredEvent in ignoreEvents)
		{
			if(analyticsEvent.name.StartsWith(ignoredEvent))
			{
				return;
			}
		}

		if(analyticsEvent.type == "Business")
		{
			GameAnalytics.NewBusinessEvent(analyticsEvent.GetParameter("currency"), analyticsEvent.GetParameter("amount"), analyticsEvent.name);
			return;
		}

		int sent = 0;
		foreach(var parameter in analyticsEvent.parameters)
		{
			if(Array.IndexOf(ignoreParameters, parameter.Key) >= 0)
			{
				continue;
			}

			float value;
			if(float.TryParse(parameter.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				GameAnalytics.NewDesignEvent(analyticsEvent.name + ":" + parameter.Key, value);
			}
			else
			{
				GameAnalytics.NewDesignEvent(analyticsEvent.name + ":" + parameter.Key + ":" + parameter.Value);
			}
			sent++;
		}

		if(sent == 0)
		{
			GameAnalytics.NewDesignEvent(analyticsEvent.name);
		}
	}
}
