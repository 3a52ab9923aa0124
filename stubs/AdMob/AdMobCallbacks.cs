// Stand-in for the AdMob plugin's native side: delivers its callbacks on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdMobCallbacks : MonoBehaviour
{
	private static AdMobCallbacks _instance;
	private List<Action> _pending = new List<Action>();

	public static void Later(Action callback)
	{
		if(_instance == null)
		{
			GameObject go = new GameObject("AdMobCallbacks");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<AdMobCallbacks>();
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
