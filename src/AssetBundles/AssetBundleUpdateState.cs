namespace AssetBundles
{
	/// <summary>
	/// 资源更新的阶段, in the order the update runs them
	/// </summary>
	public enum AssetBundleUpdateState
	{
		None,
		StartLoad,
		RequestDownloadURL,
		RequestBundleVersion,
		RequestAssetBundleManagerInitialize,
		LoadBundleList,
		LoadAssetBundleInfo,
		LoadVersionInfoList,
		InitAssetCaching,
		LoadStreamingAssetInfo,
		StreamingDownload,
		NetWorkDownload,
		DownloadCaching,
		CatchComplete,
		Completed,
		Finsh,
	}
}
