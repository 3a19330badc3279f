// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity 5).
namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
			set { m_GameObject = value; }
		}

		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;

		public bool isValid
		{
			get { return module != null && gameObject != null; }
		}

		public void Clear()
		{
			this = default(RaycastResult);
		}
	}
}
