using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using AssetBundles;

/// <summary>
/// Loads bundles for the game and keeps them loaded under a cache key until that group is
/// unloaded. Assets and bundle scenes are taken from the loaded bundles.
/// </summary>
public class LoadManager : MonoBehaviour
{
    static LoadManager instance = null;

    public static LoadManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("LoadManager").AddComponent<LoadManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// The loading screen of scene changes.
    /// </summary>
    public LoadingProgressUI LoadSceneUI;

    // Cache key -> the bundles held under it.
    static Dictionary<string, List<string>> bundleGroups = new Dictionary<string, List<string>>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void Init()
    {
        if (LoadSceneUI == null)
        {
            LoadSceneUI = new GameObject("LoadSceneUI", typeof(RectTransform)).AddComponent<LoadingProgressUI>();
        }
        LoadSceneUI.transform.SetParent(transform, false);
        LoadSceneUI.gameObject.SetActive(false);
    }

    public static AssetBundleUpdate LoadAssetBundle(string[] assetBundles, string cacheKey, Action<AssetBundleUpdate, string[]> onCompleted)
    {
        return LoadAssetBundle(assetBundles, cacheKey, AssetBundleUpdate.IEDownloadFromNetYes, null, null, onCompleted);
    }

    /// <summary>
    /// Loads the bundles with their dependencies and holds them under cacheKey. onRequestDownload
    /// decides whether bundles missing from the cache are downloaded; without it they are. The
    /// returned updater can be yielded on until the load is done.
    /// </summary>
    public static AssetBundleUpdate LoadAssetBundle(string[] assetBundles, string cacheKey, Func<AssetBundleUpdate, IEnumerator> onRequestDownload, Action<AssetBundleUpdate, string[]> onAutoLoad, Action<AssetBundleUpdate, string[]> onUpdate, Action<AssetBundleUpdate, string[]> onCompleted)
    {
        AssetBundleUpdate update = AssetBundleUpdate.CreateUpdate(false);
        update.gameObject.name = "LoadManager.Update";
        update.transform.SetParent(Instance.transform, false);
        string key = update.GetNewRequestGuid();
        if (onRequestDownload != null)
        {
            update.OnNetRequestDownloadwork[key] = onRequestDownload;
        }
        else
        {
            update.downloadNetworkYes = true;
        }
        update.OnAutoLoad += (abu, request, argKey) =>
        {
            if (argKey == key && onAutoLoad != null)
            {
                onAutoLoad(abu, request);
            }
        };
        update.OnDownloadUpdate += (abu, request, argKey) =>
        {
            if (argKey == key && onUpdate != null)
            {
                onUpdate(abu, request);
            }
        };
        update.OnDownloadCompleted += (abu, request, argKey) =>
        {
            if (argKey != key)
            {
                return;
            }
            // The updater lets its bundles go once this returns; the group holds them on.
            HoldAssetBundles(cacheKey, request);
            if (onCompleted != null)
            {
                onCompleted(abu, request);
            }
            if (abu != null)
            {
                Destroy(abu.gameObject);
            }
        };
        update.LoadAssets(assetBundles, true, key);
        return update;
    }

    static void HoldAssetBundles(string cacheKey, string[] assetBundles)
    {
        List<string> group;
        if (!bundleGroups.TryGetValue(cacheKey, out group))
        {
            group = new List<string>();
            bundleGroups.Add(cacheKey, group);
        }
        for (int i = 0; i < assetBundles.Length; i++)
        {
            string bundleName = AssetBundleManager.RemapVariantName(assetBundles[i]);
            if (!group.Contains(bundleName))
            {
                AssetBundleManager.LoadAssetBundle(bundleName);
                group.Add(bundleName);
            }
        }
    }

    /// <summary>
    /// Lets go of the bundles held under cacheKey.
    /// </summary>
    public static void UnloadAssetBundleGroup(string cacheKey, bool unloadAllLoadedObjects)
    {
        List<string> group;
        if (!bundleGroups.TryGetValue(cacheKey, out group))
        {
            return;
        }
        bundleGroups.Remove(cacheKey);
        for (int i = 0; i < group.Count; i++)
        {
            AssetBundleManager.UnloadAssetBundle(group[i], unloadAllLoadedObjects);
        }
    }

    /// <summary>
    /// The asset from a loaded bundle as a plain Object (a prefab comes as its GameObject).
    /// </summary>
    public static UnityEngine.Object GetBundleAsset(string assetBundleName, string assetName)
    {
        return GetBundleAsset<UnityEngine.Object>(assetBundleName, assetName);
    }

    /// <summary>
    /// The asset from a loaded bundle, or null when the bundle is not loaded or lacks it.
    /// </summary>
    public static T GetBundleAsset<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
    {
        string error;
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(AssetBundleManager.RemapVariantName(assetBundleName), out error);
        if (bundle == null)
        {
            return null;
        }
        return bundle.m_AssetBundle.LoadAsset<T>(assetName);
    }

    /// <summary>
    /// Adds the scene of a loaded bundle to the open ones; null when the bundle is not loaded.
    /// </summary>
    public static AsyncOperation LoadBundleLevelAsync(string assetBundleName, string levelName)
    {
        string error;
        if (AssetBundleManager.GetLoadedAssetBundle(AssetBundleManager.RemapVariantName(assetBundleName), out error) == null)
        {
            return null;
        }
        return SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
    }

    public static void SetLoadUISetActive(bool active)
    {
        if (Instance.LoadSceneUI == null)
        {
            Instance.Init();
        }
        Instance.LoadSceneUI.gameObject.SetActive(active);
    }
}
