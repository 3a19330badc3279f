/*
 * Wraps LoadManager.LoadAssetBundle in three overloads: a single key becomes a one-element array,
 * and the callback either ignores or forwards the update object and string array that the loader
 * reports.
 */
using System;
using UnityEngine;
using AssetBundles;

public class AppLoad
{
	public static void LoadAsset(string assetKey, string cacheKey, Action onComplete)
	{
		LoadAsset(new string[] { assetKey }, cacheKey, onComplete);
	}

	public static void LoadAsset(string[] assetKey, string cacheKey, Action onComplete)
	{
		LoadManager.LoadAssetBundle(assetKey, cacheKey, (AssetBundleUpdate arg1, string[] arg2) =>
		{
			onComplete();
		});
	}

	public static void LoadAsset(string[] assetKey, string cacheKey, Action<AssetBundleUpdate, string[]> onComplete)
	{
		LoadManager.LoadAssetBundle(assetKey, cacheKey, (AssetBundleUpdate arg1, string[] arg2) =>
		{
			onComplete(arg1, arg2);
		});
	}
}
