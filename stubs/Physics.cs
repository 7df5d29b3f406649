// Stand-in for the Unity engine's physics (UnityEngine): box colliders along the world axes, raycasts,
// rigidbodies moved by their forces after FixedUpdate (mass, 1 by default; drag; no gravity), trigger and collision events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		/// <summary>
		/// Only BoxCollider gives bounds, so raycasts and contacts here skip every other collider
		/// type, unlike Unity.
		/// </summary>
		internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; }
				return null;
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);
		/// <summary>
		/// The box stays on the world axes, scaled but never rotated, while Unity's box collider
		/// turns with its transform.
		/// </summary>
		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, s);
			Vector3 e = Vector3.Scale(size, s) / 2;
			e = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
			min = c - e; max = c + e;
			return true;
		}
	}

	public sealed class Rigidbody : Component
	{
		internal Vector3 force;
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public float mass { get; set; } = 1f;
		public bool freezeRotation { get; set; }
		public void AddForce(Vector3 force) { this.force += force; }
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 normal) { this.normal = normal; }
		public Vector3 normal { get; }
	}

	public class Collision
	{
		public Collision(Vector3 normal) { contacts = new[] { new ContactPoint(normal) }; }
		public ContactPoint[] contacts { get; }
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}

	public sealed class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go) foreach (Component c in go.components) if (c is Collider && c) list.Add((Collider)c);
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				if (!c.Bounds(out min, out max)) continue;
				float tin = 0, tout = float.PositiveInfinity;
				bool inside = true, miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = Get(origin, axis), v = Get(d, axis), lo = Get(min, axis), hi = Get(max, axis);
					if (o < lo || o > hi) inside = false;
					if (Math.Abs(v) < 1e-9f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					tin = Math.Max(tin, t1); tout = Math.Min(tout, t2);
					if (tin > tout) miss = true;
				}
				if (miss || inside || tin > best) continue;
				best = tin; found = true;
				hitInfo.collider = c; hitInfo.distance = tin; hitInfo.point = origin + d * tin;
			}
			return found;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody r = go ? go.GetComponent<Rigidbody>() : null;
				if (!r) continue;
				// Bodies move only by their own velocity. Overlapping colliders are never pushed
				// apart here, whereas Unity resolves the contact.
				r.velocity = (r.velocity + r.force / r.mass * dt) * Math.Max(0f, 1f - r.drag * dt);
				r.force = Vector3.zero;
				r.transform.position += r.velocity * dt;
			}
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((!ra && !rb) || ra == rb) continue;
					Vector3 amin, amax, bmin, bmax;
					if (!a.Bounds(out amin, out amax) || !b.Bounds(out bmin, out bmax)) continue;
					float least = float.PositiveInfinity; int axis = -1;
					for (int k = 0; k < 3; k++)
					{
						float overlap = Math.Min(Get(amax, k), Get(bmax, k)) - Math.Max(Get(amin, k), Get(bmin, k));
						if (overlap < 0) { axis = -1; break; } // touching is contact: a body resting on the ground
						if (overlap < least) { least = overlap; axis = k; }
					}
					if (axis < 0) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					bool entered = !touching.Contains((a, b));
					// Triggers get only OnTriggerEnter here, while Unity also sends OnTriggerStay
					// and OnTriggerExit.
					if (trigger && !entered) continue;
					Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
					if (Get(amin + amax, axis) < Get(bmin + bmax, axis)) n = -n;
					string message = trigger ? "OnTriggerEnter" : entered ? "OnCollisionEnter" : "OnCollisionStay";
					Send(a, b, message, n);
					Send(b, a, message, -n);
				}
			foreach ((Collider, Collider) pair in touching)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2 && !pair.Item1.isTrigger && !pair.Item2.isTrigger)
				{
					Send(pair.Item1, pair.Item2, "OnCollisionExit", Vector3.up);
					Send(pair.Item2, pair.Item1, "OnCollisionExit", Vector3.up);
				}
			touching = now;
		}

		static void Send(Collider receiver, Collider other, string message, Vector3 normal)
		{
			if (!receiver || !other) return;
			object arg = message == "OnTriggerEnter" ? (object)other : new Collision(normal);
			foreach (Component c in receiver.gameObject.components.ToArray())
				if (c is MonoBehaviour && c && ((Behaviour)c).enabled) Engine.Call(c, message, arg);
		}
	}
}
