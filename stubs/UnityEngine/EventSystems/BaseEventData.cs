// Stand-in for UnityEngine.EventSystems.AbstractEventData / BaseEventData (Unity 5).
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData
	{
		protected bool m_Used;

		public virtual void Reset() { m_Used = false; }
		public virtual void Use() { m_Used = true; }
		public virtual bool used { get { return m_Used; } }
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		/// <summary>
		/// Without an event system these read null and ignore sets, where Unity's throw.
		/// </summary>
		public BaseInputModule currentInputModule
		{
			get { return m_EventSystem != null ? m_EventSystem.currentInputModule : null; }
		}

		public GameObject selectedObject
		{
			get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
			set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}
}
