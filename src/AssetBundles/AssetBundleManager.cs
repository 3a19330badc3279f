using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Loads bundles from BaseDownloadingURL through the Unity cache, with their dependencies, and
	/// keeps them with a count of the loads that hold them. The manifest gives each bundle's hash
	/// and dependencies; variants are picked by ActiveVariants.
	/// </summary>
	public class AssetBundleManager : BaseISingleton<AssetBundleManager>
	{
		static string m_BaseDownloadingURL = string.Empty;
		static string[] m_ActiveVariants = new string[] { };
		static AssetBundleManifest m_AssetBundleManifest = null;

		static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
		static Dictionary<string, WWW> m_DownloadingWWWs = new Dictionary<string, WWW>();
		static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
		static List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation>();
		static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

		// Bundle name without variant -> the full names of its variants.
		Dictionary<string, List<string>> assetVariants = new Dictionary<string, List<string>>();
		Dictionary<string, bool> assetCaching = new Dictionary<string, bool>();

		public static string BaseDownloadingURL
		{
			get { return m_BaseDownloadingURL; }
			set { m_BaseDownloadingURL = value; }
		}

		public static string[] ActiveVariants
		{
			get { return m_ActiveVariants; }
			set { m_ActiveVariants = value; }
		}

		public static AssetBundleManifest AssetBundleManifestObject
		{
			get { return m_AssetBundleManifest; }
			set { m_AssetBundleManifest = value; }
		}

		public static List<AssetBundleLoadOperation> InProgressOperations
		{
			get { return m_InProgressOperations; }
		}

		public static Dictionary<string, string> DownloadingErrors
		{
			get { return m_DownloadingErrors; }
		}

		public static void SetSourceAssetBundleURL(string absolutePath)
		{
			if (!absolutePath.EndsWith("/"))
			{
				absolutePath += "/";
			}
			BaseDownloadingURL = absolutePath;
		}

		/// <summary>
		/// The URL of the bundles packaged with the player: the StreamingAssets folder beside it.
		/// </summary>
		public static string GetStreamingAssetsPath()
		{
			return new Uri(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets")).AbsoluteUri;
		}

		/// <summary>
		/// Forgets the manifest, the loads in progress and their errors; the loaded bundles are
		/// unloaded.
		/// </summary>
		public static void ResetAssetBundleManagerInfo()
		{
			foreach (KeyValuePair<string, WWW> keyValue in m_DownloadingWWWs)
			{
				keyValue.Value.Dispose();
			}
			foreach (KeyValuePair<string, LoadedAssetBundle> keyValue in m_LoadedAssetBundles)
			{
				keyValue.Value.m_AssetBundle.Unload(false);
			}
			m_LoadedAssetBundles.Clear();
			m_DownloadingWWWs.Clear();
			m_DownloadingErrors.Clear();
			m_InProgressOperations.Clear();
			m_Dependencies.Clear();
			m_AssetBundleManifest = null;
			if (IsValid())
			{
				I.assetVariants.Clear();
				I.assetCaching.Clear();
			}
		}

		/// <summary>
		/// Loads the manifest from the bundle named after the platform.
		/// </summary>
		public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
		{
			LoadAssetBundle(manifestAssetBundleName, true);
			AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
			m_InProgressOperations.Add(operation);
			return operation;
		}

		/// <summary>
		/// The bundle once it and its dependencies are loaded; otherwise null, with error set when
		/// one of them failed.
		/// </summary>
		public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
			{
				return null;
			}
			LoadedAssetBundle bundle = null;
			m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
			if (bundle == null)
			{
				return null;
			}
			string[] dependencies = null;
			if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
			{
				return bundle;
			}
			for (int i = 0; i < dependencies.Length; i++)
			{
				if (m_DownloadingErrors.TryGetValue(dependencies[i], out error))
				{
					return bundle;
				}
				LoadedAssetBundle dependentBundle;
				m_LoadedAssetBundles.TryGetValue(dependencies[i], out dependentBundle);
				if (dependentBundle == null)
				{
					return null;
				}
			}
			return bundle;
		}

		public static void LoadAssetBundle(string assetBundleName)
		{
			LoadAssetBundle(assetBundleName, false);
		}

		/// <summary>
		/// Starts loading the bundle and its dependencies, or counts one more hold on a bundle
		/// already there.
		/// </summary>
		protected static void LoadAssetBundle(string assetBundleName, bool isLoadingAssetBundleManifest)
		{
			if (!isLoadingAssetBundleManifest && m_AssetBundleManifest == null)
			{
				Debug.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
				return;
			}
			bool isAlreadyProcessed = LoadAssetBundleInternal(assetBundleName, isLoadingAssetBundleManifest);
			if (!isAlreadyProcessed && !isLoadingAssetBundleManifest)
			{
				LoadDependencies(assetBundleName);
			}
		}

		protected static bool LoadAssetBundleInternal(string assetBundleName, bool isLoadingAssetBundleManifest)
		{
			LoadedAssetBundle bundle = null;
			m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
			if (bundle != null)
			{
				bundle.m_ReferencedCount++;
				return true;
			}
			if (m_DownloadingWWWs.ContainsKey(assetBundleName))
			{
				return true;
			}
			string url = m_BaseDownloadingURL + assetBundleName;
			WWW download = null;
			if (isLoadingAssetBundleManifest)
			{
				download = new WWW(url);
			}
			else
			{
				download = WWW.LoadFromCacheOrDownload(url, m_AssetBundleManifest.GetAssetBundleHash(assetBundleName));
			}
			m_DownloadingWWWs.Add(assetBundleName, download);
			m_InProgressOperations.Add(new AssetBundleDownloadFromWebOperation(assetBundleName, download));
			return false;
		}

		protected static void LoadDependencies(string assetBundleName)
		{
			string[] dependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
			if (dependencies.Length == 0)
			{
				return;
			}
			for (int i = 0; i < dependencies.Length; i++)
			{
				dependencies[i] = RemapVariantName(dependencies[i]);
			}
			m_Dependencies[assetBundleName] = dependencies;
			for (int i = 0; i < dependencies.Length; i++)
			{
				LoadAssetBundleInternal(dependencies[i], false);
			}
		}

		/// <summary>
		/// Lets go of one hold on the bundle and on each of its dependencies; a bundle no load
		/// holds any more is unloaded.
		/// </summary>
		public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
		{
			UnloadAssetBundleInternal(assetBundleName, unloadAllLoadedObjects);
			string[] dependencies = null;
			if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
			{
				return;
			}
			for (int i = 0; i < dependencies.Length; i++)
			{
				UnloadAssetBundleInternal(dependencies[i], unloadAllLoadedObjects);
			}
			m_Dependencies.Remove(assetBundleName);
		}

		protected static void UnloadAssetBundleInternal(string assetBundleName, bool unloadAllLoadedObjects)
		{
			string error;
			LoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName, out error);
			if (bundle == null)
			{
				return;
			}
			if (--bundle.m_ReferencedCount == 0)
			{
				bundle.m_AssetBundle.Unload(unloadAllLoadedObjects);
				m_LoadedAssetBundles.Remove(assetBundleName);
			}
		}

		/// <summary>
		/// The variant of the bundle that the active variants ask for, or the first one; a bundle
		/// without variants keeps its name.
		/// </summary>
		public static string RemapVariantName(string assetBundleName)
		{
			if (!IsValid())
			{
				return assetBundleName;
			}
			string baseName = assetBundleName.Split('.')[0];
			List<string> variants;
			if (!I.assetVariants.TryGetValue(baseName, out variants) || variants.Count == 0)
			{
				return assetBundleName;
			}
			for (int n = 0; n < m_ActiveVariants.Length; n++)
			{
				for (int i = 0; i < variants.Count; i++)
				{
					string[] curSplit = variants[i].Split('.');
					if (curSplit.Length > 1 && curSplit[1] == m_ActiveVariants[n])
					{
						return variants[i];
					}
				}
			}
			return variants.Contains(assetBundleName) ? assetBundleName : variants[0];
		}

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type)
		{
			assetBundleName = RemapVariantName(assetBundleName);
			LoadAssetBundle(assetBundleName);
			AssetBundleLoadAssetOperation operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
			m_InProgressOperations.Add(operation);
			return operation;
		}

		public void SetAssetVariants(string assetBundleVariant)
		{
			string baseName = assetBundleVariant.Split('.')[0];
			List<string> variants;
			if (!assetVariants.TryGetValue(baseName, out variants))
			{
				variants = new List<string>();
				assetVariants.Add(baseName, variants);
			}
			if (!variants.Contains(assetBundleVariant))
			{
				variants.Add(assetBundleVariant);
			}
		}

		public void GetAssetHash128(string assetBundleName, out Hash128 hash128)
		{
			hash128 = m_AssetBundleManifest != null ? m_AssetBundleManifest.GetAssetBundleHash(assetBundleName) : default(Hash128);
		}

		public void GetAssetDependencies(string assetBundleName, out string[] dependencies)
		{
			dependencies = m_AssetBundleManifest != null ? m_AssetBundleManifest.GetAllDependencies(assetBundleName) : new string[0];
		}

		public void GetAssetDownloadURL(string assetBundleName, out string url)
		{
			url = m_BaseDownloadingURL + assetBundleName;
		}

		/// <summary>
		/// Whether the bundle of this hash is in the Unity cache, as last looked up.
		/// </summary>
		public void GetAssetCaching(string assetBundleName, out bool caching)
		{
			if (!assetCaching.TryGetValue(assetBundleName, out caching))
			{
				string url;
				Hash128 hash128;
				GetAssetDownloadURL(assetBundleName, out url);
				GetAssetHash128(assetBundleName, out hash128);
				SetAssetCaching(assetBundleName, url, hash128, out caching);
			}
		}

		public void SetAssetCaching(string assetBundleName, string url, Hash128 hash128, out bool caching)
		{
			caching = hash128.isValid && Caching.IsVersionCached(url, hash128);
			assetCaching[assetBundleName] = caching;
		}

		/// <summary>
		/// Records the bundle as cached, once it has been downloaded.
		/// </summary>
		public void SetAssetCaching(string assetBundleName)
		{
			assetCaching[assetBundleName] = true;
		}

		void Update()
		{
			// Finished downloads hand their bundle or error over.
			List<string> keysToRemove = new List<string>();
			foreach (KeyValuePair<string, WWW> keyValue in m_DownloadingWWWs)
			{
				WWW download = keyValue.Value;
				if (!download.isDone)
				{
					continue;
				}
				if (!string.IsNullOrEmpty(download.error))
				{
					m_DownloadingErrors[keyValue.Key] = string.Format("Failed downloading bundle {0} from {1}: {2}", keyValue.Key, download.url, download.error);
					keysToRemove.Add(keyValue.Key);
					continue;
				}
				AssetBundle bundle = download.assetBundle;
				if (bundle == null)
				{
					m_DownloadingErrors[keyValue.Key] = string.Format("{0} is not a valid asset bundle.", keyValue.Key);
					keysToRemove.Add(keyValue.Key);
					continue;
				}
				m_LoadedAssetBundles[keyValue.Key] = new LoadedAssetBundle(bundle);
				keysToRemove.Add(keyValue.Key);
			}
			for (int i = 0; i < keysToRemove.Count; i++)
			{
				m_DownloadingWWWs.Remove(keysToRemove[i]);
			}
			for (int i = 0; i < m_InProgressOperations.Count;)
			{
				if (!m_InProgressOperations[i].Update())
				{
					m_InProgressOperations.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
	}
}
