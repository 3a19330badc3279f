// Stand-in for ootii's Motion Controller framework (com.ootii.Physics): a force applied from a start time for a duration, from a pool.
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Physics
{
	public class Force
	{
		public ForceMode Type = ForceMode.Force;
		public Vector3 Value = Vector3.zero;
		public float StartTime;
		public float Duration;

		static readonly Stack<Force> pool = new Stack<Force>();

		/// <summary>A cleared force from the pool.</summary>
		public static Force Allocate()
		{
			return pool.Count > 0 ? pool.Pop() : new Force();
		}

		public static void Release(Force force)
		{
			if (force == null)
				return;
			force.Type = ForceMode.Force;
			force.Value = Vector3.zero;
			force.StartTime = 0f;
			force.Duration = 0f;
			pool.Push(force);
		}
	}
}
