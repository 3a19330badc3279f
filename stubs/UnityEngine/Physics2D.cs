// Stand-in for Unity's 2D physics as far as the fight needs it: bodies integrate velocity and gravity each
// fixed step (no collision response); box colliders at their transforms' positions report
// OnTriggerEnter2D/Stay2D/Exit2D and OnCollisionEnter2D/Stay2D/Exit2D by overlap; rays and box casts against the boxes;
// a body in a static collider is pushed out of it the shortest way.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Rigidbody2D : Component
	{
		Vector2? m_MoveTo;
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public float drag { get; set; }
		public bool isKinematic { get; set; }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public void MovePosition(Vector2 position) { m_MoveTo = position; }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic) return;
			float m = mass > 0f ? mass : 1f;
			velocity += mode == ForceMode2D.Impulse ? force / m : force / m * Time.fixedDeltaTime;
		}
		public void AddRelativeForce(Vector2 relativeForce) { AddRelativeForce(relativeForce, ForceMode2D.Force); }
		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode) { AddForce(transform.TransformDirection(relativeForce), mode); }

		internal void Step(float dt)
		{
			if (m_MoveTo.HasValue) { position = m_MoveTo.Value; m_MoveTo = null; }
			if (isKinematic) return;
			velocity += Physics2D.gravity * gravityScale * dt;
			if (drag > 0f) velocity *= 1f / (1f + drag * dt);
			position += velocity * dt;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)Vector2.Scale(offset, transform.lossyScale), Vector3.zero); } }
		public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		/// <summary>
		/// The box stays axis-aligned whatever the transform's rotation, whereas Unity rotates a
		/// BoxCollider2D with its transform.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.position + (Vector3)Vector2.Scale(offset, s);
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
			}
		}
	}

	public class Collision2D
	{
		internal Collider2D m_Collider, m_OtherCollider;
		public Collider2D collider { get { return m_Collider; } }
		public Collider2D otherCollider { get { return m_OtherCollider; } }
		public GameObject gameObject { get { return m_Collider.gameObject; } }
		public Transform transform { get { return m_Collider.transform; } }
		public Rigidbody2D rigidbody { get { return m_Collider.attachedRigidbody; } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		public Collider2D collider { get { return m_Collider; } }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = -1;
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers { get; set; } = true;

		static readonly HashSet<int> s_Ignored = new HashSet<int>();
		static HashSet<Tuple<Collider2D, Collider2D>> s_Touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int a = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) s_Ignored.Add(a); else s_Ignored.Remove(a);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_Ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }

		internal static void Reset()
		{
			s_Ignored.Clear();
			s_Touching.Clear();
			gravity = new Vector2(0f, -9.81f);
		}

		static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach (GameObject g in Engine.AllGameObjects())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components)
				{
					Collider2D col = c as Collider2D;
					if (col != null && col.enabled && !col.m_Destroyed) list.Add(col);
				}
			}
			return list;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime * Time.timeScale;
			foreach (GameObject g in Engine.AllGameObjects())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components.ToArray())
					if (c is Rigidbody2D && !c.m_Destroyed) ((Rigidbody2D)c).Step(dt);
			}
			List<Collider2D> cols = Colliders();
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject) continue;
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// A kinematic body still raises collision messages here against static
					// colliders and other kinematic bodies. Unity by default reports such pairs
					// only when one side is a trigger.
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					if (Overlap(a.bounds, b.bounds))
					{
						now.Add(Tuple.Create(a, b));
						if (!a.isTrigger && !b.isTrigger && (ra == null) != (rb == null)) Rest(ra ?? rb, ra != null ? a : b, ra != null ? b : a);
					}
				}
			foreach (var p in now)
				Report(p, s_Touching.Contains(p) ? "Stay2D" : "Enter2D");
			foreach (var p in s_Touching)
				if (!now.Contains(p)) Report(p, "Exit2D");
			s_Touching = now;
		}

		// a body in a static collider (one without a body) is pushed out the shortest way (up, down, left or right) and stops there
		static void Rest(Rigidbody2D body, Collider2D moving, Collider2D still)
		{
			if (body.isKinematic) return;
			Bounds m = moving.bounds, s = still.bounds;
			float up = s.max.y - m.min.y, down = m.max.y - s.min.y;
			float right = s.max.x - m.min.x, left = m.max.x - s.min.x;
			if (Math.Min(right, left) < Math.Min(up, down))
			{
				body.position += new Vector2(right <= left ? right : -left, 0f);
				if (right <= left ? body.velocity.x < 0f : body.velocity.x > 0f) body.velocity = new Vector2(0f, body.velocity.y);
				return;
			}
			body.position += new Vector2(0f, up <= down ? up : -down);
			if (up <= down ? body.velocity.y < 0f : body.velocity.y > 0f) body.velocity = new Vector2(body.velocity.x, 0f);
		}

		static void Report(Tuple<Collider2D, Collider2D> p, string what)
		{
			Collider2D a = p.Item1, b = p.Item2;
			if (a.m_Destroyed || b.m_Destroyed) return;
			if (a.isTrigger || b.isTrigger)
			{
				Engine.SendMessage(a.gameObject, "OnTrigger" + what, b);
				if (!b.m_Destroyed && !a.m_Destroyed) Engine.SendMessage(b.gameObject, "OnTrigger" + what, a);
			}
			else
			{
				Engine.SendMessage(a.gameObject, "OnCollision" + what, new Collision2D { m_Collider = b, m_OtherCollider = a });
				if (!b.m_Destroyed && !a.m_Destroyed) Engine.SendMessage(b.gameObject, "OnCollision" + what, new Collision2D { m_Collider = a, m_OtherCollider = b });
			}
		}

		// ---- queries ----

		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			Vector2 half = size * 0.5f;
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.isTrigger && !queriesHitTriggers) continue;
				Bounds b = c.bounds;
				Vector2 min = (Vector2)b.min - half, max = (Vector2)b.max + half;
				float tmin = 0f, tmax = distance;
				bool miss = false;
				Vector2 normal = Vector2.zero;
				for (int k = 0; k < 2 && !miss; k++)
				{
					float o = origin[k], dk = d[k];
					if (Math.Abs(dk) < 1e-8f)
					{
						if (o < min[k] || o > max[k]) miss = true;
						continue;
					}
					float t1 = (min[k] - o) / dk, t2 = (max[k] - o) / dk;
					float n = -Math.Sign(dk);
					if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; }
					if (t1 > tmin) { tmin = t1; normal = k == 0 ? new Vector2(n, 0f) : new Vector2(0f, n); }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) miss = true;
				}
				if (miss) continue;
				hits.Add(new RaycastHit2D { m_Collider = c, distance = tmin, point = origin + d * tmin, normal = normal, fraction = float.IsInfinity(distance) ? 0f : tmin / distance });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		static int Fill(List<RaycastHit2D> hits, RaycastHit2D[] results)
		{
			int n = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = hits[i];
			return n;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, Vector2.zero, direction, distance, layerMask).FirstOrDefault();
		}
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			return Fill(Cast(origin, Vector2.zero, direction, distance, layerMask), results);
		}
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance) { return RaycastNonAlloc(origin, direction, results, distance, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) { return Cast(origin, Vector2.zero, direction, distance, layerMask).ToArray(); }
		public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			return Fill(Cast(origin, size, direction, distance, layerMask), results);
		}
		/// <summary>
		/// The angle argument is ignored here and in BoxCastNonAlloc: the swept box is always
		/// axis-aligned, whereas Unity rotates it by angle.
		/// </summary>
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, size, direction, distance, layerMask).FirstOrDefault();
		}
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			return OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
		}
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) { return OverlapBox(point, size, angle, DefaultRaycastLayers); }
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			// The angle argument is ignored, so the query box is axis-aligned. Trigger colliders
			// are returned even when queriesHitTriggers is false, whereas Unity's overlap queries
			// honour that setting.
			Bounds q = new Bounds(point, size);
			return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(q, c.bounds)).ToArray();
		}
	}
}
