// Stand-in for Unity's physics: rigidbodies falling under gravity, axis-aligned box colliders, contact messages and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		static int _nextId;
		internal readonly int _id = _nextId++;
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.GetComponent<Rigidbody>(); if (rb) return rb; } return null; }
		}
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return Physics.BoxBounds(transform, center, size); } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		internal Vector3 _force, _stepVelocity;
		internal bool _grounded;
		public Vector3 velocity { get; set; }
		/// <summary>
		/// Step never reads angularVelocity, angularDrag or the rotation constraints, so bodies
		/// here never turn, unlike Unity, which rotates them.
		/// </summary>
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force) _force += force;
			else if (mode == ForceMode.Acceleration) _force += force * mass;
			else velocity += mode == ForceMode.Impulse ? force / mass : force;
		}
		/// <summary>
		/// The position argument is ignored, so this acts just like AddForce and adds no torque; in
		/// Unity a force applied away from the centre of mass also spins the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction { get; set; }
		public float staticFriction { get; set; }
		public float bounciness { get; set; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct LayerMask
	{
		static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// Layer names the project uses get the next free user layer (8 and up) the first time they are named.
		public static int NameToLayer(string layerName)
		{
			// Unity returns -1 for a name with no layer defined; here such a name is added and
			// gets a layer, as long as fewer than 32 names exist.
			int i = _names.IndexOf(layerName);
			if (i < 0 && !string.IsNullOrEmpty(layerName) && _names.Count < 32) { _names.Add(layerName); i = _names.Count - 1; }
			return i;
		}
	}

	public class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		/// <summary>
		/// Step never reads this value, so changing it has no effect here, unlike Unity, whose
		/// solver uses it.
		/// </summary>
		public static int solverIterationCount { get; set; } = 6;
		static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();
		const float Skin = 1e-3f;

		internal static void Reset() { gravity = new Vector3(0f, -9.81f, 0f); _contacts.Clear(); }

		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			Bounds b = new Bounds();
			b.SetMinMax(min, max);
			return b;
		}

		static List<Collider> ActiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.Objects)
				if (go.activeInHierarchy) foreach (Component c in go._components) if (c is Collider col && !col._destroyed && col.enabled) list.Add(col);
			return list;
		}

		// How far two boxes overlap along an axis (negative: the gap between them).
		static float Overlap(Bounds a, Bounds b, int axis)
		{
			Vector3 d = a.center - b.center, e = a.extents + b.extents;
			return axis == 0 ? e.x - Math.Abs(d.x) : axis == 1 ? e.y - Math.Abs(d.y) : e.z - Math.Abs(d.z);
		}

		internal static void Step(float dt)
		{
			Collider[] cols = ActiveColliders().ToArray();
			int n = cols.Length;
			Rigidbody[] body = cols.Select(c => c.attachedRigidbody).ToArray();
			Bounds[] bounds = cols.Select(c => c.bounds).ToArray();
			foreach (Rigidbody rb in body.Where(r => !ReferenceEquals(r, null)).Distinct().ToArray())
			{
				rb._stepVelocity = rb.velocity;
				if (rb.isKinematic) continue;
				Vector3 v = rb.velocity + ((rb.useGravity ? gravity : Vector3.zero) + rb._force / rb.mass) * dt;
				rb._force = Vector3.zero;
				v *= Math.Max(0f, 1f - rb.drag * dt);
				float[] vel = { v.x, v.y, v.z };
				if (rb._grounded)
				{
					// Friction of what it rests on slows its sliding.
					PhysicMaterial m = rb.GetComponent<Collider>()?.material;
					float slow = (m != null ? m.dynamicFriction : 0.6f) * gravity.magnitude * dt;
					vel[0] = Math.Abs(vel[0]) <= slow ? 0f : vel[0] - Math.Sign(vel[0]) * slow;
					vel[2] = Math.Abs(vel[2]) <= slow ? 0f : vel[2] - Math.Sign(vel[2]) * slow;
				}
				rb._grounded = false;
				int[] own = Enumerable.Range(0, n).Where(i => ReferenceEquals(body[i], rb) && !cols[i].isTrigger).ToArray();
				for (int axis = 0; axis < 3; axis++)
				{
					if ((((int)rb.constraints) & (2 << axis)) != 0) vel[axis] = 0f;
					if (vel[axis] == 0f) continue;
					Vector3 delta = new Vector3(axis == 0 ? vel[0] * dt : 0f, axis == 1 ? vel[1] * dt : 0f, axis == 2 ? vel[2] * dt : 0f);
					rb.transform.position += delta;
					float push = 0f;
					foreach (int i in own)
					{
						bounds[i] = cols[i].bounds;
						for (int j = 0; j < n; j++)
						{
							if (ReferenceEquals(body[j], rb) || cols[j].isTrigger) continue;
							Bounds a = bounds[i], b = bounds[j];
							// Every test works on the world axis-aligned boxes from bounds, so a
							// rotated box collides as its enclosing box, unlike Unity, which uses
							// the collider's real oriented shape.
							if (Overlap(a, b, 0) <= Skin || Overlap(a, b, 1) <= Skin || Overlap(a, b, 2) <= Skin) continue;
							push = Math.Max(push, Overlap(a, b, axis));
						}
					}
					if (push > 0f)
					{
						float back = Math.Min(push, Math.Abs(vel[axis] * dt)) * Math.Sign(vel[axis]);
						rb.transform.position -= new Vector3(axis == 0 ? back : 0f, axis == 1 ? back : 0f, axis == 2 ? back : 0f);
						foreach (int i in own) bounds[i] = cols[i].bounds;
						rb._grounded |= axis == 1 && vel[1] < 0f;
						// The body simply stops along the blocked axis: the material's bounciness
						// is never read, so nothing bounces, unlike Unity.
						vel[axis] = 0f;
					}
				}
				rb.velocity = new Vector3(vel[0], vel[1], vel[2]);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Rigidbody ra = body[i], rb = body[j];
					if (ReferenceEquals(ra, rb)) continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					if (trigger ? ra == null && rb == null : (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (Overlap(bounds[i], bounds[j], 0) < -Skin || Overlap(bounds[i], bounds[j], 1) < -Skin || Overlap(bounds[i], bounds[j], 2) < -Skin) continue;
					now.Add(cols[i]._id < cols[j]._id ? (cols[i], cols[j]) : (cols[j], cols[i]));
				}
			foreach (var pair in now) if (!_contacts.Contains(pair)) Contact(pair.Item1, pair.Item2, "Enter");
			foreach (var pair in _contacts) if (!now.Contains(pair) && pair.Item1 && pair.Item2) Contact(pair.Item1, pair.Item2, "Exit");
			_contacts = now;
		}

		static void Contact(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			Send(a, b, trigger, phase);
			Send(b, a, trigger, phase);
		}

		static void Send(Collider self, Collider other, bool trigger, string phase)
		{
			object arg = other;
			if (!trigger)
			{
				Rigidbody r1 = self.attachedRigidbody, r2 = other.attachedRigidbody;
				arg = new Collision { collider = other, relativeVelocity = (r2 ? r2._stepVelocity : Vector3.zero) - (r1 ? r1._stepVelocity : Vector3.zero) };
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			float best = distance;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int hitAxis = -1;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) tmin = float.PositiveInfinity; continue; }
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); hitAxis = i; }
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				if (hitAxis < 0 || tmin < 0f || tmin > tmax || tmin > best) continue;
				best = tmin;
				float[] n = new float[3];
				n[hitAxis] = -Math.Sign(d[hitAxis]);
				hitInfo = new RaycastHit { collider = c, point = origin + direction * tmin, normal = new Vector3(n[0], n[1], n[2]), distance = tmin };
			}
			return hitInfo.collider != null;
		}
	}
}
