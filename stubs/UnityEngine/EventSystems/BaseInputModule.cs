// Stand-in for UnityEngine.EventSystems.BaseInputModule / PointerInputModule / StandaloneInputModule (Unity 5).
namespace UnityEngine.EventSystems
{
	[RequireComponent(typeof(EventSystem))]
	public abstract class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem
		{
			get { return GetComponent<EventSystem>(); }
		}

		/// <summary>
		/// Does nothing here, and StandaloneInputModule does not override it, whereas Unity's
		/// StandaloneInputModule reads input and sends events.
		/// </summary>
		public virtual void Process() { }

		public virtual bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		public const int kMouseLeftId = -1;
		public const int kMouseRightId = -2;
		public const int kMouseMiddleId = -3;
	}

	public class StandaloneInputModule : PointerInputModule
	{
		public string horizontalAxis = "Horizontal";
		public string verticalAxis = "Vertical";
		public string submitButton = "Submit";
		public string cancelButton = "Cancel";
		public float inputActionsPerSecond = 10;
		public float repeatDelay = 0.5f;
		public bool forceModuleActive;
	}
}
