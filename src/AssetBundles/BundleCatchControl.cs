/*
 * Serializable data holders: a list of version strings, and bundle entries pairing a name with a
 * hash string. The bundle list starts empty rather than null.
 */
using System;

namespace AssetBundles
{
	#region 版本目录参数
	[Serializable]
	public class NewVersionInofList
	{
		public string[] newVersionList;
	}

	[Serializable]
	public class StreamingAssetBundle
	{
		public string name;
		public string hash128;
	}

	[Serializable]
	public class StreamingAssetBundleInfo
	{
		public System.Collections.Generic.List<StreamingAssetBundle> bundles=new System.Collections.Generic.List<StreamingAssetBundle>();
	}
	#endregion
}
