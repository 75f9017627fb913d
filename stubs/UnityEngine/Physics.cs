// Stand-in for the Unity engine (UnityEngine): 2D colliders, rigidbodies, raycasts and layers. Shapes are
// boxes and circles; rigidbodies move by velocity, gravity and drag, with no contact response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody2D r = t.gameObject.GetComponent<Rigidbody2D>(); if (r != null) return r; }
				return null;
			}
		}
		internal Vector2 Center { get { return transform.TransformPoint(offset); } }
		/// <summary>World bounds: xMin, yMin, xMax, yMax.</summary>
		internal virtual float[] Box { get { Vector2 c = Center; return new[] { c.x, c.y, c.x, c.y }; } }
		internal virtual float Radius { get { return -1f; } }
		internal bool Overlaps(Collider2D o)
		{
			if (Radius >= 0f && o.Radius >= 0f) return Vector2.Distance(Center, o.Center) <= Radius + o.Radius;
			if (Radius >= 0f) return o.Distance(Center) <= Radius;
			if (o.Radius >= 0f) return Distance(o.Center) <= o.Radius;
			float[] a = Box, b = o.Box;
			return a[0] <= b[2] && b[0] <= a[2] && a[1] <= b[3] && b[1] <= a[3];
		}
		/// <summary>Distance from a point to the shape (0 inside).</summary>
		internal float Distance(Vector2 p)
		{
			if (Radius >= 0f) return Math.Max(0f, Vector2.Distance(p, Center) - Radius);
			float[] a = Box;
			float dx = Math.Max(Math.Max(a[0] - p.x, 0f), p.x - a[2]), dy = Math.Max(Math.Max(a[1] - p.y, 0f), p.y - a[3]);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
		/// <summary>Distance along a ray to the shape, or -1.</summary>
		internal float RayHit(Vector2 o, Vector2 d, float max)
		{
			if (Distance(o) <= 0f) return 0f;
			if (Radius >= 0f)
			{
				Vector2 m = o - Center;
				float b = Vector2.Dot(m, d), c = Vector2.Dot(m, m) - Radius * Radius, disc = b * b - c;
				if (disc < 0f) return -1f;
				float t = -b - (float)Math.Sqrt(disc);
				return t >= 0f && t <= max ? t : -1f;
			}
			float[] a = Box;
			float tmin = 0f, tmax = max;
			for (int k = 0; k < 2; k++)
			{
				float oo = k == 0 ? o.x : o.y, dd = k == 0 ? d.x : d.y, lo = a[k], hi = a[k + 2];
				if (Math.Abs(dd) < 1e-6f) { if (oo < lo || oo > hi) return -1f; continue; }
				float t1 = (lo - oo) / dd, t2 = (hi - oo) / dd;
				tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return -1f;
			}
			return tmin;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override float[] Box
		{
			get
			{
				float[] r = { float.MaxValue, float.MaxValue, float.MinValue, float.MinValue };
				for (int i = 0; i < 4; i++)
				{
					Vector3 p = transform.TransformPoint(new Vector3(offset.x + (i % 2 == 0 ? -1 : 1) * size.x / 2f, offset.y + (i < 2 ? -1 : 1) * size.y / 2f, 0f));
					r[0] = Math.Min(r[0], p.x); r[1] = Math.Min(r[1], p.y); r[2] = Math.Max(r[2], p.x); r[3] = Math.Max(r[3], p.y);
				}
				return r;
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public float drag;
		public bool isKinematic;
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
		{
			// The position argument is ignored, so a force never makes the body spin, while Unity
			// also applies the torque about the centre of mass; Force mode scales by the frame's
			// time, here Engine.FrameTime.
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Engine.FrameTime);
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
		internal Collision2D(Collider2D other, Vector2 point) { collider = other; contacts = new[] { new ContactPoint2D { point = point } }; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public static class Physics2D
	{
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects)
			{
				Rigidbody2D r = go.GetComponent<Rigidbody2D>();
				if (r == null || r.isKinematic || !go.activeInHierarchy) continue;
				r.velocity += new Vector2(0f, -9.81f) * r.gravityScale * dt;
				r.velocity *= 1f / (1f + r.drag * dt);
				go.transform.position = go.transform.position + (Vector3)(r.velocity * dt);
			}
		}
		static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			return Engine.SceneObjects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);
		}
		static RaycastHit2D[] Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				float t = c.Distance(origin) <= radius ? 0f : d == Vector2.zero ? -1f : c.RayHit(origin, d, distance);
				if (t >= 0f) hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + d * t });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		/// <summary>A zero direction tests the colliders at the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, 0f, direction, distance, layerMask).FirstOrDefault();
		}
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, radius, direction, distance, layerMask);
		}
	}

	public static class LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Branche", "Player", "Color", "Clicable", "Shield", "Ballon", "Insecte" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}
}
