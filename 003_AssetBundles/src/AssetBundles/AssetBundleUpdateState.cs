namespace AssetBundles
{
	/// <summary>
	/// The step AssetBundleUpdate is at.
	/// </summary>
	public enum AssetBundleUpdateState
	{
		None,
		RequestDownloadURL,
		RequestBundleVersion,
		RequestAssetBundleManagerInitialize,
		LoadBundleList,
		LoadAssetBundleInfo,
		LoadVersionInfoList,
		InitAssetCaching,
		LoadStreamingAssetInfo,
		StartLoad,
		StreamingDownload,
		NetWorkDownload,
		DownloadCaching,
		CatchComplete,
		Completed,
		Finsh
	}
}
