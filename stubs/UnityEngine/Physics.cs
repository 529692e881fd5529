// Stand-in for the engine's (Unity's) physics: a plain box physics, not an engine. Colliders are
// axis-aligned boxes; rigidbodies fall, slide out of solid boxes and slow by friction on what they rest
// on, and trigger and collision enter, stay and exit messages go out when boxes start, keep and stop
// touching.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		/// <summary>
		/// staticFriction is never read in this stub; only dynamicFriction slows a body resting on
		/// a box.
		/// </summary>
		public float dynamicFriction = 0.6f, staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();

		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }
		public Bounds bounds
		{
			get
			{
				Bounds b = LocalBox();
				Vector3 scale = transform.lossyScale;
				// The box ignores rotation and is built from lossy scale alone, whereas the
				// engine's bounds enclose the rotated shape.
				return new Bounds(transform.position + Vector3.Scale(scale, b.center), Vector3.Abs(Vector3.Scale(scale, b.size)));
			}
		}
		public Rigidbody attachedRigidbody
		{
			get
			{
				for(var t = transform; t != null; t = t.parent)
					if(t.gameObject.GetComponent<Rigidbody>() is Rigidbody r) return r;
				return null;
			}
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.InScene && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * radius * 2); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float drag;

		/// <summary>
		/// Mass plays no part, and velocity changes at once by this frame's deltaTime, where the
		/// engine applies the force, scaled by mass, at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// The position is ignored here: no turning force is added, unlike the engine.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

		// Moves this body's box along direction and reports the first box it would touch.
		public bool SweepTest(Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			var own = GetComponent<Collider>();
			if(own == null) return false;
			Bounds b = own.bounds;
			float best = float.MaxValue;
			foreach(var c in Physics.Colliders())
			{
				if(c.gameObject == gameObject || Physics.Ignored(c, own)) continue;
				Bounds o = c.bounds;
				var grown = new Bounds(o.center, o.size + b.size - Vector3.one * 0.002f);
				if(Physics.RayBox(b.center, direction.normalized, grown, out float t, out Vector3 n) && t <= maxDistance && t < best)
				{
					best = t;
					hit = new RaycastHit { collider = c, distance = t, normal = n, point = b.center + direction.normalized * t };
				}
			}
			return hit.collider != null;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Physics_Stop" };
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if(ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		internal static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)); }

		internal static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach(var go in Engine.SceneObjects())
				if(go.activeInHierarchy)
					foreach(var c in go.components) if(c is Collider col && col.enabled) list.Add(col);
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.MaxValue, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(origin, direction, out _, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers); }
		// A ray that starts inside a box does not hit that box.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			float best = float.MaxValue;
			foreach(var c in Colliders())
			{
				if(((1 << c.gameObject.layer) & layerMask) == 0) continue;
				// Hits count up to 0.01 beyond maxDistance, which the engine does not allow.
				if(RayBox(origin, direction, c.bounds, out float t, out Vector3 n) && t > 0 && t <= maxDistance + 0.01f && t < best)
				{
					best = t;
					hit = new RaycastHit { collider = c, distance = t, normal = n, point = origin + direction * t };
				}
			}
			return hit.collider != null;
		}

		internal static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
		{
			float tmin = float.MinValue, tmax = float.MaxValue;
			normal = Vector3.zero;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
			for(int i = 0; i < 3; i++)
			{
				if(Math.Abs(ds[i]) < 1e-8)
				{
					if(os[i] < mins[i] || os[i] > maxs[i]) { t = 0; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				if(t1 > t2) { var s = t1; t1 = t2; t2 = s; }
				if(t1 > tmin)
				{
					tmin = t1;
					normal = Vector3.zero;
					if(i == 0) normal.x = -Math.Sign(ds[i]); else if(i == 1) normal.y = -Math.Sign(ds[i]); else normal.z = -Math.Sign(ds[i]);
				}
				tmax = Math.Min(tmax, t2);
			}
			t = tmin;
			return tmin <= tmax && tmin >= 0;
		}

		static bool Overlap(Bounds a, Bounds b, float margin)
		{
			return Math.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x + margin
				&& Math.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y + margin
				&& Math.Abs(a.center.z - b.center.z) < a.extents.z + b.extents.z + margin;
		}

		// One physics step: moves the bodies, pushes them out of solid boxes and sends the messages.
		internal static void Step(float dt)
		{
			var colliders = Colliders();
			var moved = new HashSet<Rigidbody>();
			foreach(var c in colliders)
			{
				var body = c.GetComponent<Rigidbody>();
				if(body == null || body.isKinematic) continue;
				if(moved.Add(body))
				{
					if(body.useGravity) body.velocity += gravity * dt;
					body.velocity *= Math.Max(0, 1 - body.drag * dt);
					body.transform.position += body.velocity * dt;
				}
				if(c.isTrigger) continue;
				foreach(var other in colliders)
				{
					if(other.isTrigger || other.gameObject == c.gameObject || Ignored(c, other) || other.attachedRigidbody == body) continue;
					Bounds a = c.bounds, b = other.bounds;
					if(!Overlap(a, b, 0)) continue;
					float px = a.extents.x + b.extents.x - Math.Abs(a.center.x - b.center.x);
					float py = a.extents.y + b.extents.y - Math.Abs(a.center.y - b.center.y);
					Vector3 v = body.velocity;
					// Boxes are pushed apart along x or y only, never along z.
					if(px < py)
					{
						float s = a.center.x < b.center.x ? -1 : 1;
						body.transform.position += new Vector3(s * px, 0, 0);
						if(v.x * s < 0) v.x = 0;
					}
					else
					{
						float s = a.center.y < b.center.y ? -1 : 1;
						body.transform.position += new Vector3(0, s * py, 0);
						if(v.y * s < 0) v.y = 0;
						// Resting on a box, the body slides to a stop: the two materials' dynamic
						// friction, averaged as the engine combines them, slows it along x.
						if(s > 0)
						{
							float slow = (c.material.dynamicFriction + other.material.dynamicFriction) / 2 * -gravity.y * dt;
							v.x = Math.Abs(v.x) <= slow ? 0 : v.x - Math.Sign(v.x) * slow;
						}
					}
					body.velocity = v;
				}
			}

			var now = new HashSet<(Collider, Collider)>();
			colliders = Colliders();
			foreach(var a in colliders)
			{
				var ra = a.attachedRigidbody;
				if(ra == null) continue;
				foreach(var b in colliders)
				{
					var rb = b.attachedRigidbody;
					if(a == b || ra == rb || Ignored(a, b)) continue;
					if(rb != null && now.Contains((b, a))) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if(!trigger && ra.isKinematic && (rb == null || rb.isKinematic)) continue;
					if(Overlap(a.bounds, b.bounds, trigger ? 0 : 0.01f)) now.Add((a, b));
				}
			}
			foreach(var pair in now)
			{
				if(!pair.Item1.Live || !pair.Item2.Live) continue;
				bool enter = !touching.Contains(pair);
				// Solid pairs send only OnCollisionEnter; unlike the engine, no OnCollisionStay is
				// sent on the later steps while they keep touching.
				if(pair.Item1.isTrigger || pair.Item2.isTrigger)
				{
					Contact(pair.Item1, pair.Item2, enter ? "OnTriggerEnter" : "OnTriggerStay", false);
				}
				else if(enter) Contact(pair.Item1, pair.Item2, "OnCollisionEnter", true);
			}
			// Exits only between boxes that still exist and are on: a destroyed or hidden one sends none.
			foreach(var pair in touching)
			{
				if(now.Contains(pair) || !pair.Item1.Live || !pair.Item2.Live) continue;
				Contact(pair.Item1, pair.Item2, pair.Item1.isTrigger || pair.Item2.isTrigger ? "OnTriggerExit" : "OnCollisionExit", !(pair.Item1.isTrigger || pair.Item2.isTrigger));
			}
			touching = now;
		}

		static void Contact(Collider a, Collider b, string message, bool collision)
		{
			Vector3 point = (a.bounds.center + b.bounds.center) / 2;
			Engine.Send(a.gameObject, message, collision ? new Collision { collider = b, contacts = new[] { new ContactPoint { point = point } } } : (object)b, true);
			if(!a.Live || !b.Live) return;
			Engine.Send(b.gameObject, message, collision ? new Collision { collider = a, contacts = new[] { new ContactPoint { point = point } } } : (object)a, true);
		}
	}
}
