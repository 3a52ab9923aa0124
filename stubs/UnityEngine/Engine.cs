// Stand-in for Unity's player loop: object registry, lifecycle messages, Invoke, coroutines, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float time, repeat = -1f; }

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
		static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int Loading;
		internal static string PendingLevel;

		internal static void Reset()
		{
			foreach (GameObject go in Objects) { go._destroyed = true; foreach (Component c in go._components) c._destroyed = true; }
			Objects.Clear(); Behaviours.Clear(); Invokes.Clear(); Coroutines.Clear(); Loads.Clear(); _destroyQueue.Clear();
			Loading = 0; PendingLevel = null;
		}

		#region lifecycle
		internal static Component AddComponent(GameObject go, Type type, bool awaken)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = go;
			go._components.Add(c);
			InitSerialized(c);
			if (c is MonoBehaviour mb)
			{
				Behaviours.Add(mb);
				if (awaken && Loading == 0 && go.activeInHierarchy) Wake(mb);
			}
			return c;
		}

		// As Unity's serializer does: serialized strings, arrays, lists and [Serializable] classes of the game's scripts are never null.
		static void InitSerialized(object o, int depth = 0)
		{
			for (Type t = o.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetValue(o) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (IsSerializableClass(ft) && depth < 7) { object v = Activator.CreateInstance(ft); InitSerialized(v, depth + 1); f.SetValue(o, v); }
				}
		}
		static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System")) && type.GetConstructor(Type.EmptyTypes) != null;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb._destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb._awoken) { mb._awoken = true; Call(mb, "Awake"); }
			if (mb._enabled && !mb._onEnableCalled && mb.gameObject.activeInHierarchy) { mb._onEnableCalled = true; Call(mb, "OnEnable"); }
		}

		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
			foreach (Transform child in go.transform) Wake(child.gameObject);
		}

		static void Sleep(GameObject go)
		{
			foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToArray())
			{
				foreach (Coroutine co in Coroutines) if (co.owner == mb) co.done = true;
				if (mb._onEnableCalled) { mb._onEnableCalled = false; Call(mb, "OnDisable"); }
			}
			foreach (Transform child in go.transform) if (child.gameObject._activeSelf) Sleep(child.gameObject);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go._activeSelf == value) return;
			bool was = go.activeInHierarchy;
			go._activeSelf = value;
			ActiveChanged(go, was);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now && !was && Loading == 0) Wake(go);
			else if (was && !now) Sleep(go);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b._enabled == value) return;
			b._enabled = value;
			if (b is MonoBehaviour mb && mb._awoken && b.gameObject.activeInHierarchy)
			{
				if (value) Wake(mb);
				else if (mb._onEnableCalled) { mb._onEnableCalled = false; Call(mb, "OnDisable"); }
			}
		}
		#endregion

		#region messages
		static MethodInfo Find(Type type, string name)
		{
			if (_methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return _methods[(type, name)] = m;
		}

		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && hasArg && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
			{
				m = mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { arg.GetType() }, null) ?? m;
				ps = m.GetParameters();
			}
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				if (m.Invoke(mb, args) is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError(mb.GetType().Name + "." + name + ": " + e.Message); }
			return true;
		}

		internal static void CallAll(string name, object arg = null, bool hasArg = false)
		{
			foreach (MonoBehaviour mb in Behaviours.ToArray())
			{
				if (mb._destroyed || !mb._enabled || !mb._awoken || !mb.gameObject.activeInHierarchy || Find(mb.GetType(), name) == null) continue;
				EnsureStarted(mb);
				if (!mb._destroyed && mb._enabled && mb.gameObject.activeInHierarchy) Call(mb, name, arg, hasArg);
			}
		}

		static void EnsureStarted(MonoBehaviour mb)
		{
			if (mb._started || mb._destroyed || !mb._awoken || !mb._enabled || !mb.gameObject.activeInHierarchy) return;
			mb._started = true;
			Call(mb, "Start");
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToArray())
					if (!mb._destroyed) received |= Call(mb, name, value, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver on " + go.name + "!");
		}
		#endregion

		#region frame
		internal static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours.ToArray()) EnsureStarted(mb);
			Time._fixedAccumulator += Time.deltaTime;
			Time._inFixedUpdate = false;
			while (Time._fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
			{
				Time._fixedAccumulator -= Time.fixedDeltaTime;
				Time._inFixedUpdate = true;
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time._inFixedUpdate = false;
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			CallAll("LateUpdate");
			RunCoroutines(true);
			foreach (AsyncOperation op in Loads.ToArray())
			{
				// Unlike Unity, progress ignores real work and rises 0.25 per frame: 0.25, 0.5,
				// 0.75, then 1 on the fourth frame, and on the fifth the level loads and isDone
				// turns true, so a coroutine waiting on it resumes no sooner than the frame after.
				if (op.progress < 1f) { op.progress = Math.Min(1f, op.progress + 0.25f); continue; }
				Loads.Remove(op);
				LoadLevel(op.level);
				op.isDone = true;
			}
			if (PendingLevel != null) { string level = PendingLevel; PendingLevel = null; LoadLevel(level); }
			var due = _destroyQueue.Where(d => d.Value <= Time.time).ToArray();
			_destroyQueue.RemoveAll(d => d.Value <= Time.time);
			foreach (var d in due) DestroyNow(d.Key);
			Input.EndFrame();
		}

		static void RunInvokes()
		{
			foreach (Invocation i in Invokes.Where(x => x.time <= Time.time).OrderBy(x => x.time).ToArray())
			{
				if (!Invokes.Contains(i)) continue;
				if (i.repeat > 0f && !i.target._destroyed) i.time += i.repeat; else Invokes.Remove(i);
				if (!i.target._destroyed) Call(i.target, i.method);
			}
		}

		internal static void LoadLevel(string name)
		{
			foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g._dontDestroy).ToArray()) DestroyNow(go);
			Layout.LoadScene(name);
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			if (routine == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.waitingOn = null; co.waitFrame = -1; co.waitUntil = 0f; co.endOfFrame = false;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; break; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitFrame = Time.frameCount;
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine || y is AsyncOperation) co.waitingOn = y;
				return;
			}
			Coroutines.Remove(co);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (co.done || co.owner._destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; Coroutines.Remove(co); continue; }
				if (co.endOfFrame != endOfFrame) continue;
				if (!endOfFrame && (Time.frameCount <= co.waitFrame || Time.time < co.waitUntil)) continue;
				if (co.waitingOn is Coroutine other && !other.done) continue;
				if (co.waitingOn is AsyncOperation op && !op.isDone) continue;
				Step(co);
			}
		}
		#endregion

		#region destroy and instantiate
		internal static void Destroy(Object obj, float delay)
		{
			if (obj) _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Sleep(go);
				if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
				DestroyTree(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb._onEnableCalled) { mb._onEnableCalled = false; Call(mb, "OnDisable"); }
				c.gameObject._components.Remove(c);
				DestroyComponent(c);
			}
			else obj._destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
			foreach (Component c in go._components.ToArray()) DestroyComponent(c);
			Objects.Remove(go);
			go._destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb._awoken) Call(mb, "OnDestroy");
				Behaviours.Remove(mb);
				Invokes.RemoveAll(i => i.target == mb);
				foreach (Coroutine co in Coroutines) if (co.owner == mb) co.done = true;
			}
			c._destroyed = true;
		}

		internal static Object Instantiate(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) return original.Clone();
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			Loading++;
			GameObject copy = CopyTree(src, null, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			Loading--;
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			copy.transform.localRotation = src.transform.rotation;
			if (Loading == 0) Wake(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { layer = src.layer, tag = src.tag, _activeSelf = src._activeSelf };
			Transform t = go.transform, s = src.transform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			if (parent != null) { t._parent = parent; parent._children.Add(t); }
			map[src] = go; map[s] = t;
			foreach (Component c in src._components)
				if (!(c is Transform) && !c._destroyed) map[c] = AddComponent(go, c.GetType(), false);
			foreach (Transform child in s) CopyTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type type = src.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool stub = f.DeclaringType.Assembly == typeof(Engine).Assembly;
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (f.DeclaringType == typeof(MonoBehaviour)) continue;
					if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (TryCopy(f.GetValue(src), stub, map, out object value)) f.SetValue(dst, value);
				}
		}

		static bool TryCopy(object v, bool stub, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { TryCopy(a.GetValue(i), stub, map, out object e); copy.SetValue(e, i); }
				result = copy;
				return true;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) { TryCopy(item, stub, map, out object e); copy.Add(e); }
				result = copy;
				return true;
			}
			if (IsSerializableClass(type))
			{
				result = Activator.CreateInstance(type);
				CopyFields(v, result, map);
				return true;
			}
			return stub;
		}
		#endregion
	}
}
