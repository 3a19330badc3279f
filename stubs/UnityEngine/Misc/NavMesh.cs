// Stand-in for UnityEngine.NavMesh / NavMeshAgent / NavMeshHit (Unity 5): no navigation mesh is baked, so no path is ever found.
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
	}

	public sealed class NavMeshAgent : Behaviour
	{
		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }

		public Vector3 velocity { get; set; }

		public bool isOnNavMesh
		{
			get { return false; }
		}

		public Vector3 destination { get; private set; }

		public bool hasPath
		{
			get { return false; }
		}

		// Off any mesh, the agent cannot take a destination.
		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled || !isOnNavMesh)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			destination = target;
			return true;
		}
	}
}
