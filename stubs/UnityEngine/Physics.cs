// Stand-in for Unity's physics: Rigidbody, Rigidbody2D, RigidbodyConstraints, Collider and its kinds, Collision,
// RaycastHit and Physics. No solver: bodies move by their velocity, colliders are axis-aligned boxes around their
// shape, raycasts test those boxes, and trigger/collision messages fire when boxes start, keep and stop overlapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Rigidbody() { }

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		// A continuous force, as applied over one physics step.
		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * (Time.fixedDeltaTime / Math.Max(mass, 1e-6f));
		}

		// A torque in the body's own axes, as applied over one physics step.
		public void AddRelativeTorque(Vector3 torque)
		{
			angularVelocity = angularVelocity + (transform.rotation * torque) * (Time.fixedDeltaTime / Math.Max(mass, 1e-6f));
		}

		internal void Step(float dt)
		{
			if (isKinematic) return;
			int c = (int)constraints;
			Vector3 v = velocity;
			if (useGravity) v = v + Physics.Gravity * dt;
			v = v * Math.Max(0f, 1f - drag * dt);
			if ((c & 2) != 0) v.x = 0f;
			if ((c & 4) != 0) v.y = 0f;
			if ((c & 8) != 0) v.z = 0f;
			velocity = v;
			if (v != Vector3.zero) transform.position = transform.position + v * dt;

			Vector3 w = angularVelocity * Math.Max(0f, 1f - angularDrag * dt);
			if ((c & 16) != 0) w.x = 0f;
			if ((c & 32) != 0) w.y = 0f;
			if ((c & 64) != 0) w.z = 0f;
			angularVelocity = w;
			if (w != Vector3.zero) transform.rotation = Quaternion.Euler(w * (dt * 180f / (float)Math.PI)) * transform.rotation;
		}
	}

	// Moves by its velocity; no 2D gravity or contacts.
	public class Rigidbody2D : Component
	{
		public Rigidbody2D() { }

		public Vector2 velocity { get; set; }

		internal void Step(float dt)
		{
			if (velocity != Vector2.zero) transform.position = transform.position + (Vector3)(velocity * dt);
		}
	}

	public class Collider : Component
	{
		public Collider() { }

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// The shape's box in the object's own space.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
		}

		// World axis-aligned box around the shape: its local box's corners through the transform.
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c, s;
			LocalBox(out c, out s);
			Vector3 h = s * 0.5f;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			Transform t = transform;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(new Vector3(
					c.x + ((i & 1) != 0 ? h.x : -h.x),
					c.y + ((i & 2) != 0 ? h.y : -h.y),
					c.z + ((i & 4) != 0 ? h.z : -h.z)));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}

		// Enabled, alive and on an active object.
		internal bool IsLive
		{
			get { return this != null && enabled && gameObject != null && gameObject.activeInHierarchy; }
		}
	}

	public class BoxCollider : Collider
	{
		public BoxCollider() { }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class SphereCollider : Collider
	{
		public SphereCollider() { }

		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (2f * radius); }
	}

	public class CapsuleCollider : Collider
	{
		public CapsuleCollider() { }

		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		// 0 = X, 1 = Y, 2 = Z: the axis the capsule runs along.
		public int direction { get; set; } = 1;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			float d = 2f * radius;
			float l = Math.Max(height, d);
			s = new Vector3(direction == 0 ? l : d, direction == 1 ? l : d, direction == 2 ? l : d);
		}
	}

	public class MeshCollider : Collider
	{
		bool lookedUp;

		public MeshCollider() { }

		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }

		// The mesh's vertex box; without a mesh (and none on a MeshFilter) a unit cube.
		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			if (sharedMesh == null && !lookedUp)
			{
				// Like Unity, a new mesh collider takes the object's mesh.
				lookedUp = true;
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf != null) sharedMesh = mf.sharedMesh;
			}
			Vector3[] v = sharedMesh != null ? sharedMesh.vertices : null;
			if (v == null || v.Length == 0) { c = Vector3.zero; s = Vector3.one; return; }
			Vector3 min = v[0], max = v[0];
			foreach (Vector3 p in v)
			{
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			c = (min + max) * 0.5f;
			s = max - min;
		}
	}

	// What a collider's object is told about the other collider in OnCollisionEnter/Stay/Exit.
	public class Collision
	{
		readonly Collider other;

		internal Collision(Collider other) { this.other = other; }

		public Rigidbody rigidbody { get { return other.attachedRigidbody; } }
		// The other's rigidbody object if it has one, else the other collider's object (as in Unity).
		public GameObject gameObject
		{
			get { Rigidbody rb = rigidbody; return rb != null ? rb.gameObject : other.gameObject; }
		}
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider collider { get { return hitCollider; } }
		public Rigidbody rigidbody { get { return hitCollider != null ? hitCollider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		// Every layer but Ignore Raycast (2).
		const int DefaultRaycastLayers = ~(1 << 2);

		internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

		class Pair
		{
			public Collider a, b;
			public bool trigger;
		}

		static Dictionary<(int, int), Pair> pairs = new Dictionary<(int, int), Pair>();

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask);
		}

		// Nearest collider box (a box collider's own turned box) the ray enters within maxDistance (a ray starting inside a box does not hit it);
		// triggers are hit, as with Unity's default settings.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 o = ray.origin;
			Vector3 d = ray.direction;
			if (d == Vector3.zero) return false;
			d = d.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				if (!col.IsLive || ((1 << col.gameObject.layer) & layerMask) == 0) continue;
				Vector3 min, max, so = o, sd = d;
				BoxCollider box = col as BoxCollider;
				if (box != null)
				{
					// A box collider is the turned box it is: the test runs in its own space (same distances).
					so = col.transform.InverseTransformPoint(o);
					sd = col.transform.InverseTransformPoint(o + d) - so;
					min = box.center - box.size * 0.5f;
					max = box.center + box.size * 0.5f;
				}
				else
					col.WorldBox(out min, out max);
				float t;
				int axis;
				if (!Slab(so, sd, min, max, out t, out axis) || t > best) continue;
				if (found && t == best) continue;
				best = t;
				found = true;
				Vector3 n = Vector3.zero;
				n[axis] = sd[axis] > 0f ? -1f : 1f;
				if (box != null) n = col.transform.TransformDirection(n).normalized;
				hitInfo = new RaycastHit { hitCollider = col, point = o + d * t, normal = n };
			}
			return found;
		}

		// Ray/box slab test: the entry distance and the axis of the face entered.
		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out int axis)
		{
			tEnter = float.NegativeInfinity;
			axis = 0;
			float tExit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = o[i], di = d[i], lo = min[i], hi = max[i];
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tEnter) { tEnter = t1; axis = i; }
				if (t2 < tExit) tExit = t2;
				if (tEnter > tExit) return false;
			}
			return tEnter >= 0f;
		}

		// Called by the player loop once a frame after FixedUpdate: moves bodies, then sends contact messages.
		internal static void InternalStep()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(dt);
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(dt);

			List<Collider> cols = new List<Collider>();
			List<Vector3> mins = new List<Vector3>(), maxs = new List<Vector3>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				if (!col.IsLive) continue;
				Vector3 min, max;
				col.WorldBox(out min, out max);
				cols.Add(col);
				mins.Add(min);
				maxs.Add(max);
				bodies.Add(col.attachedRigidbody);
			}

			// Find this step's overlapping pairs; at least one side needs a rigidbody, and a body doesn't touch itself.
			Dictionary<(int, int), Pair> now = new Dictionary<(int, int), Pair>();
			List<(Pair, string)> events = new List<(Pair, string)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null) continue;
					if (ra != null && (object)ra == (object)rb) continue;
					if ((object)cols[i].gameObject == (object)cols[j].gameObject) continue;
					Vector3 a0 = mins[i], a1 = maxs[i], b0 = mins[j], b1 = maxs[j];
					if (a0.x > b1.x || b0.x > a1.x || a0.y > b1.y || b0.y > a1.y || a0.z > b1.z || b0.z > a1.z) continue;
					int ia = cols[i].GetInstanceID(), ib = cols[j].GetInstanceID();
					var key = ia < ib ? (ia, ib) : (ib, ia);
					Pair p;
					if (pairs.TryGetValue(key, out p))
					{
						pairs.Remove(key);
						events.Add((p, "Stay"));
					}
					else
					{
						p = new Pair { a = cols[i], b = cols[j], trigger = cols[i].isTrigger || cols[j].isTrigger };
						events.Add((p, "Enter"));
					}
					now[key] = p;
				}
			}
			// Pairs left over stopped touching, or one side was disabled, deactivated or destroyed.
			foreach (Pair p in pairs.Values) events.Add((p, "Exit"));
			pairs = now;

			foreach (var e in events)
			{
				Send(e.Item1.a, e.Item1.b, e.Item1.trigger, e.Item2);
				Send(e.Item1.b, e.Item1.a, e.Item1.trigger, e.Item2);
			}
		}

		// Tells self's object (and its rigidbody's object, if another) about the other collider.
		static void Send(Collider self, Collider other, bool trigger, string phase)
		{
			if (self == null) return;
			GameObject go = self.gameObject;
			object arg = trigger ? (object)other : new Collision(other);
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			if (go != null) go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && (object)rb.gameObject != (object)go && rb.gameObject != null)
				rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Called by EngineHost.Reset: forget contacts.
		internal static void ResetState()
		{
			pairs.Clear();
		}
	}
}
