/*
 * Registered game events are heard through the EventManager and turned into analytics events.
 * Registration keeps, per game event name, a list of pairs of an analytics name and a parser
 * chain. Each dispatch builds one fresh AnalyticsEvent per registration and runs its parsers in
 * order. The event goes to every added implementation unless a parser returns false. OnDestroy
 * removes the listener for each registered name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns registered game events into analytics events: for each registration of a game event the
/// parsers build the name and parameters, and the result goes to every implementation.
/// </summary>
public class AnalyticsManager : Singleton<AnalyticsManager>
{
	private List<IAnalyticsManager> _implementations = new List<IAnalyticsManager>();
	private Dictionary<string, List<KeyValuePair<string, IAnalyticsEventParser[]>>> _registrations = new Dictionary<string, List<KeyValuePair<string, IAnalyticsEventParser[]>>>();
	private bool _initialized;

	#region Public interface
	public void AddImplementation(IAnalyticsManager implementation)
	{
		_implementations.Add(implementation);
	}

	public void Initialize()
	{
		if(_initialized)
		{
			return;
		}

		DontDestroyOnLoad(this);
		_initialized = true;
	}

	private void OnDestroy()
	{
		if(Singleton<EventManager>.exists)
		{
			foreach(string eventName in _registrations.Keys)
			{
				Singleton<EventManager>.Instance.RemoveEventListener(eventName, _HandleEvent);
			}
		}
	}

	public void RegisterAnalyticsEvent(string eventName, string analyticsEventName, IAnalyticsEventParser[] parsers)
	{
		if(!_registrations.ContainsKey(eventName))
		{
			_registrations[eventName] = new List<KeyValuePair<string, IAnalyticsEventParser[]>>();
			// Only a name's first registration subscribes, so one dispatch calls _HandleEvent
			// once, and that call walks the whole list.
			Singleton<EventManager>.Instance.AddEventListener(eventName, _HandleEvent);
		}

		_registrations[eventName].Add(new KeyValuePair<string, IAnalyticsEventParser[]>(analyticsEventName, parsers));
	}
	#endregion

	#region Handlers
	private void _HandleEvent(BaseEvent evt)
	{
		foreach(KeyValuePair<string, IAnalyticsEventParser[]> registration in _registrations[evt.type].ToArray())
		{
			AnalyticsEvent analyticsEvent = new AnalyticsEvent(registration.Key);
			bool send = true;

			foreach(IAnalyticsEventParser parser in registration.Value)
			{
				// The first parser returning false stops the chain, and that registration's event
				// is not sent.
				if(!parser.Parse(evt, analyticsEvent))
				{
					send = false;
					break;
				}
			}

			if(send)
			{
				foreach(IAnalyticsManager implementation in _implementations)
				{
					implementation.LogEvent(analyticsEvent);
				}
			}
		}
	}
	#endregion
}
