// Stand-in for EasyTouch (Hedgehog Team): the drag event and the gesture it carries; nothing raises touches here.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public int fingerIndex;
		public Vector2 startPosition;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public GameObject pickedObject;
	}

	public class EasyTouch : MonoBehaviour
	{
		public delegate void DragHandler(Gesture gesture);

		public static event DragHandler On_Drag;
	}
}
