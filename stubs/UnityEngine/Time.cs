// Stand-in for Unity's Time, Input and Screen: a fixed frame step and input set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Time
	{
		public const float FrameStep = 0.02f;
		internal static float _fixedAccumulator;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		static float _deltaTime;
		internal static bool _inFixedUpdate;
		public static float deltaTime { get { return _inFixedUpdate ? fixedDeltaTime : _deltaTime; } private set { _deltaTime = value; } }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float time { get; private set; }
		/// <summary>
		/// Grows by exactly 0.02 per frame, the fixed FrameStep, not by wall-clock time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset() { timeScale = 1f; fixedDeltaTime = 0.02f; deltaTime = 0f; time = 0f; realtimeSinceStartup = 0f; frameCount = 0; _fixedAccumulator = 0f; }
		internal static void BeginFrame()
		{
			frameCount++;
			deltaTime = FrameStep * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameStep;
		}
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, bool>> _pending = new List<KeyValuePair<KeyCode, bool>>();
		static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
		public static float GetAxisRaw(string axisName)
		{
			if (_axes.TryGetValue(axisName, out float v) && v != 0f) return v;
			if (axisName == "Horizontal") return Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical") return Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
			return 0f;
		}
		static float Keys(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

		internal static void Press(KeyCode key, bool down) { _pending.Add(new KeyValuePair<KeyCode, bool>(key, down)); }
		internal static void SetAxis(string name, float value) { _axes[name] = value; }
		internal static void Reset() { _held.Clear(); _down.Clear(); _up.Clear(); _pending.Clear(); _axes.Clear(); }
		internal static void BeginFrame()
		{
			foreach (var p in _pending)
			{
				if (p.Value && _held.Add(p.Key)) _down.Add(p.Key);
				if (!p.Value && _held.Remove(p.Key)) _up.Add(p.Key);
			}
			_pending.Clear();
		}
		internal static void EndFrame() { _down.Clear(); _up.Clear(); }
	}

	public sealed class Screen
	{
		/// <summary>
		/// The screen is always 640 by 960 here; Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}
}
