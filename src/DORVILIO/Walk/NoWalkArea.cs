/// <summary>
/// No walk area.
/// </summary>
using UnityEngine;
namespace DORVILIO.Walk
{
	public class NoWalkArea : MonoBehaviour
	{
		public NoWalkArea ()
		{
		}

		/// <summary>
		/// True when point lies within half of |localScale.x| of this object's position in 3D; for
		/// example, a scale x of 4 gives radius 2.
		/// </summary>
		public bool IsArea (Vector3 point)
		{
			Transform t = transform;
			return Vector3.Distance(t.position, point) <= Mathf.Abs(t.localScale.x*0.5f);
		}
	}
}
