// Stand-in for UnityEngine.AsyncOperation and ResourceRequest.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		/// <summary>
		/// Only stored here, whereas Unity uses it to order pending operations.
		/// </summary>
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		internal void Complete()
		{
			m_Progress = 1f;
			m_Done = true;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}
}
