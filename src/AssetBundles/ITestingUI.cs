using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// The screen of a bundle download: asks before a network download and shows the progress.
	/// </summary>
	public interface ITestingUI
	{
		GameObject gameObject { get; }

		/// <summary>
		/// Waits until the player answers; the answer goes to owner.downloadNetworkYes.
		/// </summary>
		IEnumerator WaitClick(AssetBundleUpdate owner);

		/// <summary>
		/// Shows the progress of the network download.
		/// </summary>
		IEnumerator WaitDownload(AssetBundleUpdate owner);

		/// <summary>
		/// Shows the progress of the copy from the packaged bundles.
		/// </summary>
		IEnumerator DownloadStreamingAsset(AssetBundleUpdate owner);
	}
}
