// Stand-in for iTween: tweens of position, scale, rotation and plain values (float, Vector3, Color) that
// advance every frame as a component on the target, with delay, easing, loops and the onstart/onupdate/
// oncomplete messages sent to their targets.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only ten ease types are defined here. The library's enum has many more, such as easeInQuad,
	/// spring, bounce and punch. Any other name given as a string makes Enum.Parse throw here.
	/// </summary>
	public enum EaseType { linear, easeOutQuad, easeInOutQuad, easeInOutCubic, easeOutQuart, easeOutExpo, easeInOutSine, easeInOutCirc, easeInBack, easeOutBack }
	public enum LoopType { none, loop, pingPong }

	private string _kind, _method;
	private Hashtable _args;
	private float _time = 1f, _delay, _elapsed;
	private EaseType _ease = EaseType.easeOutExpo;
	private LoopType _loop = LoopType.none;
	private bool _local, _realTime, _started, _reverse, _done;
	private object _from, _to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// With an odd number of arguments the last key is silently dropped here. iTween's Hash
		// instead logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// Warms nothing up: a tween costs nothing to start here.
	public static void Init(GameObject target) { }

	public static void MoveTo(GameObject target, Hashtable args) { _Launch(target, "move", "to", args); }
	public static void MoveAdd(GameObject target, Hashtable args) { _Launch(target, "move", "add", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { _Launch(target, "scale", "to", args); }
	public static void ScaleFrom(GameObject target, Hashtable args) { _Launch(target, "scale", "from", args); }
	public static void RotateTo(GameObject target, Hashtable args) { _Launch(target, "rotate", "to", args); }
	public static void ValueTo(GameObject target, Hashtable args) { _Launch(target, "value", "to", args); }

	public static void Stop(GameObject target) { Stop(target, ""); }

	// Stops the tweens whose kind and method (e.g. "ScaleTo", or just "scale") start with the given type.
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) {
			if ((tween._kind + tween._method).StartsWith(type.ToLowerInvariant())) tween._Dispose();
		}
	}

	private static void _Launch(GameObject target, string kind, string method, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._method = method;
		tween._args = new Hashtable();
		foreach (DictionaryEntry e in args) tween._args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		Hashtable a = tween._args;
		if (a.Contains("time")) tween._time = Convert.ToSingle(a["time"]);
		if (a.Contains("delay")) tween._delay = Convert.ToSingle(a["delay"]);
		if (a.Contains("easetype")) tween._ease = (EaseType)_Enum(typeof(EaseType), a["easetype"]);
		if (a.Contains("looptype")) tween._loop = (LoopType)_Enum(typeof(LoopType), a["looptype"]);
		if (a.Contains("islocal")) tween._local = (bool)a["islocal"];
		if (a.Contains("ignoretimescale")) tween._realTime = (bool)a["ignoretimescale"];
		// A "from" tween jumps to the given values at once and eases back from there.
		if (method == "from") tween._Targets();
	}

	private static object _Enum(Type type, object value)
	{
		return value is string ? Enum.Parse(type, (string)value, true) : value;
	}

	private void Update()
	{
		if (_done) return;
		float dt = _realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!_started) {
			_delay -= dt;
			if (_delay > 0f) return;
			_Start();
			if (_done) return;
		}
		_elapsed += dt;
		float percentage = _time > 0f ? Math.Min(_elapsed / _time, 1f) : 1f;
		object value = _Apply(_Ease(_reverse ? 1f - percentage : percentage));
		_Send("onupdate", _kind == "value" ? value : null);
		if (percentage < 1f) return;
		_elapsed = 0f;
		if (_loop == LoopType.none) _Dispose();
		else if (_loop == LoopType.pingPong) _reverse = !_reverse;
		_Send("oncomplete", null);
	}

	// Ends running tweens of the same kind and takes the start and end values when the delay is over.
	private void _Start()
	{
		_started = true;
		if (_kind != "value") {
			foreach (iTween other in GetComponents<iTween>()) {
				if (other != this && other._started && other._kind == _kind) other._Dispose();
			}
		}
		if (_from == null) _Targets();
		_Send("onstart", null);
	}

	private void _Targets()
	{
		Hashtable a = _args;
		if (_kind == "value") {
			_from = a["from"];
			_to = a["to"];
			// Anything but a Color or a Vector3 is converted to float here. iTween's ValueTo also
			// tweens Vector2 and Rect values.
			if (!(_from is Color) && !(_from is Vector3)) {
				_from = Convert.ToSingle(_from);
				_to = Convert.ToSingle(_to);
			}
		} else {
			Vector3 from = _Current();
			Vector3 to = from;
			string key = _kind == "move" ? (_method == "add" ? "amount" : "position") : _kind;
			if (a[key] is Transform) {
				Transform t = (Transform)a[key];
				to = _kind == "move" ? t.position : _kind == "scale" ? t.localScale : t.eulerAngles;
			} else if (a[key] is Vector3) {
				to = _method == "add" ? from + (Vector3)a[key] : (Vector3)a[key];
			}
			float add = _method == "add" ? 1f : 0f;
			if (a.Contains("x")) to.x = from.x * add + Convert.ToSingle(a["x"]);
			if (a.Contains("y")) to.y = from.y * add + Convert.ToSingle(a["y"]);
			if (a.Contains("z")) to.z = from.z * add + Convert.ToSingle(a["z"]);
			if (_kind == "rotate") {
				to = new Vector3(from.x + _DeltaAngle(from.x, to.x), from.y + _DeltaAngle(from.y, to.y), from.z + _DeltaAngle(from.z, to.z));
			}
			if (_method == "from") {
				Vector3 swap = from;
				from = to;
				to = swap;
			}
			_from = from;
			_to = to;
			if (_method == "from") _Apply(0f);
		}
	}

	private Vector3 _Current()
	{
		if (_kind == "scale") return transform.localScale;
		if (_kind == "rotate") return _local ? transform.localEulerAngles : transform.eulerAngles;
		return _local ? transform.localPosition : transform.position;
	}

	private object _Apply(float t)
	{
		if (_from is float) return (float)_from + ((float)_to - (float)_from) * t;
		if (_from is Color) {
			Color f = (Color)_from, e = (Color)_to;
			return new Color(f.r + (e.r - f.r) * t, f.g + (e.g - f.g) * t, f.b + (e.b - f.b) * t, f.a + (e.a - f.a) * t);
		}
		Vector3 v = (Vector3)_from + ((Vector3)_to - (Vector3)_from) * t;
		if (_kind == "scale") transform.localScale = v;
		else if (_kind == "rotate" && _local) transform.localEulerAngles = v;
		else if (_kind == "rotate") transform.eulerAngles = v;
		else if (_kind == "move" && _local) transform.localPosition = v;
		else if (_kind == "move") transform.position = v;
		return v;
	}

	private void _Send(string callback, object value)
	{
		if (!(_args[callback] is string)) return;
		GameObject target = _args[callback + "target"] as GameObject;
		if (target == null) target = gameObject;
		if (!target) return;
		object parameter = value ?? _args[callback + "params"];
		target.SendMessage((string)_args[callback], parameter, SendMessageOptions.DontRequireReceiver);
	}

	private void _Dispose()
	{
		_done = true;
		Destroy(this);
	}

	private static float _DeltaAngle(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	private float _Ease(float t)
	{
		const float s = 1.70158f;
		float u = 1f - t;
		switch (_ease) {
			case EaseType.easeOutQuad: return 1f - u * u;
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * u * u * u;
			case EaseType.easeOutQuart: return 1f - u * u * u * u;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			case EaseType.easeInOutSine: return (1f - (float)Math.Cos(Math.PI * t)) / 2f;
			case EaseType.easeInOutCirc: return t < 0.5f ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f : (1f + (float)Math.Sqrt(1 - 4 * u * u)) / 2f;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: return 1f - u * u * ((s + 1f) * u - s);
			default: return t;
		}
	}
}
