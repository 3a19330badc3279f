// Stand-in for UnityEngine.EventSystems.BaseRaycaster (Unity 5): the raycasters the EventSystem asks.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
		internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();

		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

		public abstract Camera eventCamera { get; }

		public virtual int sortOrderPriority { get { return int.MinValue; } }
		public virtual int renderOrderPriority { get { return int.MinValue; } }

		protected override void OnEnable()
		{
			base.OnEnable();
			all.Add(this);
		}

		protected override void OnDisable()
		{
			all.Remove(this);
			base.OnDisable();
		}
	}
}
