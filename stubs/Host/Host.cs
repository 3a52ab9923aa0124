// Stand-in for what the Unity player does around the game: boots a scene, runs frames and delivers typed input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		// Resets the whole engine state (objects, time, input, prefs reloaded from disk, resources) and loads the scene.
		public static void Boot(string scene)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
			Physics.Reset();
			Resources._cache.Clear();
			Random.seed = 1;
			Debug._errors.Clear();
			AndroidJavaObject._calls.Clear();
			RenderTexture.active = null;
			EtceteraAndroidManager.Reset();
			// Listeners of the stand-ins' static events belonged to the objects just dropped.
			foreach (Type type in typeof(Host).Assembly.GetTypes())
				foreach (EventInfo e in type.GetEvents(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					type.GetField(e.Name, BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
			Engine.LoadLevel(scene);
		}

		public static void Frame() { Engine.Frame(); }
		// The app closed: Unity sends OnApplicationPause(true), then OnApplicationQuit, to the live behaviours.
		public static void Quit() { Engine.CallAll("OnApplicationPause", true, true); Engine.CallAll("OnApplicationQuit"); }
		// Runs frames of Time.FrameStep (0.02 s) each; game time advances by that times Time.timeScale.
		public static void Run(float seconds) { for (int i = 0, n = (int)Math.Round(seconds / Time.FrameStep); i < n; i++) Frame(); }
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			for (int i = 0, n = (int)Math.Round(maxSeconds / Time.FrameStep); i < n; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		// The messages a UI click delivers to the object at the path (active objects, GameObject.Find semantics).
		public static void Click(string path)
		{
			GameObject go = Get(path);
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		public static void Press(string path, bool pressed) { Get(path).SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver); }

		// A recognised tap on the object (its OnTap message and the gesture event), and a swipe.
		public static void Tap(string path) { FingerGestures.FireEvent(new TapGesture { Selection = Get(path) }); }
		public static void Swipe(FingerGestures.SwipeDirection direction) { FingerGestures.FireEvent(new SwipeGesture { Direction = direction }); }

		public static void KeyDown(KeyCode key) { Input.Press(key, true); }
		public static void KeyUp(KeyCode key) { Input.Press(key, false); }
		public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }

		public static GameObject Get(string path)
		{
			return GameObject.Find(path) ?? throw new InvalidOperationException("No active object '" + path + "'");
		}
		public static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }

		// What the screen shows: each active object with a visible text, one "path: text" a line.
		public static string Look()
		{
			StringBuilder screen = new StringBuilder();
			foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy).ToArray())
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				{
					string shown = mb is UILabel label && label.alpha > 0f ? label.text : mb is tk2dTextMesh mesh ? mesh.text : null;
					if (mb.enabled && !string.IsNullOrEmpty(shown)) screen.Append(PathOf(go)).Append(": ").Append(shown.Replace("\n", " / ")).Append('\n');
				}
			return screen.ToString();
		}

		// The active objects, one path a line.
		public static string Tree() { return string.Concat(Engine.Objects.Where(g => g.activeInHierarchy).Select(g => PathOf(g) + "\n")); }

		public static IReadOnlyList<string> Errors { get { return Debug._errors; } }
		public static IReadOnlyList<string> AndroidCalls { get { return AndroidJavaObject._calls; } }
		public static IReadOnlyList<string> OpenedURLs { get { return Application._openedURLs; } }
	}
}
