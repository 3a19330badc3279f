using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using AssetBundles;
using com.pelsalio.starutil;
using OldAPI;
using Server;
using Server.Net;
using UnityEngine;

/// <summary>
/// The program state a new process starts from, for engine tests that run the program after
/// others in the same process: the engine reset, and the game's static state on the start's path
/// put back as the program's own start finds it (the bundle tables and their in-progress flags,
/// the link to the last test's server with what came over it, the link's signal handlers, the
/// stores, the settings read). Every engine test's setup calls Start().
/// </summary>
static class Fresh
{
	// reaches AssetBundleUpdate's protected static state
	class Bundles : AssetBundleUpdate
	{
		public static void Reset()
		{
			IsInitialize = false;
			IsInInitialize = false;
			loadMsg = string.Empty;
			firstNetSize = 0;
			firstStreamingSize = 0;
			IsLoadLoadManager = false;
			doCachingMakeUsed = false;
			assetSizeDict = new Dictionary<string, int>();
			streamingAssets = new Dictionary<string, StreamingAssetBundle>();
			BundleRequestList = null;
			UsedAssetBundleInfo = new HashSet<string>();
			versionInfoList = null;
		}
	}

	const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;

	public static void Start()
	{
		Player.Reset();
		StarUtil.Reload();

		// the link to the server of an earlier test, and what it sent that was not handed out yet
		SocketServer.Close();
		NetChannels.link.Poll(message => { });
		// the callbacks of requests that earlier server never answered
		MainDispatcher.callbacks = new CallbackList();
		// signal handlers of objects gone with the reset; SocketController adds its own again once
		((IDictionary)typeof(SocketServer).GetField("handles", Static).GetValue(null)).Clear();
		typeof(SocketController).GetField("isLoadTip", Static).SetValue(null, false);

		Bundles.Reset();
		AssetBundleManager.ResetAssetBundleManagerInfo();
		((IDictionary)typeof(LoadManager).GetField("bundleGroups", Static).GetValue(null)).Clear();

		DataPort.Reset();
		// the cover has not started (its Start stops before clearing this when the account fails to load)
		Cover.isStart = false;
	}
}
