// Stand-in for UnityEngine.NavMesh / NavMeshAgent / NavMeshHit (Unity 5): the mesh is what Unity bakes from the static
// colliders of the loaded scenes (their tops, as walkable ground); an agent on it walks straight to its destination.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, distance = float.PositiveInfinity };
			return false;
		}

		// the walkable tops: each static collider's bounds
		static List<Bounds> Ground()
		{
			var ground = new List<Bounds>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && c.gameObject.isStatic)
					ground.Add(c.bounds);
			return ground;
		}

		// the point of the mesh nearest p (on the top of the ground nearest it); false when nothing is baked
		internal static bool Nearest(Vector3 p, out Vector3 onMesh)
		{
			onMesh = p;
			float best = float.PositiveInfinity;
			foreach (Bounds b in Ground())
			{
				Vector3 q = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), b.max.y, Mathf.Clamp(p.z, b.min.z, b.max.z));
				float d = (q - p).sqrMagnitude;
				if (d < best)
				{
					best = d;
					onMesh = q;
				}
			}
			return best < float.PositiveInfinity;
		}

		// p stands on the mesh: over a ground's top, near its height
		internal static bool On(Vector3 p)
		{
			Vector3 q;
			return Nearest(p, out q) && Mathf.Abs(q.x - p.x) < 1e-3f && Mathf.Abs(q.z - p.z) < 1e-3f && Mathf.Abs(q.y - p.y) <= 1f;
		}
	}

	public sealed class NavMeshAgent : Behaviour
	{
		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }

		public Vector3 velocity { get; set; }

		public bool isOnNavMesh
		{
			get { return isActiveAndEnabled && NavMesh.On(transform.position); }
		}

		public Vector3 destination { get; private set; }

		public bool hasPath { get; private set; }

		public float remainingDistance
		{
			get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; }
		}

		// Off any mesh, the agent cannot take a destination; on it, the destination is the mesh's point nearest the target.
		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled || !isOnNavMesh)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			Vector3 onMesh;
			NavMesh.Nearest(target, out onMesh);
			destination = onMesh;
			hasPath = true;
			return true;
		}

		// the agents move before the scripts' Update: a frame's worth of speed toward the destination, stopping on it
		internal static void StepAll(float dt)
		{
			foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
				agent.Step(dt);
		}

		void Step(float dt)
		{
			if (!hasPath || !isOnNavMesh)
			{
				velocity = Vector3.zero;
				return;
			}
			Vector3 to = destination - transform.position;
			float left = to.magnitude;
			if (left <= Mathf.Max(stoppingDistance, speed * dt))
			{
				if (left > stoppingDistance)
					transform.position = destination;
				velocity = Vector3.zero;
				hasPath = false;
				return;
			}
			velocity = to / left * speed;
			transform.position += velocity * dt;
		}
	}
}
