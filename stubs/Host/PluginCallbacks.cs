// Stand-in for the native side of the plugins (ads, billing, sign-in): delivers their callbacks on the
// next frame, as a device answers a plugin call later.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginCallbacks : MonoBehaviour
{
	private static PluginCallbacks _instance;
	private List<Action> _pending = new List<Action>();

	public static void Later(Action callback)
	{
		if(_instance == null)
		{
			GameObject go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<PluginCallbacks>();
		}
		_instance._pending.Add(callback);
	}

	private void Update()
	{
		Action[] pending = _pending.ToArray();
		_pending.Clear();
		foreach(Action callback in pending)
		{
			callback();
		}
	}
}
