// Stand-in for the Unity engine's 2D physics: box triggers, raycasts, layers and a rigidbody that
// only keeps a velocity (nothing moves it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal virtual Vector2 Size { get { return Vector2.zero; } }

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		internal bool Contains(Vector2 p)
		{
			Vector2 c = Center;
			return Math.Abs(p.x - c.x) <= Size.x / 2 && Math.Abs(p.y - c.y) <= Size.y / 2;
		}

		internal Vector2 Center { get { return (Vector2)transform.position + offset; } }
	}

	/// <summary>An axis-aligned box at its object's position.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Size { get { return size; } }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		/// <summary>Each new name gets the next free layer from 8 on.</summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.TryGetValue(layerName, out int layer))
				layers[layerName] = layer = 8 + layers.Count;
			return layer;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
				mask |= 1 << NameToLayer(n);
			return mask;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
		public Vector2 point;

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }

	public class Rigidbody2D : Component
	{
		public RigidbodyConstraints2D constraints;
		public Vector2 velocity;

		/// <summary>Adds to the velocity unless the body is frozen.</summary>
		public void AddForce(Vector2 force)
		{
			if (constraints != RigidbodyConstraints2D.FreezeAll)
				velocity += force;
		}
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// The nearest enabled collider on an active object in the mask, triggers included; one
		/// that holds the origin is hit at distance 0.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var best = new RaycastHit2D { distance = float.MaxValue };
			float length = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float d;
				if (c.Contains(origin))
					d = 0;
				else if (length == 0 || !Enter(c, origin, direction / length, out d) || d > distance)
					continue;
				if (d < best.distance)
					best = new RaycastHit2D { collider = c, distance = d, point = origin + direction / Math.Max(length, 1e-9f) * d };
			}
			if (best.collider == null)
				best.distance = 0;
			return best;
		}

		static bool Enter(Collider2D c, Vector2 o, Vector2 dir, out float t)
		{
			Vector2 min = c.Center - c.Size / 2, max = c.Center + c.Size / 2;
			float near = 0, far = float.MaxValue;
			t = 0;
			for (int axis = 0; axis < 2; axis++)
			{
				float p = axis == 0 ? o.x : o.y, d = axis == 0 ? dir.x : dir.y;
				float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
				if (d == 0)
				{
					if (p < lo || p > hi)
						return false;
					continue;
				}
				float t1 = (lo - p) / d, t2 = (hi - p) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far;
		}

		static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach (GameObject go in Engine.objects)
				foreach (Component c in go.components)
					if (c is Collider2D col && col.Live)
						list.Add(col);
			return list;
		}

		/// <summary>
		/// Enter on the first frame two colliders overlap (one a trigger), Stay on each later one,
		/// Exit on the first frame they no longer do. A pair whose collider is disabled,
		/// deactivated or destroyed is dropped without Exit.
		/// </summary>
		internal static void Simulate()
		{
			List<Collider2D> all = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
						&& Math.Abs(a.Center.x - b.Center.x) < (a.Size.x + b.Size.x) / 2
						&& Math.Abs(a.Center.y - b.Center.y) < (a.Size.y + b.Size.y) / 2)
						now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			HashSet<(Collider2D, Collider2D)> before = touching;
			touching = now;
			foreach (var pair in before)
				if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
					Tell(pair, "OnTriggerExit2D");
			foreach (var pair in now)
				Tell(pair, before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
		}

		static void Tell((Collider2D, Collider2D) pair, string message)
		{
			Tell(pair.Item1.gameObject, pair.Item2, message);
			Tell(pair.Item2.gameObject, pair.Item1, message);
		}

		static void Tell(GameObject to, Collider2D other, string message)
		{
			foreach (Component c in to.components.ToArray())
				if (c is MonoBehaviour mb && Engine.Alive(mb))
					Engine.Send(mb, message, other);
		}

		internal static void Clear() { touching.Clear(); }
	}
}
