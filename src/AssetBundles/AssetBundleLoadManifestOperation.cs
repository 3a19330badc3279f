using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Loads the manifest and hands it to the manager.
	/// </summary>
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
			: base(bundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();
			if (m_Loaded)
			{
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				return false;
			}
			return !IsDone();
		}
	}
}
