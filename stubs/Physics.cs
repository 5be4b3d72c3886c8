// Engine stand-in: 2D colliders, bodies and the contact pass. Shapes are tested exactly (circle,
// box, polygon, with offset, position, rotation and scale); bodies keep a velocity and fall by
// gravity; there is no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		// The shape in world space: a circle (centre, radius) or a polygon's corners.
		internal abstract Vector2[] Corners();
		internal virtual float Radius() { return 0; }
		internal Vector2 World(Vector2 local) { return transform.TransformPoint(local + offset); }

		internal bool Contains(Vector2 p)
		{
			float r = Radius();
			if (r > 0) return (p - World(Vector2.zero)).magnitude <= r;
			return Geometry.Inside(p, Corners());
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2[] Corners() { return new[] { World(Vector2.zero) }; }
		internal override float Radius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2[] Corners()
		{
			float x = size.x / 2, y = size.y / 2;
			return new[] { World(new Vector2(-x, -y)), World(new Vector2(x, -y)), World(new Vector2(x, y)), World(new Vector2(-x, y)) };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		internal override Vector2[] Corners() { return Array.ConvertAll(points, World); }
	}

	static class Geometry
	{
		internal static bool Inside(Vector2 p, Vector2[] poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
					p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside || Distance(p, poly) < 1e-5f;
		}

		// The shortest distance from p to the polygon's edges.
		internal static float Distance(Vector2 p, Vector2[] poly)
		{
			float best = float.MaxValue;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
			{
				Vector2 a = poly[j], ab = poly[i] - a;
				float len = ab.x * ab.x + ab.y * ab.y;
				float t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len));
				best = Math.Min(best, (p - (a + ab * t)).magnitude);
			}
			return best;
		}

		static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			float d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
			return ((d1 > 0) != (d2 > 0)) && ((d3 > 0) != (d4 > 0));
		}
		static float Side(Vector2 a, Vector2 b, Vector2 p) { return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x); }

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2[] pa = a.Corners(), pb = b.Corners();
			float ra = a.Radius(), rb = b.Radius();
			if (ra > 0 && rb > 0) return (pa[0] - pb[0]).magnitude <= ra + rb;
			if (ra > 0) return Inside(pa[0], pb) || Distance(pa[0], pb) <= ra;
			if (rb > 0) return Inside(pb[0], pa) || Distance(pb[0], pa) <= rb;
			if (Inside(pa[0], pb) || Inside(pb[0], pa)) return true;
			for (int i = 0, j = pa.Length - 1; i < pa.Length; j = i++)
				for (int k = 0, l = pb.Length - 1; k < pb.Length; l = k++)
					if (Cross(pa[j], pa[i], pb[l], pb[k])) return true;
			return false;
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1;
		/// <summary>Linear drag, as the scene sets it.</summary>
		public float drag;
		public Vector2 velocity;
		/// <summary>A force applied for one step of the clock to a body of mass 1.</summary>
		public void AddForce(Vector2 force) { velocity += force * Host.frameTime; }
	}

	public class Collision2D
	{
		internal Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { gravity = new Vector2(0, -9.81f); touching.Clear(); }

		static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach (var go in Host.objects)
				foreach (var c in go.Components)
					if (c is Collider2D col && col.Live) list.Add(col);
			return list;
		}

		/// <summary>The collider that holds the point; of several, the one with the lowest z.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			foreach (var c in Colliders())
				if (c.Contains(point) && (best == null || c.transform.position.z < best.transform.position.z))
					best = c;
			return best;
		}

		internal static void Simulate(float dt)
		{
			foreach (var go in Host.objects.ToArray())
			{
				var body = go.GetComponent<Rigidbody2D>();
				if (body == null || body.isKinematic || !go.activeInHierarchy) continue;
				body.velocity = (body.velocity + gravity * (body.gravityScale * dt)) * (1 / (1 + dt * body.drag));
				go.transform.position += (Vector3)(body.velocity * dt);
			}
		}

		/// <summary>Enter, stay and exit messages for every pair of live colliders that overlap.</summary>
		internal static void Contacts()
		{
			var list = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
					if (list[i].gameObject != list[j].gameObject && Geometry.Overlap(list[i], list[j]))
						now.Add((list[i], list[j]));
			foreach (var pair in now)
				Notify(pair, touching.Contains(pair) ? "Stay" : "Enter");
			// As in the engine these scripts were written for, a collider that is disabled or gone
			// leaves its contacts without an exit message.
			foreach (var pair in touching)
				if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) Notify(pair, "Exit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Notify((Collider2D a, Collider2D b) pair, string phase)
		{
			if (pair.a.isTrigger || pair.b.isTrigger)
			{
				Host.SendAll(pair.a.gameObject, "OnTrigger" + phase + "2D", pair.b);
				Host.SendAll(pair.b.gameObject, "OnTrigger" + phase + "2D", pair.a);
			}
			else if (phase != "Stay")
			{
				Host.SendAll(pair.a.gameObject, "OnCollision" + phase + "2D", new Collision2D(pair.b.gameObject));
				Host.SendAll(pair.b.gameObject, "OnCollision" + phase + "2D", new Collision2D(pair.a.gameObject));
			}
		}
	}
}
