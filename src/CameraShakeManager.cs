/*
 * Shakes registered groups of objects in response to named events. Starters and stoppers are
 * wrapped as listener closures in _listeners, and Init subscribes them to the event manager once,
 * so they must be registered before Init; OnDestroy unsubscribes the same delegates. A starter's
 * closure makes a new effect, points it at the group objects that still exist and records it under
 * each of its group names. Update advances each distinct running effect once per frame and drops
 * it from every group when it completes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shakes groups of objects (the cameras) on events: a starter event starts its shaker on the
/// group's objects, a stopper event stops the running shake and puts the objects back.
/// </summary>
public class CameraShakeManager : Singleton<CameraShakeManager>
{
	/// <summary>
	/// Group name to its objects; a list only grows, and destroyed objects are skipped when a shake
	/// starts.
	/// </summary>
	private Dictionary<string, List<GameObject>> _groups = new Dictionary<string, List<GameObject>>();
	private List<KeyValuePair<string, DelegateEventHandler>> _listeners = new List<KeyValuePair<string, DelegateEventHandler>>();
	/// <summary>
	/// Group name to the effect shaking it; an effect covering several groups sits under each of
	/// their names.
	/// </summary>
	private Dictionary<string, GraphicalEffect> _runningEffects = new Dictionary<string, GraphicalEffect>();
	private bool _initialized;

	public void RegisterShakeGroupObject(string groupName, GameObject groupObject)
	{
		if (!_groups.ContainsKey(groupName)) _groups[groupName] = new List<GameObject>();
		_groups[groupName].Add(groupObject);
	}

	public void RegisterShakeStarter<T>(string[] eventNames, ShakerData<T> shakerData) where T : Shaker
	{
		foreach (string eventName in eventNames) {
			// CreateEffect runs each time the event fires, so every shake gets a new effect
			// object.
			_listeners.Add(new KeyValuePair<string, DelegateEventHandler>(eventName, evt => _StartEffect(shakerData.groupNames, shakerData.overrideCurrentEffect, shakerData.CreateEffect(), evt)));
		}
	}

	public void RegisterShakeStopper(string eventName)
	{
		_listeners.Add(new KeyValuePair<string, DelegateEventHandler>(eventName, evt => _StopEffects()));
	}

	public void Init()
	{
		// Without this flag, a second Init would subscribe every listener again and double each
		// shake.
		if (_initialized) return;
		_initialized = true;
		foreach (KeyValuePair<string, DelegateEventHandler> listener in _listeners) {
			Singleton<EventManager>.Instance.AddEventListener(listener.Key, listener.Value);
		}
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists) {
			foreach (KeyValuePair<string, DelegateEventHandler> listener in _listeners) {
				Singleton<EventManager>.Instance.RemoveEventListener(listener.Key, listener.Value);
			}
		}
	}

	void Update()
	{
		// Copied to a set because _RemoveEffect edits the dictionary inside the loop, and so an
		// effect stored under two groups is updated once, not twice.
		foreach (GraphicalEffect effect in new HashSet<GraphicalEffect>(_runningEffects.Values)) {
			effect.UpdateEffect();
			if (effect.completed) _RemoveEffect(effect);
		}
	}

	private void _StartEffect(string[] groupNames, bool overrideCurrentEffect, GraphicalEffect effect, BaseEvent evt)
	{
		List<GameObject> targets = new List<GameObject>();
		foreach (string groupName in groupNames) {
			GraphicalEffect running;
			if (_runningEffects.TryGetValue(groupName, out running)) {
				// The whole start is dropped, not just this group: with groups A idle and B busy,
				// A does not shake either.
				if (!overrideCurrentEffect) return;
				running.StopEffect();
				// This clears the old effect from every group it held, not only the current one.
				_RemoveEffect(running);
			}
			List<GameObject> groupObjects;
			if (_groups.TryGetValue(groupName, out groupObjects)) {
				foreach (GameObject groupObject in groupObjects) {
					if (groupObject != null) targets.Add(groupObject);
				}
			}
		}
		effect.SetTargets(targets);
		foreach (string groupName in groupNames) {
			_runningEffects[groupName] = effect;
		}
		effect.StartEffect(evt);
	}

	private void _StopEffects()
	{
		foreach (GraphicalEffect effect in new HashSet<GraphicalEffect>(_runningEffects.Values)) {
			effect.StopEffect();
		}
		_runningEffects.Clear();
	}

	private void _RemoveEffect(GraphicalEffect effect)
	{
		// Keys are copied first because removing entries while enumerating the live key collection
		// would throw.
		foreach (string groupName in new List<string>(_runningEffects.Keys)) {
			if (_runningEffects[groupName] == effect) _runningEffects.Remove(groupName);
		}
	}
}
