// Stand-in for Unity's UnityEngine (Unity 4 API): a plain physics of axis-aligned boxes, rotation ignored.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial
	{
		public float dynamicFriction = 0.6f, staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		internal bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 abs = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
				// An axis-aligned box from lossy scale and position only; the transform's rotation
				// never enters, unlike Unity, whose bounds enclose the rotated collider.
				return new Bounds(transform.position + Vector3.Scale(LocalCenter, scale), Vector3.Scale(LocalSize, abs));
			}
		}

		internal bool Live { get { return isEnabled && !destroyed && owner.InScene && owner.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public PhysicMaterial material = new PhysicMaterial();

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
		internal override void AfterClone() { material = new PhysicMaterial { dynamicFriction = material.dynamicFriction, staticFriction = material.staticFriction }; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// The sphere is handled as a cube whose side is the diameter, unlike Unity's true sphere.
		/// </summary>
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float drag;
		public bool isKinematic;

		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// Velocity changes by force times deltaTime with mass taken as 1; the position is ignored,
		/// so no torque arises, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			Vector3 move = direction.normalized * distance;
			foreach (Collider mine in Physics.CollidersOf(this))
			{
				Bounds moved = mine.bounds;
				moved.center += move;
				foreach (Collider other in Physics.AllColliders())
				{
					if (other.isTrigger || other.attachedRigidbody == this || Physics.Ignored(mine, other)) continue;
					if (!Physics.Overlap(moved, other.bounds, -0.001f) || Physics.Overlap(mine.bounds, other.bounds, -0.001f)) continue;
					float d = Vector3.Distance(mine.bounds.center, other.bounds.center);
					if (!found || d < hitInfo.distance)
					{
						// The face entered: the ray of the box's centre into the other box grown by this box's size.
						Vector3 normal;
						Physics.Enter(new Bounds(other.bounds.center, other.bounds.size + mine.bounds.size), mine.bounds.center, direction.normalized, out normal);
						found = true;
						// distance is between the two boxes' centres and point is the other box's
						// centre, unlike Unity, which gives the distance moved before contact and
						// the contact point.
						hitInfo = new RaycastHit { collider = other, distance = d, point = other.bounds.center, normal = normal };
					}
				}
			}
			return found;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public float distance { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Physics_Stop" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
			else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
		}

		internal static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)); }

		internal static List<Collider> AllColliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.scene)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider col && col.Live) all.Add(col);
			}
			return all;
		}

		internal static List<Collider> CollidersOf(Rigidbody body)
		{
			List<Collider> mine = new List<Collider>();
			foreach (Collider c in AllColliders())
				if (!c.isTrigger && c.attachedRigidbody == body) mine.Add(c);
			return mine;
		}

		internal static bool Overlap(Bounds a, Bounds b, float slack)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x + slack && bmin.x < amax.x + slack
				&& amin.y < bmax.y + slack && bmin.y < amax.y + slack
				&& amin.z < bmax.z + slack && bmin.z < amax.z + slack;
		}

		static bool Inside(Bounds b, Vector3 p)
		{
			Vector3 min = b.min, max = b.max;
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		// Distance along the ray at which it enters the box, or -1; normal, the outward normal of the face it enters by.
		internal static float Enter(Bounds b, Vector3 origin, Vector3 dir, out Vector3 normal)
		{
			float tmin = 0f, tmax = float.MaxValue;
			int axis = 0;
			normal = Vector3.zero;
			Vector3 min = b.min, max = b.max;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1f;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1f;
			}
			float[] n = new float[3];
			n[axis] = d[axis] > 0f ? -1f : 1f;
			normal = new Vector3(n[0], n[1], n[2]);
			return tmin;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in AllColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (Inside(b, origin)) continue;
				Vector3 normal;
				float t = Enter(b, origin, dir, out normal);
				if (t < 0f || t > distance) continue;
				if (!found || t < hitInfo.distance)
				{
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = normal };
				}
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			return Raycast(origin, direction, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.MaxValue, DefaultRaycastLayers);
		}

		// The frame's step: bodies move, are pushed out of static colliders, then contacts are reported.
		internal static void Step(float dt)
		{
			List<Collider> all = AllColliders();
			foreach (Collider c in all)
			{
				Rigidbody body = c.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic || c.isTrigger || body.destroyed) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				if (body.drag > 0f) body.velocity *= Math.Max(0f, 1f - body.drag * dt);
				body.transform.position += body.velocity * dt;
				foreach (Collider other in all)
				{
					// Bodies are pushed out only of colliders with no rigidbody, so two bodies
					// pass through each other here, unlike Unity.
					if (other == c || other.isTrigger || other.attachedRigidbody != null || Ignored(c, other)) continue;
					Bounds a = c.bounds, b = other.bounds;
					if (!Overlap(a, b, 0f)) continue;
					float pushX = a.center.x < b.center.x ? b.min.x - a.max.x : b.max.x - a.min.x;
					float pushY = a.center.y < b.center.y ? b.min.y - a.max.y : b.max.y - a.min.y;
					// Overlap is resolved only along x or y, whichever push is shorter; z is never
					// corrected, unlike Unity.
					if (Math.Abs(pushX) < Math.Abs(pushY))
					{
						body.transform.position += new Vector3(pushX, 0f, 0f);
						if (body.velocity.x * pushX < 0f) body.velocity = new Vector3(0f, body.velocity.y, body.velocity.z);
					}
					else
					{
						body.transform.position += new Vector3(0f, pushY, 0f);
						if (body.velocity.y * pushY < 0f) body.velocity = new Vector3(body.velocity.x, 0f, body.velocity.z);
						// Sliding on it: friction, the two materials' dynamic friction averaged.
						float slow = (Friction(c) + Friction(other)) / 2f * gravity.magnitude * dt;
						body.velocity = new Vector3(Math.Abs(body.velocity.x) <= slow ? 0f : body.velocity.x - Math.Sign(body.velocity.x) * slow, body.velocity.y, body.velocity.z);
					}
				}
			}
			Contacts(AllColliders());
		}

		static float Friction(Collider c) { return c is BoxCollider box ? box.material.dynamicFriction : 0.6f; }

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static void Contacts(List<Collider> all)
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || Ignored(a, b)) continue;
					if (Overlap(a.bounds, b.bounds, 0.01f)) now.Add((a, b));
				}
			foreach (var pair in now)
				if (!touching.Contains(pair)) Report(pair, "Enter");
				else if (pair.Item1.isTrigger || pair.Item2.isTrigger) Report(pair, "Stay");
			foreach (var pair in touching)
				if (!now.Contains(pair)) Report(pair, "Exit");
			touching = now;
		}

		static void Report((Collider, Collider) pair, string phase)
		{
			Collider a = pair.Item1, b = pair.Item2;
			if (a.destroyed || b.destroyed) return;
			if (a.isTrigger || b.isTrigger)
			{
				if (phase == "Exit" && (!a.Live || !b.Live)) return;
				Engine.Send(a.gameObject, "OnTrigger" + phase, b, true);
				Engine.Send(b.gameObject, "OnTrigger" + phase, a, true);
				return;
			}
			// OnCollisionStay is never sent, unlike Unity, which sends it every physics step while
			// bodies touch.
			if (phase == "Stay") return;
			Vector3 point = (a.bounds.center + b.bounds.center) * 0.5f;
			ContactPoint[] contacts = { new ContactPoint { point = point } };
			Engine.Send(a.gameObject, "OnCollision" + phase, new Collision { gameObject = b.gameObject, contacts = contacts }, true);
			Engine.Send(b.gameObject, "OnCollision" + phase, new Collision { gameObject = a.gameObject, contacts = contacts }, true);
		}
	}
}
