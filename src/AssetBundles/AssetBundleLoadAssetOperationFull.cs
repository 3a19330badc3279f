/*
 * A polled load of one asset. Each Update asks AssetBundleManager for the bundle. Once the bundle
 * is there, it loads the asset once and stops. If the bundle reports an error, it records
 * DownloadingError and stops. Otherwise it returns true so the caller keeps polling.
 */
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Waits for the bundle, then loads the asset from it. A failed bundle ends the load with
	/// DownloadingError set.
	/// </summary>
	public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
	{
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected System.Type m_Type;
		protected Object m_Asset = null;
		protected bool m_Loaded = false;

		public string DownloadingError { get; protected set; }

		public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
		{
			m_AssetBundleName = bundleName;
			m_AssetName = assetName;
			m_Type = type;
		}

		public override T GetAsset<T>()
		{
			return m_Asset as T;
		}

		public override bool Update()
		{
			if (m_Loaded)
			{
				return false;
			}
			string error;
			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out error);
			if (bundle != null)
			{
				// A missing asset leaves m_Asset null but still counts as loaded, so GetAsset then
				// returns null.
				m_Asset = bundle.m_AssetBundle.LoadAsset(m_AssetName, m_Type);
				m_Loaded = true;
				return false;
			}
			if (!string.IsNullOrEmpty(error))
			{
				DownloadingError = error;
				return false;
			}
			// The bundle is still pending and has no error; true asks the caller to poll again
			// next frame.
			return true;
		}

		public override bool IsDone()
		{
			return m_Loaded || !string.IsNullOrEmpty(DownloadingError);
		}
	}
}
