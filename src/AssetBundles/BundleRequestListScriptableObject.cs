/*
 * A ScriptableObject holding one key-and-bundle-names entry. GetBundleList returns a new empty
 * array for any key.
 */
using UnityEngine;

namespace AssetBundles
{
	public class BundleRequestListScriptableObject : ScriptableObject
	{
		[System.Serializable]
		public class BundleListInfo
		{
			public string key;
			public string[] bundles = new string[0];
		}

		public BundleListInfo BundleListInfos = new BundleListInfo ();

		public string[] GetBundleList (string key)
		{
			return new string[0];
		}
	}
} // namespace AssetBundles
