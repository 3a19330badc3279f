using System.Collections;

namespace AssetBundles
{
	/// <summary>
	/// A load the manager advances each frame. It can be yielded on: it runs until IsDone.
	/// </summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
		}

		/// <summary>
		/// Advances the load; false once it needs no more updates.
		/// </summary>
		public abstract bool Update();

		public abstract bool IsDone();
	}
}
