// Stand-in for UnityEngine 3D physics (Unity 5): Ray, RaycastHit, Collider, BoxCollider, Rigidbody, Physics. Rays meet the
// active colliders' boxes; nothing moves by physics.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		// the collider's shape in its own space: the box it spans (none for a bare collider)
		internal virtual bool LocalBox(out Vector3 center, out Vector3 size)
		{
			center = size = Vector3.zero;
			return false;
		}

		public Bounds bounds
		{
			get
			{
				Vector3 c, s;
				if (!LocalBox(out c, out s)) return new Bounds(transform.position, Vector3.zero);
				Vector3 a = transform.TransformPoint(c - s * 0.5f), b = a;
				for (int i = 1; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(c + Vector3.Scale(s, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
					a = Vector3.Min(a, p);
					b = Vector3.Max(b, p);
				}
				return new Bounds((a + b) * 0.5f, b - a);
			}
		}

		// where the ray enters the box, within maxDistance (a ray starting inside does not hit it)
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			Vector3 c, s;
			if (!LocalBox(out c, out s)) return false;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = c - s * 0.5f, max = c + s * 0.5f;
			float near = 0f, far = maxDistance;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) { near = t1; axis = i; }
				far = Mathf.Min(far, t2);
				if (near > far) return false;
			}
			if (axis < 0) return false;
			Vector3 normal = Vector3.zero;
			normal[axis] = d[axis] > 0 ? -1f : 1f;
			hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, normal = transform.TransformDirection(normal), collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = size;
			return true;
		}
	}

	public sealed class Rigidbody : Component
	{
		/// <summary>
		/// This stub only stores the value: no physics step moves the body or applies gravity,
		/// whereas Unity moves it by its velocity every fixed step.
		/// </summary>
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// the nearest hit
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(ray, maxDistance, layerMask))
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// every enabled collider of an active object on the mask's layers that the ray meets, in no order of distance
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new System.Collections.Generic.List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit hit;
				if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, maxDistance))
					hits.Add(hit);
			}
			return hits.ToArray();
		}
	}
}
