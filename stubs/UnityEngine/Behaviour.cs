// Stand-in for UnityEngine.Behaviour: enabled and the OnEnable/OnDisable it drives.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		// OnEnable has been called and OnDisable not since
		internal bool m_Live;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_StartPending;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject != null && !m_Destroyed) Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}
}
