// Stand-in for UnityEngine.UI.ScrollRect (Unity 5): dragging moves the content; no layout, no inertia.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] RectTransform m_Content;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] bool m_Inertia = true;
		[SerializeField] float m_ScrollSensitivity = 1.0f;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		Vector2 m_PointerStartLocalCursor = Vector2.zero;
		Vector2 m_ContentStartPosition = Vector2.zero;
		Vector2 m_Velocity;
		bool m_Dragging;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
		public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		public virtual void StopMovement()
		{
			m_Velocity = Vector2.zero;
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			m_Velocity = Vector2.zero;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
				return;
			// The drag is read in screen pixels here; Unity's converts the pointer to a point
			// local to the view rect.
			m_PointerStartLocalCursor = eventData.position;
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			m_Dragging = false;
		}

		// The content follows the pointer along the axes this rect scrolls.
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
				return;
			Vector2 position = m_ContentStartPosition;
			if (m_Horizontal)
				position.x += eventData.position.x - m_PointerStartLocalCursor.x;
			if (m_Vertical)
				position.y += eventData.position.y - m_PointerStartLocalCursor.y;
			SetContentAnchoredPosition(position);
		}

		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive() || m_Content == null)
				return;
			// Unity's moves a single scrolled axis by the wheel's larger axis; here each wheel
			// axis moves only its own.
			Vector2 delta = data.scrollDelta;
			delta.y *= -1;
			Vector2 position = m_Content.anchoredPosition;
			if (m_Horizontal)
				position.x += delta.x * m_ScrollSensitivity;
			if (m_Vertical)
				position.y += delta.y * m_ScrollSensitivity;
			SetContentAnchoredPosition(position);
		}

		protected virtual void SetContentAnchoredPosition(Vector2 position)
		{
			if (position.x == m_Content.anchoredPosition.x && position.y == m_Content.anchoredPosition.y)
				return;
			m_Content.anchoredPosition = position;
			// Listeners get the anchored position here; Unity's ScrollRect sends
			// normalizedPosition, each axis in 0..1.
			m_OnValueChanged.Invoke(position);
		}

		protected override void OnDisable()
		{
			m_Dragging = false;
			m_Velocity = Vector2.zero;
			base.OnDisable();
		}
	}
}
