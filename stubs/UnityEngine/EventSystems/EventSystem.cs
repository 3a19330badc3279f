// Stand-in for UnityEngine.EventSystems.EventSystem (Unity 5): current system, selection, raycasts.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current
		{
			get { return systems.Count > 0 ? systems[0] : null; }
			set
			{
				int i = systems.IndexOf(value);
				if (i >= 0)
				{
					systems.RemoveAt(i);
					systems.Insert(0, value);
				}
			}
		}

		[SerializeField] GameObject m_FirstSelected;
		GameObject m_CurrentSelected;
		bool m_SelectionGuard;

		public bool sendNavigationEvents = true;
		public int pixelDragThreshold = 5;

		public GameObject firstSelectedGameObject
		{
			get { return m_FirstSelected; }
			set { m_FirstSelected = value; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		public bool alreadySelecting
		{
			get { return m_SelectionGuard; }
		}

		public BaseInputModule currentInputModule
		{
			get { return GetComponent<BaseInputModule>(); }
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		// Deselects the previous object and selects the new one, telling their ISelect/IDeselect handlers.
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			// Returns silently here, whereas Unity logs an error when a selection starts during
			// another one.
			if (m_SelectionGuard)
				return;
			if (selected == m_CurrentSelected)
				return;
			m_SelectionGuard = true;
			// Handlers on disabled behaviours are called too, whereas Unity's event dispatch skips
			// them.
			if (m_CurrentSelected != null)
				foreach (var c in m_CurrentSelected.GetComponents<Component>())
					if (c is IDeselectHandler)
						((IDeselectHandler)c).OnDeselect(pointer);
			m_CurrentSelected = selected;
			if (m_CurrentSelected != null)
				foreach (var c in m_CurrentSelected.GetComponents<Component>())
					if (c is ISelectHandler)
						((ISelectHandler)c).OnSelect(pointer);
			m_SelectionGuard = false;
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			// The hits are not sorted afterwards, whereas Unity sorts them so the frontmost comes
			// first.
			raycastResults.Clear();
			foreach (var raycaster in BaseRaycaster.all.ToArray())
				if (raycaster != null && raycaster.IsActive())
					raycaster.Raycast(eventData, raycastResults);
		}

		// There is no pointer on this player: nothing is under it.
		public bool IsPointerOverGameObject()
		{
			return IsPointerOverGameObject(-1);
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
			base.OnDisable();
		}
	}
}
