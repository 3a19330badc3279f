namespace AssetBundles
{
	/// <summary>
	/// The download of one bundle. When done, the bundle is handed to the manager or the error is.
	/// </summary>
	public abstract class AssetBundleDownloadOperation : AssetBundleLoadOperation
	{
		bool done;

		public string assetBundleName { get; private set; }
		public string error { get; protected set; }

		protected abstract bool downloadIsDone { get; }
		protected abstract void FinishDownload();

		public AssetBundleDownloadOperation(string assetBundleName)
		{
			this.assetBundleName = assetBundleName;
		}

		public override bool Update()
		{
			if (!done && downloadIsDone)
			{
				FinishDownload();
				done = true;
			}
			return !done;
		}

		public override bool IsDone()
		{
			return done;
		}
	}
}
