using System.Collections.Generic;

/// <summary>
/// Synchronous event dispatch by event type. Listeners may add and remove listeners while an event
/// is being dispatched: a removed listener is not called any more, an added one waits for the next
/// dispatch.
/// </summary>
public class EventManager : Singleton<EventManager>
{
	private Dictionary<string, List<DelegateEventHandler>> _listeners = new Dictionary<string, List<DelegateEventHandler>>();

	public void AddEventListener(string eventType, DelegateEventHandler handler)
	{
		List<DelegateEventHandler> handlers;

		if (!_listeners.TryGetValue(eventType, out handlers))
		{
			handlers = new List<DelegateEventHandler>();
			_listeners.Add(eventType, handlers);
		}

		handlers.Add(handler);
	}

	public void RemoveEventListener(string eventType, DelegateEventHandler handler)
	{
		List<DelegateEventHandler> handlers;

		if (_listeners.TryGetValue(eventType, out handlers))
		{
			// Delegates are equal when they call the same method on the same target.
			handlers.Remove(handler);
		}
	}

	public bool HasEventListener(string eventType, DelegateEventHandler handler)
	{
		List<DelegateEventHandler> handlers;

		return _listeners.TryGetValue(eventType, out handlers) && handlers.Contains(handler);
	}

	public void DispatchEvent(BaseEvent evt)
	{
		List<DelegateEventHandler> handlers;

		if (!_listeners.TryGetValue(evt.type, out handlers))
		{
			return;
		}

		foreach (DelegateEventHandler handler in handlers.ToArray())
		{
			if (handlers.Contains(handler))
			{
				handler(evt);
			}
		}
	}
}
