// Stand-in for UnityEngine.UI.InputField (Unity 5): the text, its limit and content type, focus, and the edit events.
using System;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		// The label showing the text; a prefab's InputField has one.
		[SerializeField] protected Text m_TextComponent;
		// Not filled with a blank: shown only while the text is empty, where a prefab has one.
		protected Graphic m_Placeholder;
		[SerializeField] ContentType m_ContentType = ContentType.Standard;
		[SerializeField] LineType m_LineType = LineType.SingleLine;
		[SerializeField] int m_CharacterLimit;
		[SerializeField] bool m_ReadOnly;
		[SerializeField] char m_AsteriskChar = '*';
		[SerializeField] protected string m_Text = string.Empty;
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		bool m_AllowInput;

		public Text textComponent
		{
			get { return m_TextComponent; }
			set { m_TextComponent = value; UpdateLabel(); }
		}

		public Graphic placeholder
		{
			get { return m_Placeholder; }
			set { m_Placeholder = value; UpdateLabel(); }
		}

		public ContentType contentType
		{
			get { return m_ContentType; }
			// Here this only refreshes the label; Unity's also applies the matching character
			// validation, keyboard and line settings.
			set { m_ContentType = value; UpdateLabel(); }
		}

		public LineType lineType
		{
			get { return m_LineType; }
			set { m_LineType = value; }
		}

		public bool multiLine
		{
			get { return m_LineType == LineType.MultiLineNewline || m_LineType == LineType.MultiLineSubmit; }
		}

		public char asteriskChar
		{
			get { return m_AsteriskChar; }
			set { m_AsteriskChar = value; UpdateLabel(); }
		}

		public bool readOnly
		{
			get { return m_ReadOnly; }
			set { m_ReadOnly = value; }
		}

		// Zero means no limit; a new limit cuts the text already there.
		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set
			{
				m_CharacterLimit = Math.Max(0, value);
				if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit)
					text = m_Text.Substring(0, m_CharacterLimit);
			}
		}

		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
		}

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public OnChangeEvent onValueChange
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		// Set by code as by typing: cut to the limit, single-line text loses its line breaks, and a
		// change fires onValueChanged.
		public string text
		{
			get { return m_Text; }
			set
			{
				// No character validation by contentType happens here, unlike Unity's, so an
				// IntegerNumber field keeps letters set by code.
				string v = value ?? string.Empty;
				if (!multiLine)
					v = v.Replace("\n", "").Replace("\r", "");
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
					v = v.Substring(0, m_CharacterLimit);
				if (m_Text == v)
					return;
				m_Text = v;
				UpdateLabel();
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		public bool isFocused
		{
			get { return m_AllowInput; }
		}

		public bool wasCanceled { get; private set; }

		protected void UpdateLabel()
		{
			if (m_TextComponent != null)
			{
				if (m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin)
					m_TextComponent.text = new StringBuilder().Append(m_AsteriskChar, m_Text.Length).ToString();
				else
					m_TextComponent.text = m_Text;
			}
			if (m_Placeholder != null)
				m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
		}

		public void ActivateInputField()
		{
			if (m_TextComponent == null || !IsActive() || !IsInteractable())
				return;
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
				EventSystem.current.SetSelectedGameObject(gameObject);
			// Focus starts at once here; Unity's InputField takes it on its next update, so there
			// isFocused is still false right after this call.
			m_AllowInput = true;
			wasCanceled = false;
		}

		// Leaving the field ends the edit: onEndEdit gets the text.
		public void DeactivateInputField()
		{
			if (!m_AllowInput)
				return;
			m_AllowInput = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			ActivateInputField();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable())
				return;
			// Unity's OnSubmit only arms activation and never ends the edit; here a submit on a
			// focused field deactivates it.
			if (!isFocused)
				ActivateInputField();
			else
				DeactivateInputField();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateLabel();
		}

		protected override void OnDisable()
		{
			DeactivateInputField();
			base.OnDisable();
		}
	}
}
