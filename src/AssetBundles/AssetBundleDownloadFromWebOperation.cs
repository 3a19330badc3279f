using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// A bundle download through WWW.
	/// </summary>
	public class AssetBundleDownloadFromWebOperation : AssetBundleDownloadOperation
	{
		public WWW www;

		public AssetBundleDownloadFromWebOperation(string assetBundleName, WWW www)
			: base(assetBundleName)
		{
			this.www = www;
		}

		protected override bool downloadIsDone
		{
			get { return www == null || www.isDone; }
		}

		/// <summary>
		/// The manager takes the bundle from the finished WWW; this keeps its error.
		/// </summary>
		protected override void FinishDownload()
		{
			error = www != null ? www.error : null;
		}
	}
}
