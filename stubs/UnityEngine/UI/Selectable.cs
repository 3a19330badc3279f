// Stand-in for UnityEngine.UI.Selectable (Unity 5): interactable state and pointer states; sprite swap only, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity's Selectable, this takes no move events and keeps no list of all selectables,
	/// so there is no navigation.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

		Transition m_Transition = Transition.ColorTint;
		SpriteState m_SpriteState;
		bool m_Interactable = true;
		// Not filled with a blank: as the editor does, the target is the Graphic on the same object.
		Graphic m_TargetGraphic;
		SelectionState m_CurrentSelectionState;

		bool isPointerInside { get; set; }
		bool isPointerDown { get; set; }
		bool hasSelection { get; set; }

		public Transition transition
		{
			get { return m_Transition; }
			set { m_Transition = value; }
		}

		public SpriteState spriteState
		{
			get { return m_SpriteState; }
			set { m_SpriteState = value; }
		}

		public Graphic targetGraphic
		{
			get
			{
				if (m_TargetGraphic == null)
					m_TargetGraphic = GetComponent<Graphic>();
				return m_TargetGraphic;
			}
			set { m_TargetGraphic = value; }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value)
					return;
				m_Interactable = value;
				if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
					EventSystem.current.SetSelectedGameObject(null);
				OnSetProperty();
			}
		}

		public Image image
		{
			get { return targetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}

		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}

		protected SelectionState currentSelectionState
		{
			get { return m_CurrentSelectionState; }
		}

		public virtual bool IsInteractable()
		{
			return m_Interactable && GroupsAllowInteraction();
		}

		// A CanvasGroup above with interactable off disables this, up to a group that ignores its parents.
		bool GroupsAllowInteraction()
		{
			var t = transform;
			while (t != null)
			{
				// Reads only the first CanvasGroup on each object; Unity's reads every group
				// there.
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled)
				{
					if (!g.interactable)
						return false;
					if (g.ignoreParentGroups)
						break;
				}
				t = t.parent;
			}
			return true;
		}

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
				hasSelection = true;
			isPointerDown = false;
			DoStateTransition(currentSelectionState, true);
		}

		protected override void OnDisable()
		{
			isPointerInside = false;
			isPointerDown = false;
			hasSelection = false;
			m_CurrentSelectionState = SelectionState.Normal;
			// If the object went inactive, DoStateTransition returns at once and the override
			// sprite stays; Unity's clears it directly.
			DoStateTransition(SelectionState.Normal, true);
			base.OnDisable();
		}

		void OnSetProperty()
		{
			UpdateSelectionState(null);
			DoStateTransition(currentSelectionState, false);
		}

		protected bool IsHighlighted(BaseEventData eventData)
		{
			if (!IsActive())
				return false;
			if (IsPressed())
				return false;
			// eventData is ignored here; Unity's, for a pointer event, also checks which object
			// took the press.
			return hasSelection || isPointerInside;
		}

		protected bool IsPressed(BaseEventData eventData)
		{
			return IsPressed();
		}

		protected bool IsPressed()
		{
			if (!IsActive())
				return false;
			return isPointerInside && isPointerDown;
		}

		protected void UpdateSelectionState(BaseEventData eventData)
		{
			if (!IsInteractable())
				m_CurrentSelectionState = SelectionState.Disabled;
			else if (IsPressed())
				m_CurrentSelectionState = SelectionState.Pressed;
			else if (IsHighlighted(eventData))
				m_CurrentSelectionState = SelectionState.Highlighted;
			else
				m_CurrentSelectionState = SelectionState.Normal;
		}

		void EvaluateAndTransitionToSelectionState(BaseEventData eventData)
		{
			if (!IsActive())
				return;
			UpdateSelectionState(eventData);
			DoStateTransition(currentSelectionState, false);
		}

		// Only the sprite swap has something to change without drawing: the override sprite of the image.
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			if (!gameObject.activeInHierarchy)
				return;
			if (m_Transition != Transition.SpriteSwap || image == null)
				return;
			switch (state)
			{
				case SelectionState.Highlighted:
					image.overrideSprite = m_SpriteState.highlightedSprite;
					break;
				case SelectionState.Pressed:
					image.overrideSprite = m_SpriteState.pressedSprite;
					break;
				case SelectionState.Disabled:
					image.overrideSprite = m_SpriteState.disabledSprite;
					break;
				default:
					image.overrideSprite = null;
					break;
			}
		}

		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting)
				return;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			// Selects even though no navigation mode exists here; Unity's skips this when
			// navigation is None.
			if (IsInteractable() && EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
			EvaluateAndTransitionToSelectionState(eventData);
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			isPointerDown = false;
			EvaluateAndTransitionToSelectionState(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			isPointerInside = true;
			EvaluateAndTransitionToSelectionState(eventData);
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			isPointerInside = false;
			EvaluateAndTransitionToSelectionState(eventData);
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			hasSelection = true;
			EvaluateAndTransitionToSelectionState(eventData);
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			hasSelection = false;
			EvaluateAndTransitionToSelectionState(eventData);
		}
	}
}
