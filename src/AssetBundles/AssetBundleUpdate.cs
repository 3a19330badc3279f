/*
 * Keeps a local cache of Unity asset bundles current and loads requested bundles through it.
 * IEInit runs once per initialization. It asks the server for the bundle base URL, reads the
 * version.txt hashes, the manifest, the request lists, bundle sizes and the StreamingAssets index,
 * then starts a background pass on the AssetBundleManager object that resolves the caching state
 * of every bundle. Each LoadAssets call starts IELoadAssets under a request key: it resolves
 * variants and dependencies, copies bundles whose StreamingAssets copy matches the manifest hash,
 * fetches the rest from the network after a confirmation callback, then loads everything while one
 * shared loop reports cache progress. The streaming and network loops share static tables keyed by
 * bundle name, and the key-indexed callbacks are dropped once every request has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;
using LitJson.Extend;
using com.pelsalio.starutil;
using System;
using UnityEngine.UI;
using System.Runtime.InteropServices;

using CielaSpike;

namespace AssetBundles
{
	/// <summary>
	/// Implements IEnumerator so a coroutine can yield the component itself: MoveNext returns true
	/// until State reaches Finsh, which RemoveRequestDict or IECheckLoadAssetEnd set once
	/// requestDict is empty. Current is always null, so each step just waits one frame.
	/// </summary>
	public class AssetBundleUpdate : MonoBehaviour, IEnumerator
	{
		/// <summary>
		/// ES2 key under which UsedAssetBundleInfo is checked with ES2.Exists and read with
		/// ES2.LoadHashSet as the last step of IEInit.
		/// </summary>
		public const string ASSETBUNDLEUSEDINFOPATH = "assetbundleinfo?tag=usedassetinfo&encrypt=true&password=ES2_PASSWORD_PLACEHOLDER";

		/// <summary>
		/// 加载数据结构
		/// </summary>
		public class WWWRefInfo
		{
			//www对应的bundleName的值
			public string bundleName = string.Empty;
			/// <summary>
			/// True when the streaming loop created the entry, false when the network loop did;
			/// each loop treats an entry owned by the other side differently.
			/// </summary>
			public bool isStreamingWWW = false;
			/// <summary>
			/// The live request for this bundle; both loops set it to null after disposing it, and
			/// a null www with no error text is read as a finished bundle.
			/// </summary>
			public UnityEngine.WWW www = null;

			//www对应的bundleName被请求下载的次数
			public int refCount = 1;
			//本地流加载下载的数量
			public int downloadStreamingSize = 0;
			//网络加载下载的数量
			public int downloadNetSize = 0;
			//网络加载的错误信息
			public string netError = null;
			//本地流加载的错误信息
			public string streamingError = null;
		}

		public static string loadMsg = string.Empty;
		/// <summary>
		/// Time.realtimeSinceStartup taken when IEInit starts the URL request and again after
		/// version.txt returns.
		/// </summary>
		public static float lastT = 0f;

		/// <summary>
		/// Base address of the first IEInit request; Awake replaces it with the SJSH_GGURL metadata
		/// value when that value is not the bracketed name literal.
		/// </summary>
		private string requestDownloadURL = ServerConfig.REQUEST_DOWNLOAD_URL;
		//ChannelID 默认为1
		public static int ChannelID = 1;

		public static int firstNetSize;
		public static int firstStreamingSize;

		/// <summary>
		/// Upper bound on background tasks in flight while IEInit and IEInitCheckAsset hand out
		/// batches.
		/// </summary>
		protected static int ThreadCount = 5;
		public static bool IsLoadLoadManager = false;
		/// <summary>
		/// Bytes: three times the summed size of every bundle in the manifest plus 314572800.
		/// IEInit computes it and IEInitCheckAsset applies it as the final cache limit.
		/// </summary>
		protected static long minCachingSize = 0;
		protected static long newCachingSize = 0;
		/// <summary>
		/// StreamingAssets bundle folder, ending in a slash so bundle names can be appended
		/// directly.
		/// </summary>
		protected static string streamingAssetPath = string.Empty;
		/// <summary>
		/// Set to false by IEInit when the local manifest cannot be read, which makes every size
		/// and load decision ignore streamingAssets.
		/// </summary>
		protected static bool useStreamingAssets = true;
		/// <summary>
		/// IEInitCheckAsset waits each frame until this and Caching.ready are both true before it
		/// does any work.
		/// </summary>
		public static bool doCachingMakeUsed = false;

		//资源大小字典
		protected static Dictionary<string, int> assetSizeDict = new Dictionary<string, int>();
		//使用stramming资源的目录
		protected static Dictionary<string, StreamingAssetBundle> streamingAssets = new Dictionary<string, StreamingAssetBundle>();

		/// <summary>
		/// Shared by the streaming and network loops: one entry per bundle being fetched, with
		/// refCount counting the requests holding it. An entry is removed when refCount drops to
		/// zero, while a failed entry keeps its error text so a later request reuses the failure
		/// instead of starting a new transfer.
		/// </summary>
		protected static Dictionary<string, WWWRefInfo> wwwRefInfoDict = new Dictionary<string, WWWRefInfo>();

		/// <summary>
		/// Names already handed to IEInitAssetManagerData. IEInit fills it with the start-up lists
		/// so IEInitCheckAsset skips those names; Dictionary.Add throws on a repeated name, so each
		/// name may be added once per initialization, and IEInit starts with a new dictionary.
		/// </summary>
		protected static Dictionary<string, bool> checkAssetDict = new Dictionary<string, bool>();

		/// <summary>
		/// Filled from the bundlerequestlist bundle during IEInit; GetBundleList searches it, so it
		/// must be loaded first.
		/// </summary>
		public static BundleRequestListScriptableObject[] BundleRequestList;
		/// <summary>
		/// Every bundle name IELoadAssets has queued for download; IEInit restores the set from ES2
		/// after initialization.
		/// </summary>
		public static HashSet<string> UsedAssetBundleInfo = new HashSet<string>();

		protected bool isInResetInit = false;

		public static NewVersionInofList versionInfoList = null;
		/// <summary>Start of a server reply that announces a new version ("H*" then the address to open).</summary>
		public const string optionCodeNewVersion = "H*";

		/// <summary>
		/// Current step of initialization or loading; IsDone and the IEnumerator members read it.
		/// </summary>
		protected AssetBundleUpdateState m_State;
		/// <summary>
		/// True while one IELoadAssets call runs the cache-progress loop; other calls wait on it,
		/// and OnEnable treats a leftover true value as a loop cut off by disabling.
		/// </summary>
		protected bool isInDownloadUpdate;
		/// <summary>
		/// Set by waiting IELoadAssets calls so the running progress loop makes at least one more
		/// pass and sees their new bundles; the loop clears it at the start of each pass.
		/// </summary>
		protected bool hasInDownloadUpdateBreake;
		protected string m_error = string.Empty;
		/// <summary>
		/// Reply text of the first IEInit request, passed to
		/// AssetBundleManager.SetSourceAssetBundleURL as the base of every later download.
		/// </summary>
		protected string downloadUrl = string.Empty;
		/// <summary>
		/// Request key to its resolved bundle list; RemoveRequestDict unloads a key's bundles and
		/// removes it, and an empty dictionary sets State to Finsh.
		/// </summary>
		protected Dictionary<string, string[]> requestDict = new Dictionary<string, string[]>();
		/// <summary>
		/// Bundle name to the bytes counted so far by the cache-progress loop; IELoadAssets adds
		/// entries at zero and the table is replaced when a load round completes.
		/// </summary>
		public Dictionary<string, int> RequestDownloadAssetSizeDict = new Dictionary<string, int>();


		/// <summary>
		/// True once IEInit has run to its end; the load coroutines wait on it unless
		/// ignoreInitialize is set.
		/// </summary>
		public static bool IsInitialize
		{
			get;
			protected set;
		}

		/// <summary>
		/// True while IEInit runs, so Awake of another component does not start a second
		/// initialization.
		/// </summary>
		protected static bool IsInInitialize
		{
			get;
			set;
		}

		/// <summary>
		/// When true, IELoadAssets and both download coroutines stop waiting for IsInitialize.
		/// </summary>
		public bool ignoreInitialize
		{
			get;
			set;
		}

		public AssetBundleUpdateState State
		{
			get { return m_State; }
		}

		public string Error
		{
			get { return m_error; }
			protected set { m_error = value; }
		}

		/// <summary>
		/// Sum of assetSizeDict sizes of the bundles tracked by the cache-progress loop, rebuilt on
		/// every pass.
		/// </summary>
		public int cacheTotalDownloadSize
		{
			get;
			set;
		}

		public int cacheCurrentDownloadSize
		{
			get;
			set;
		}

		private void Awake()
		{
			// Each metadata value replaces its default only when it differs from the bracketed
			// name literal; int.Parse throws if the channel value is not a number.
			string channelId = StarUtil.GetMeta("SJSH_Config", "SJSH_CHANNELID");
			if (channelId != "[SJSH_CHANNELID]")
			{
				ChannelID = int.Parse(channelId);
			}
			string requestUrl = StarUtil.GetMeta("SJSH_Config", "SJSH_GGURL");
			if (requestUrl != "[SJSH_GGURL]")
			{
				requestDownloadURL = requestUrl;
			}
			// The AssetBundleManager singleton must exist before IEInit and the check pass use it.
			if (!BaseISingleton<AssetBundleManager>.IsValid())
			{
				BaseISingleton<AssetBundleManager>.CreateInstance(true);
			}
			// IsInInitialize keeps a second component from starting IEInit while one is already
			// running.
			if (!IsInitialize && !IsInInitialize)
			{
				Init();
			}
		}

		private void OnEnable()
		{
			// Unity stops a component's coroutines when it is disabled, so a progress loop cut off
			// that way leaves isInDownloadUpdate true; this clears it and restarts every pending
			// request under its own key with cache checking and dependencies on.
			if (isInDownloadUpdate)
			{
				isInDownloadUpdate = false;
				// Iterates a copy because IELoadAssets runs synchronously until its first yield
				// and may assign requestDict[key], which would invalidate an enumerator over
				// requestDict itself.
				foreach (KeyValuePair<string, string[]> keyValue in new List<KeyValuePair<string, string[]>>(requestDict))
				{
					LoadAssets(keyValue.Value, true, true, keyValue.Key);
				}
			}
		}

		/// <summary>
		/// Clears both flags, the error and the manager state before restarting; the string-named
		/// StopCoroutine works because Init starts IEInit by the same name.
		/// </summary>
		public void ResetInit()
		{
			IsInitialize = false;
			IsInInitialize = false;
			m_error = string.Empty;
			loadMsg = string.Empty;
			AssetBundleManager.ResetAssetBundleManagerInfo();
			StopCoroutine("IEInit");
			Init();
		}

		public void Init()
		{
			// Started by string name so ResetInit and StopIEInit can stop it with
			// StopCoroutine("IEInit").
			StartCoroutine("IEInit");
		}

		public void StopIEInit()
		{
			StopCoroutine("IEInit");
		}

		/// <summary>
		/// Runs the start-up steps in order, each setting m_State first: bundle base URL,
		/// version.txt, manifest, request lists, bundle sizes, version list, caching state of the
		/// start-up bundles, cache limits, and the StreamingAssets index. Any failed step sets
		/// Error to a localized message and ends the coroutine.
		/// </summary>
		public System.Collections.IEnumerator IEInit()
		{
			if (!BaseISingleton<AssetBundleManager>.IsValid())
			{
				BaseISingleton<AssetBundleManager>.CreateInstance(true);
			}
			// A check pass left from an earlier initialization runs on the manager object, so it
			// is stopped there before checkAssetDict is replaced.
			if (initCheckAssetRoutine != null)
			{
				BaseISingleton<AssetBundleManager>.I.StopCoroutine(initCheckAssetRoutine);
				initCheckAssetRoutine = null;
			}
			checkAssetDict = new Dictionary<string, bool>();
			// Selects the current language ID as the single active variant before the manifest
			// variants are registered.
			AssetBundleManager.ActiveVariants = new string[] { LanguageConfig.ID.ToString() };
			IsInitialize = false;
			IsInInitialize = true;
			WWW req = null;
			// Each network step below allows maxTryTimes attempts: a failure with tryTimes below 3
			// loops again, and the third failure sets Error and ends the coroutine with
			// IsInInitialize still true, which ResetInit clears.
			int tryTimes = 0;
			int maxTryTimes = 3;
			yield return new WaitForEndOfFrame();
			BestHTTP.HTTPManager.ConnectTimeout = TimeSpan.FromSeconds(5);
			BestHTTP.HTTPManager.RequestTimeout = TimeSpan.FromSeconds(15);
			tryTimes = 0;
			while (true)
			{
				tryTimes++;
				UnityEngine.Debug.LogWarning(requestDownloadURL + "?channelid=" + ChannelID + "&version=" + Application.version);
				// The request carries ChannelID and the version code as query parameters; the
				// reply body becomes the bundle base URL.
				req = new WWW(requestDownloadURL + "?channelid=" + ChannelID + "&version=" + StarUtil.GetVersionCode());
				m_State = AssetBundleUpdateState.RequestDownloadURL;
				lastT = Time.realtimeSinceStartup;
				yield return req;
				loadMsg = string.Empty;
				if (req.error != null)
				{
					if (tryTimes < maxTryTimes)
					{
						continue;
					}
					Error = LanguageCoverData.GetCover(102, null, '#');
					yield break;
				}
				break;
			}
			downloadUrl = req.text;
			// A reply that opens with the new-version marker is stored whole in Error, and
			// initialization stops before any bundle URL is set.
			if (downloadUrl.StartsWith("H*"))
			{
				Error = downloadUrl;
				yield break;
			}
			AssetBundleManager.SetSourceAssetBundleURL(downloadUrl);
			BestHTTP.HTTPManager.ConnectTimeout = TimeSpan.FromSeconds(5);
			BestHTTP.HTTPManager.RequestTimeout = TimeSpan.FromSeconds(15);
			m_State = AssetBundleUpdateState.RequestBundleVersion;
			tryTimes = 0;
			while (true)
			{
				tryTimes++;
				req = new WWW(AssetBundleManager.BaseDownloadingURL + "version.txt");
				yield return req;
				lastT = Time.realtimeSinceStartup;
				loadMsg = string.Empty;
				if (req.error != null)
				{
					if (tryTimes < maxTryTimes)
					{
						continue;
					}
					Error = LanguageCoverData.GetCover(103, null, '#');
					UnityEngine.Debug.LogError(LanguageCoverData.GetCover(103, null, '#') + AssetBundleManager.BaseDownloadingURL + "version.txt");
					yield break;
				}
				break;
			}
			// version.txt holds a JSON string array; element 1 is the hash for assetbundleinfo and
			// element 2 the hash for newversionlist, so the array needs at least three entries.
			string[] md5s = null;
			try
			{
				md5s = JsonMapper.ToObject<string[]>(req.text);
			}
			catch
			{
				Error = LanguageCoverData.GetCover(104, null, '#');
				yield break;
			}
			m_State = AssetBundleUpdateState.RequestAssetBundleManagerInitialize;
			AssetBundleManager.SetSourceAssetBundleURL(downloadUrl);
			// Loads the platform manifest through AssetBundleManager; any download error text ends
			// initialization.
			AssetBundleLoadManifestOperation op1 = AssetBundleManager.Initialize(Utility.GetPlatformName());
			yield return StartCoroutine(op1);
			if (!string.IsNullOrEmpty(op1.DownloadingError))
			{
				Error = LanguageCoverData.GetCover(105, null, '#');
				yield break;
			}
			// Unloading with false drops the manifest bundle but keeps the objects already loaded
			// from it, which the next line reads through AssetBundleManifestObject.
			AssetBundleManager.UnloadAssetBundle(Utility.GetPlatformName(), false);
			string[] allAssetBundleVariant = AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundlesWithVariant();
			for (int i = 0; i < allAssetBundleVariant.Length; i++)
			{
				BaseISingleton<AssetBundleManager>.I.SetAssetVariants(allAssetBundleVariant[i]);
				// Yields a frame after every 1000 names (at i = 1000, 2000, and so on) so a large
				// manifest does not stall a single frame.
				if (i != 0 && i % 1000 == 0)
				{
					yield return null;
				}
			}
			allAssetBundleVariant = null;

			m_State = AssetBundleUpdateState.LoadBundleList;
			tryTimes = 0;
			string _bundleName = "bundlerequestlist";
			LoadedAssetBundle bundle;
			while (true)
			{
				tryTimes++;
				// Loads asset "0" of bundlerequestlist; on failure the recorded download error and
				// the bundle are cleared so the next attempt starts fresh.
				AssetBundleLoadAssetOperation op2 = AssetBundleManager.LoadAssetAsync(_bundleName, "0", typeof(BundleRequestListScriptableObject));
				yield return StartCoroutine(op2);
				string _error = string.Empty;
				bundle = AssetBundleManager.GetLoadedAssetBundle(_bundleName, out _error);
				if (bundle == null)
				{
					AssetBundleManager.DownloadingErrors.Remove(_bundleName);
					AssetBundleManager.UnloadAssetBundle(_bundleName, false);
					if (tryTimes < maxTryTimes)
					{
						continue;
					}
					Error = LanguageCoverData.GetCover(106, null, '#');
					yield break;
				}
				break;
			}
			// Reads every request list in the bundle, then unloads it with false so those objects
			// stay usable.
			BundleRequestList = bundle.m_AssetBundle.LoadAllAssets<BundleRequestListScriptableObject>();
			AssetBundleManager.UnloadAssetBundle(_bundleName, false);

			m_State = AssetBundleUpdateState.LoadAssetBundleInfo;
			tryTimes = 0;
			WWW www;
			while (true)
			{
				tryTimes++;
				// LoadFromCacheOrDownload with the version.txt hash reuses the cached copy while
				// that hash is unchanged; a missing bundle counts as a failure just like an error
				// text.
				www = WWW.LoadFromCacheOrDownload(AssetBundleManager.BaseDownloadingURL + "assetbundleinfo", Hash128.Parse(md5s[1]));
				yield return www;
				if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
				{
					www.Dispose();
					if (tryTimes < maxTryTimes)
					{
						continue;
					}
					Error = string.Format(LanguageCoverData.GetCover(107, null, '#'), (int)m_State);
					yield break;
				}
				break;
			}
			// assetSizeDict maps bundle name to size in bytes; the size sums elsewhere read it
			// with the indexer, which throws for a name missing from it.
			assetSizeDict = JsonMapper.ToObject<Dictionary<string, int>>(www.assetBundle.LoadAsset<TextAsset>("assetbundleinfo").text);
			www.assetBundle.Unload(true);
			www.Dispose();

			m_State = AssetBundleUpdateState.LoadVersionInfoList;
			tryTimes = 0;
			while (true)
			{
				tryTimes++;
				www = WWW.LoadFromCacheOrDownload(AssetBundleManager.BaseDownloadingURL + "newversionlist", Hash128.Parse(md5s[2]));
				yield return www;
				if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
				{
					www.Dispose();
					if (tryTimes < maxTryTimes)
					{
						continue;
					}
					Error = string.Format(LanguageCoverData.GetCover(108, null, '#'), (int)m_State);
					yield break;
				}
				break;
			}
			// versionInfoList is parsed from the newversionlist bundle with JsonUtility, then the
			// bundle and request are released.
			versionInfoList = JsonUtility.FromJson<NewVersionInofList>(www.assetBundle.LoadAsset<TextAsset>("newversionlist").text);
			www.assetBundle.Unload(true);
			www.Dispose();
			yield return null;

			// Lists "0" and "1" plus their dependencies, without repeats, are the start-up bundles
			// whose caching state is resolved before initialization ends.
			List<string> _asset1Temp = new List<string>(GetBundleList("0"));
			_asset1Temp.AddRange(GetBundleList("1"));
			string[] _asset1 = _asset1Temp.ToArray();
			_asset1 = CheckAssetDependencies(_asset1);
			_asset1 = RemoveSameRequest(_asset1);
			yield return null;
			m_State = AssetBundleUpdateState.InitAssetCaching;
			List<string> _asset = new List<string>();
			for (int i = 0; i < _asset1.Length; i++)
			{
				// While ThreadCount tasks are in flight, each is stepped with MoveNext and
				// finished ones are dropped. j then equals the remaining count, so with
				// ThreadCount 5 the wait ends once fewer than 4 remain, or after one more frame
				// when exactly 4 remain.
				while (tasks.Count >= ThreadCount)
				{
					int j = 0;
					for (j = 0; j < tasks.Count; j++)
					{
						if (!tasks[j].MoveNext())
						{
							tasks.RemoveAt(j);
							j--;
						}
					}
					if (tasks.Count == 0 || j < ThreadCount - 1)
					{
						break;
					}
					yield return null;
				}

				// Recorded before the batch runs so IEInitCheckAsset skips these names; the list
				// was deduplicated above, so Add meets no repeat here.
				checkAssetDict.Add(_asset1[i], true);
				_asset.Add(_asset1[i]);
				// Names go out in batches of 25, and the shorter last batch is sent when i reaches
				// the final index. Example: 60 names give batches of 25, 25 and 10.
				if (_asset.Count == 25)
				{
					List<string> __asset = _asset;
					Task task;
					// StartCoroutineAsync runs IEInitAssetManagerData as a Thread Ninja task and
					// hands back the Task used to track it.
					this.StartCoroutineAsync(IEInitAssetManagerData(__asset), out task);
					tasks.Add(task);
					_asset = new List<string>();
				}
				else if (i == _asset1.Length - 1)
				{
					List<string> __asset = _asset;
					Task task;
					this.StartCoroutineAsync(IEInitAssetManagerData(__asset), out task);
					tasks.Add(task);
				}
			}
			// i-- then i++ leaves i at 0, so each pass waits on the first task and removes it
			// until the list is empty.
			for (int i = 0; i < tasks.Count; i--, i++)
			{
				yield return StartCoroutine(tasks[i].Wait());
				tasks.RemoveAt(i);
			}

			// Every bundle in the manifest feeds the cache-size estimate and the background check
			// pass.
			string[] _allAsset = AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundles();
			yield return null;
			_allAsset = CheckAssetBestVariant(_allAsset);
			yield return null;
			_allAsset = RemoveSameRequest(_allAsset);
			yield return null;
			minCachingSize = 0;
			for (int i = 0; i < _allAsset.Length; i++)
			{
				minCachingSize += assetSizeDict[_allAsset[i]];
			}
			// Example: bundles totalling 104857600 bytes give 3 × 104857600 + 314572800 =
			// 629145600 as minCachingSize, and twice that, 1258291200, as the disk limit while the
			// check pass runs.
			minCachingSize = minCachingSize * 3 + 314572800;
			Caching.maximumAvailableDiskSpace = minCachingSize * 2;
			UnityEngine.Debug.LogWarningFormat("minCachingSize ::: {0} M", minCachingSize / 1024 / 1024);
			UnityEngine.Debug.LogWarningFormat("maximumAvailableDiskSpace ::: {0} M", Caching.maximumAvailableDiskSpace / 1024 / 1024);
			// The check pass runs on the AssetBundleManager object, so it keeps going after this
			// coroutine ends or this component is disabled; the field keeps it so a later IEInit
			// can stop it.
			initCheckAssetRoutine = IEInitCheckAsset(_allAsset, minCachingSize);
			BaseISingleton<AssetBundleManager>.I.StartCoroutine(initCheckAssetRoutine);
			yield return null;

			useStreamingAssets = true;
			m_State = AssetBundleUpdateState.LoadStreamingAssetInfo;
			streamingAssetPath = AssetBundleManager.GetStreamingAssetsPath() + "/AssetBundles/";
			// A missing local manifest only logs and turns off useStreamingAssets; it does not
			// fail initialization.
			www = new WWW(streamingAssetPath + "manifest");
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				UnityEngine.Debug.LogFormat(LanguageCoverData.GetCover(109, null, '#'), www.url, www.error);
				useStreamingAssets = false;
			}
			if (useStreamingAssets)
			{
				AssetBundle _assetBundle = www.assetBundle;
				AssetBundleManifest manifest = _assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
				www.Dispose();
				// The bundleinfo request uses the hash from the local manifest, read before that
				// manifest bundle is unloaded.
				www = WWW.LoadFromCacheOrDownload(streamingAssetPath + "bundleinfo", manifest.GetAssetBundleHash("bundleinfo"));
				_assetBundle.Unload(true);
				yield return www;
				if (!string.IsNullOrEmpty(www.error))
				{
					Error = string.Format(LanguageCoverData.GetCover(110, null, '#'), (int)m_State);
					yield break;
				}
				TextAsset textAsset = www.assetBundle.LoadAsset<TextAsset>("StreamingAssetsBundleInfo");
				StreamingAssetBundleInfo streamAssetInfo = JsonUtility.FromJson<StreamingAssetBundleInfo>(textAsset.text);
				for (int i = 0; i < streamAssetInfo.bundles.Count; i++)
				{
					// Indexed by bundle name, so a repeated name keeps its last entry.
					streamingAssets[streamAssetInfo.bundles[i].name] = streamAssetInfo.bundles[i];
				}
				www.Dispose();
			}
			else
			{
				www.Dispose();
			}
			// Waiting loads continue from their next frame once this is true.
			IsInitialize = true;
			IsInInitialize = false;
			if (ES2.Exists(ASSETBUNDLEUSEDINFOPATH))
			{
				UsedAssetBundleInfo = ES2.LoadHashSet<string>(ASSETBUNDLEUSEDINFOPATH);
			}
		}

		/// <summary>
		/// Computes the bytes a request would fetch, split between StreamingAssets and network,
		/// using the same choice IELoadAssets makes but queuing nothing. With checkCaching only
		/// uncached bundles are counted. A bundle counts as streaming when its local hash equals
		/// the manifest hash and either checkCaching is set or it is not cached; otherwise its size
		/// counts as network. Example: uncached a of 3145728 bytes with a matching local copy and b
		/// of 5242880 bytes with none give streamingSize 3145728 and netSize 5242880.
		/// </summary>
		public void GetSizeForDown(string[] request, bool checkCaching, bool loadDependencies, out int netSize, out int streamingSize)
		{
			netSize = 0;
			streamingSize = 0;
			// Rewrites request in place with the preferred variant names.
			request = CheckAssetBestVariant(request);
			string[] _depends = new string[0];
			string _error = string.Empty;
			if (request != null && request.Length > 0)
			{
				if (loadDependencies)
				{
					_depends = CheckAssetDependencies(request);
				}
				else
				{
					_depends = RemoveSameRequest(request);
				}
				string[] networkDownload = null;
				if (checkCaching)
				{
					//获取需要下载的asset
					networkDownload = CheckAssetBundleVersion(_depends);
				}
				else
				{
					networkDownload = new string[_depends.Length];
					_depends.CopyTo(networkDownload, 0);
				}
				Dictionary<string, int> cachingSizeDict = new Dictionary<string, int>();
				if (networkDownload.Length > 0)
				{
					Hash128 hash128 = default(Hash128);
					bool caching = false;
					bool isStreamDown = false;
					for (int i = 0; i < networkDownload.Length; i++)
					{
						isStreamDown = false;
						//判断取bundle是不是使用streaming asset bundle
						if (useStreamingAssets && streamingAssets.ContainsKey(networkDownload[i]))
						{
							Hash128 has128_1 = Hash128.Parse(streamingAssets[networkDownload[i]].hash128);
							BaseISingleton<AssetBundleManager>.I.GetAssetHash128(networkDownload[i], out hash128);
							BaseISingleton<AssetBundleManager>.I.GetAssetCaching(networkDownload[i], out caching);
							//判断资源是否可用 已缓存或者streaming中的hash相等
							if (has128_1.Equals(hash128))
							{
								if (checkCaching || !caching)
								{
									isStreamDown = true;
									// cachingSizeDict stops a repeated streaming bundle from being
									// counted twice.
									if (!cachingSizeDict.ContainsKey(networkDownload[i]))
									{
										streamingSize = streamingSize + assetSizeDict[networkDownload[i]];
										cachingSizeDict.Add(networkDownload[i], 0);
									}
								}
							}
						}
						if (!isStreamDown)
						{
							// Names missing from assetSizeDict add nothing to netSize.
							if (assetSizeDict.ContainsKey(networkDownload[i]))
							{
								netSize = netSize + assetSizeDict[networkDownload[i]];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Background tasks started by IEInit; OnDestroy cancels them.
		/// </summary>
		private List<Task> tasks = new List<Task>();

		/// <summary>
		/// Resolves the caching state of every manifest bundle IEInit did not already handle and
		/// marks cached ones as used, spread over frames and at most about ThreadCount background
		/// tasks at a time.
		/// </summary>
		private static IEnumerator IEInitCheckAsset(string[] assets, long cachingSize)
		{
			while (!doCachingMakeUsed || !Caching.ready)
			{
				yield return null;
			}
			List<string> temp1 = new List<string>();
			for (int i = 0; i < assets.Length; i++)
			{
				if (i != 0 && i % 1000 == 0)
				{
					yield return null;
				}
				if (!checkAssetDict.ContainsKey(assets[i]))
				{
					temp1.Add(assets[i]);
				}
			}
			// Only names missing from checkAssetDict remain; example: 3000 manifest names with 200
			// handled at start-up leave 2800.
			assets = temp1.ToArray();
			temp1 = null;
			yield return null;
			List<string> _asset1 = new List<string>();
			List<string> _asset2 = new List<string>();
			for (int i = 0; i < assets.Length; i++)
			{
				while (checkAssetTasks.Count >= ThreadCount)
				{
					int j = 0;
					for (j = 0; j < checkAssetTasks.Count; j++)
					{
						if (!checkAssetTasks[j].MoveNext())
						{
							checkAssetTasks.RemoveAt(j);
							j--;
						}
					}
					if (checkAssetTasks.Count == 0 || j < ThreadCount - 1)
					{
						break;
					}
					yield return null;
				}
				// _asset1 takes only names not yet in checkAssetDict and feeds the caching-state
				// batches; _asset2 takes every name and feeds the mark-as-used batches.
				if (!checkAssetDict.ContainsKey(assets[i]))
				{
					_asset1.Add(assets[i]);
				}
				_asset2.Add(assets[i]);
				checkAssetDict.Add(assets[i], true);
				// Both lists go out in batches of 5, and the final index flushes whatever is left
				// in each.
				if (_asset1.Count == 5)
				{
					List<string> __asset = _asset1;
					Task task;
					BaseISingleton<AssetBundleManager>.I.StartCoroutineAsync(IEInitAssetManagerData(__asset), out task);
					checkAssetTasks.Add(task);
					_asset1 = new List<string>();
				}
				if (_asset2.Count == 5)
				{
					List<string> __asset = _asset2;
					Task task;
					BaseISingleton<AssetBundleManager>.I.StartCoroutineAsync(IECachingMarkAsUsed(__asset), out task);
					checkAssetTasks.Add(task);
					_asset2 = new List<string>();
				}
				if (i == assets.Length - 1)
				{
					if (_asset1.Count > 0)
					{
						List<string> __asset = _asset1;
						Task task;
						BaseISingleton<AssetBundleManager>.I.StartCoroutineAsync(IEInitAssetManagerData(__asset), out task);
						checkAssetTasks.Add(task);
					}
					if (_asset2.Count > 0)
					{
						List<string> __asset = _asset2;
						Task task;
						BaseISingleton<AssetBundleManager>.I.StartCoroutineAsync(IECachingMarkAsUsed(__asset), out task);
						checkAssetTasks.Add(task);
					}
				}
			}
			// Same drain as in IEInit: i stays 0, so the first task is awaited and removed until
			// none remain.
			for (int i = 0; i < checkAssetTasks.Count; i--, i++)
			{
				yield return BaseISingleton<AssetBundleManager>.I.StartCoroutine(checkAssetTasks[i].Wait());
				checkAssetTasks.RemoveAt(i);
			}

			// The limit drops from the doubled value IEInit set to minCachingSize once all batches
			// finish.
			Caching.maximumAvailableDiskSpace = cachingSize;
			Debug.LogWarningFormat("缓存空间:::{0}M  剩余:::{1}M  使用:::{2}M", (Caching.maximumAvailableDiskSpace / 1024 / 1024), (Caching.spaceFree / 1024 / 1024), Caching.spaceOccupied / 1024 / 1024);
		}


		/// <summary>
		/// Serializes the batch workers so their calls into AssetBundleManager do not overlap.
		/// </summary>
		private static object lockTaskObj = new object();
		private static IEnumerator initCheckAssetRoutine;
		/// <summary>
		/// Tasks of the check pass; static because IEInitCheckAsset is static and runs on the
		/// manager object.
		/// </summary>
		internal static List<Task> checkAssetTasks = new List<Task>();

		/// <summary>
		/// For each name, asks the manager for its dependencies, hash and download URL, then calls
		/// SetAssetCaching with that URL and hash, which reports the caching state through caching.
		/// </summary>
		private static IEnumerator IEInitAssetManagerData(List<string> assets)
		{
			bool caching = false;
			// Ninja.JumpToUnity moves the rest of this task onto Unity's main thread, where the
			// manager and cache calls are made.
			yield return Ninja.JumpToUnity;
			lock (lockTaskObj)
			{
				for (int i = 0; i < assets.Count; i++)
				{
					string[] dependencies = null;
					BaseISingleton<AssetBundleManager>.I.GetAssetDependencies(assets[i], out dependencies);
					Hash128 hash128;
					BaseISingleton<AssetBundleManager>.I.GetAssetHash128(assets[i], out hash128);
					string url;
					BaseISingleton<AssetBundleManager>.I.GetAssetDownloadURL(assets[i], out url);
					BaseISingleton<AssetBundleManager>.I.SetAssetCaching(assets[i], url, hash128, out caching);
				}
			}
			yield return null;
		}

		/// <summary>
		/// Calls Caching.MarkAsUsed with the URL and hash of each name the manager reports as
		/// cached, which refreshes that cache entry's last-used time.
		/// </summary>
		private static IEnumerator IECachingMarkAsUsed(List<string> assets)
		{
			yield return Ninja.JumpToUnity;
			bool caching = false;
			lock (lockTaskObj)
			{
				for (int i = 0; i < assets.Count; i++)
				{
					BaseISingleton<AssetBundleManager>.I.GetAssetCaching(assets[i], out caching);
					if (caching)
					{
						Hash128 hash128;
						BaseISingleton<AssetBundleManager>.I.GetAssetHash128(assets[i], out hash128);
						string url;
						BaseISingleton<AssetBundleManager>.I.GetAssetDownloadURL(assets[i], out url);
						Caching.MarkAsUsed(url, hash128);
					}
				}
			}

			yield return null;
		}

		/// <summary>
		/// Returns, in input order and without repeats, the names the manager reports as not
		/// cached; names whose hash is invalid are logged and dropped. Example: [a, b, a, x] with b
		/// cached and x unknown gives [a].
		/// </summary>
		public static string[] CheckAssetBundleVersion(string[] assetNames)
		{
			List<string> _assetNames = new List<string>();
			Dictionary<string, int> _assetNameDict = new Dictionary<string, int>();
			int temp = 0;
			Hash128 hash128;
			bool caching = false;
			for (int n = 0; n < assetNames.Length; n++)
			{
				if (!_assetNameDict.TryGetValue(assetNames[n], out temp))
				{
					BaseISingleton<AssetBundleManager>.I.GetAssetCaching(assetNames[n], out caching);
					if (!caching)
					{
						BaseISingleton<AssetBundleManager>.I.GetAssetHash128(assetNames[n], out hash128);
						if (hash128.isValid)
						{
							_assetNames.Add(assetNames[n]);
							_assetNameDict.Add(assetNames[n], 0);
						}
						else
						{
							UnityEngine.Debug.LogError("加载未知资源:::" + assetNames[n]);
						}
					}
				}
			}
			return _assetNames.ToArray();
		}

		/// <summary>
		/// OnDownloadUpdate is raised on every pass of the cache-progress loop, OnAutoLoad and
		/// OnDownloadCompleted once a request has loaded; IECheckLoadAssetEnd clears all of them
		/// when requestDict empties.
		/// </summary>
		public event System.Action<AssetBundleUpdate, string[], string> OnDownloadUpdate;
		public event System.Action<AssetBundleUpdate, string[], string> OnAutoLoad;
		public event System.Action<AssetBundleUpdate, string[], string> OnDownloadCompleted;

		/// <summary>
		/// Overwrites each element with its remapped variant name and returns the same array, so
		/// the caller's array changes too; null comes back as null.
		/// </summary>
		public static string[] CheckAssetBestVariant(string[] assets)
		{
			if (assets == null)
			{
				return null;
			}
			for (int i = 0; i < assets.Length; i++)
			{
				assets[i] = AssetBundleManager.RemapVariantName(assets[i]);
			}
			return assets;
		}

		/// <summary>
		/// The overloads default checkCaching and loadDependencies to true.
		/// </summary>
		public string LoadAssets(string request, string key = "")
		{
			return LoadAssets(request, true, key);
		}

		public string LoadAssets(string request, bool checkCaching, string key = "")
		{
			return LoadAssets(new string[] { request }, checkCaching, true, key);
		}

		public string LoadAssets(string[] request, string key = "")
		{
			return LoadAssets(request, true, true, key);
		}

		public string LoadAssets(string[] request, bool checkCaching, string key = "")
		{
			return LoadAssets(request, checkCaching, true, key);
		}

		/// <summary>
		/// An empty key gets a new GUID, and the coroutine starts before the key is returned. When
		/// initialization is done it can reach OnNetCompletedDownload before its first yield, so
		/// callbacks keyed by a caller-chosen key must be registered before this call.
		/// </summary>
		public string LoadAssets(string[] request, bool checkCaching, bool loadDependencies, string key = "")
		{
			if (string.IsNullOrEmpty(key))
			{
				key = GetNewRequestGuid();
			}
			StartCoroutine(IELoadAssets(key, request, checkCaching, loadDependencies));
			return key;
		}

		private float m_cacheProgress;

		/// <summary>
		/// With nothing tracked it reports 0 until State is Finsh and 1 after.
		/// </summary>
		public float cacheProgress
		{
			get
			{
				if (cacheTotalDownloadSize > 0)
				{
					return m_cacheProgress;
				}
				else
				{
					if (State != AssetBundleUpdateState.Finsh)
					{
						return 0;
					}
					else
					{
						return 1;
					}
				}
			}
		}

		public int streamingTotalDownloadSize
		{
			get;
			set;
		}

		public int streamingCurrentDownloadSize
		{
			get;
			set;
		}

		public float streamingProgress
		{
			get;
			private set;
		}

		/// <summary>
		/// Queue of bundles to copy from StreamingAssets into the cache; IELoadAssets appends and
		/// the streaming loop takes from index 0.
		/// </summary>
		protected List<string> m_StreamingDownloadWaiting = new List<string>();

		public List<string> StreamingDownloadWaiting { get { return m_StreamingDownloadWaiting; } }

		/// <summary>
		/// Bundle to bytes counted so far; its keys also define streamingTotalDownloadSize and mark
		/// a bundle as already queued.
		/// </summary>
		protected Dictionary<string, int> m_StreamingDownloadSize = new Dictionary<string, int>();

		public Dictionary<string, int> StreamingDownloadSize { get { return m_StreamingDownloadSize; } }

		protected Dictionary<string, WWW> m_StreamingDownloadingWWWs = new Dictionary<string, WWW>();

		public Dictionary<string, WWW> StreamingDownloadingWWWs { get { return m_StreamingDownloadingWWWs; } }

		protected List<string> m_StreamingClompletedDownloadWWWs = new List<string>();

		public List<string> StreamingClompletedDownloadWWWs { get { return m_StreamingClompletedDownloadWWWs; } }

		protected Dictionary<string, string> m_StreamingDownloadingErrors = new Dictionary<string, string>();

		/// <summary>
		/// True while a streaming run is active; another call waits for it instead of starting a
		/// second run.
		/// </summary>
		public bool isInStreamingDoloading = false;

		/// <summary>
		/// Invoked once when a streaming run ends, then set to null.
		/// </summary>
		public System.Action<AssetBundleUpdate> OnStremaingCompletedDownload;
		public System.Func<ITestingUI> CreateStreamingAssetUI;

		/// <summary>
		/// Keys of IELoadAssets calls whose network step has not finished; the cache-progress loop
		/// skips its passes while any remain.
		/// </summary>
		protected List<string> newNetDownloadRequest = new List<string>();

		protected List<string> m_NetDownloadWaiting = new List<string>();

		public List<string> NetDownloadWaiting { get { return m_NetDownloadWaiting; } }

		protected Dictionary<string, WWW> m_NetDownloadingWWWs = new Dictionary<string, WWW>();

		protected List<string> m_NetClompletedDownloadWWWs = new List<string>();

		protected Dictionary<string, string> m_NetDownloadingErrors = new Dictionary<string, string>();

		public Dictionary<string, string> NetDownloadingErrors { get { return m_NetDownloadingErrors; } }

		/// <summary>
		/// Bundle to bytes received; its keys also mark a bundle as queued so it is not added
		/// twice.
		/// </summary>
		protected Dictionary<string, int> m_NetDownloadingSize = new Dictionary<string, int>();

		/// <summary>
		/// Copy of downloadNetworkYes taken right after the confirmation callback ran.
		/// </summary>
		public bool networkDownload = false;
		/// <summary>
		/// Read by the network step as consent. The callback in OnNetRequestDownloadwork sets it
		/// (IEDownloadFromNetYes and IEDownloadFromNetNo do so directly), and the step sets it to
		/// true itself when nothing is waiting.
		/// </summary>
		public bool downloadNetworkYes = false;
		public bool isInNetDoloading = false;
		/// <summary>
		/// Bytes of bundles queued for the network by the current IELoadAssets call, plus failed
		/// streaming bundles moved to the network.
		/// </summary>
		public int newDownloadFromNetworkSize = 0;
		/// <summary>
		/// Bytes per second, from the growth of currentNetDownloadSize over half-second windows.
		/// </summary>
		public int netDownloadSpeed = 0;
		protected float lastNetDownloadSpeedTime = 0;
		/// <summary>
		/// True once the speed has stayed at zero for more than 10 seconds; while set, every
		/// in-flight network request is treated as failed.
		/// </summary>
		public bool netDownloadSpeedError = false;
		public int lastNetDownloadSize = 0;
		public float lastNetDownloadSizeTime = 0;
		public int currentNetDownloadSize = 0;
		public int totalNetDownloadSize = 0;
		public float netProgress = 0;

		public event System.Action<AssetBundleUpdate> OnDownloadNetWWWsError;

		/// <summary>
		/// Set by an OnDownloadNetWWWsError handler to let the network loop go on; the loop clears
		/// it before and after waiting.
		/// </summary>
		public bool downloadNetErrorWWWs { get; set; }

		/// <summary>
		/// Moves every failed bundle back to the waiting queue and resets the speed counters so the
		/// 10-second zero-speed timer restarts; bytes already recorded in m_NetDownloadingSize stay
		/// as they were.
		/// </summary>
		public void DownloadErrorNetWWWs()
		{
			netDownloadSpeed = 0;
			lastNetDownloadSize = 0;
			lastNetDownloadSizeTime = Time.time;
			lastNetDownloadSpeedTime = Time.time;
			string[] errorKeys = new string[m_NetDownloadingErrors.Count];
			m_NetDownloadingErrors.Keys.CopyTo(errorKeys, 0);
			m_NetDownloadingErrors = new Dictionary<string, string>();
			for (int i = 0; i < errorKeys.Length; i++)
			{
				m_NetDownloadWaiting.Add(errorKeys[i]);
			}
		}

		/// <summary>
		/// Copies the queued StreamingAssets bundles into the cache through a small pool of WWW
		/// requests, updating streamingProgress each frame; bundles that fail move to the network
		/// queue at the end.
		/// </summary>
		public System.Collections.IEnumerator IEDownloadStreamingAssetBundle()
		{
			while (!IsInitialize && !ignoreInitialize)
			{
				yield return null;
			}
			streamingTotalDownloadSize = 0;
			// The total covers every key of m_StreamingDownloadSize, including bundles queued by
			// other requests.
			foreach (var _key in m_StreamingDownloadSize.Keys)
			{
				streamingTotalDownloadSize += assetSizeDict[_key];
			}
			// A call made while another run is active only waits; the running loop also drains
			// names added to the shared queue meanwhile.
			if (isInStreamingDoloading)
			{
				while (isInStreamingDoloading)
				{
					yield return null;
				}
			}
			else
			{
				isInStreamingDoloading = true;

				string url = null;
				m_State = AssetBundleUpdateState.StreamingDownload;
				if (useTestingStreamingAssetUI && m_StreamingDownloadWaiting.Count > 0 && testingStreamingAssetUI == null)
				{
					if (CreateStreamingAssetUI == null)
					{
						CreateStreamingAssetUI = UpdateTestingUI.CreateTestingStreamingAssetUI;
					}
					testingStreamingAssetUI = CreateStreamingAssetUI();
				}
				if (testingStreamingAssetUI != null)
				{
					StartCoroutine(testingStreamingAssetUI.DownloadStreamingAsset(this));
				}
				// Up to maxCount (2) copies run at once. Past the first, a bundle starts only
				// while the in-flight sizes plus its own stay below maxSize, 20971520 bytes.
				// Example: a 15728640-byte copy in flight and an 8388608-byte bundle next give
				// 24117248, so that bundle waits.
				int minCount = 1;
				int maxCount = 2;
				int maxSize = 20971520;
				int downloadingSize = 0;
				while (m_StreamingDownloadWaiting.Count > 0 || m_StreamingDownloadingWWWs.Count > 0)
				{
					while (m_StreamingDownloadingWWWs.Count < maxCount && m_StreamingDownloadWaiting.Count > 0)
					{
						downloadingSize += assetSizeDict[m_StreamingDownloadWaiting[0]];
						if (m_StreamingDownloadingWWWs.Count < minCount || downloadingSize < maxSize)
						{
							WWWRefInfo _wwwRefInfo;
							// An existing shared entry is reused: a streaming entry lends its
							// request or its recorded error, while an entry owned by the network
							// loop is recorded as an error so the bundle ends up in the network
							// queue.
							if (wwwRefInfoDict.TryGetValue(m_StreamingDownloadWaiting[0], out _wwwRefInfo))
							{
								if (_wwwRefInfo.isStreamingWWW)
								{
									_wwwRefInfo.refCount++;
									if (string.IsNullOrEmpty(_wwwRefInfo.streamingError))
									{
										m_StreamingDownloadingWWWs.Add(m_StreamingDownloadWaiting[0], _wwwRefInfo.www);
									}
									else
									{
										m_StreamingDownloadingErrors.Add(m_StreamingDownloadWaiting[0], _wwwRefInfo.streamingError);
									}
								}
								else
								{
									_wwwRefInfo.refCount++;
									m_StreamingDownloadingErrors.Add(m_StreamingDownloadWaiting[0], m_StreamingDownloadWaiting[0] + "  :::  Net In Downloading!!");
								}
							}
							else
							{
								url = streamingAssetPath + m_StreamingDownloadWaiting[0];
								Hash128 hash128;
								BaseISingleton<AssetBundleManager>.I.GetAssetHash128(m_StreamingDownloadWaiting[0], out hash128);
								// A CRC of 0 skips the CRC check; the low thread priority keeps
								// the copy from competing with other loading.
								WWW _www = WWW.LoadFromCacheOrDownload(url, hash128, 0);
								_www.threadPriority = UnityEngine.ThreadPriority.Low;
								m_StreamingDownloadingWWWs.Add(m_StreamingDownloadWaiting[0], _www);
								wwwRefInfoDict.Add(m_StreamingDownloadWaiting[0], new WWWRefInfo() { bundleName = m_StreamingDownloadWaiting[0], isStreamingWWW = true, www = _www, refCount = 1 });
							}
							m_StreamingDownloadWaiting.RemoveAt(0);
						}
						else
						{
							break;
						}
					}
					// downloadingSize is rebuilt below from the copies still in progress only.
					downloadingSize = 0;
					List<string> keysToRemove = new List<string>();
					foreach (KeyValuePair<string, WWW> keyValue in m_StreamingDownloadingWWWs)
					{
						// Reads the request from the shared entry rather than the dictionary
						// value, since another loop may already have disposed it and set it to
						// null.
						WWW download = wwwRefInfoDict[keyValue.Key].www;
						if (download == null)
						{
							if (wwwRefInfoDict[keyValue.Key].isStreamingWWW)
							{
								if (string.IsNullOrEmpty(wwwRefInfoDict[keyValue.Key].streamingError))
								{
									m_StreamingClompletedDownloadWWWs.Add(keyValue.Key);
									keysToRemove.Add(keyValue.Key);
								}
								else
								{
									m_StreamingDownloadingErrors.Add(keyValue.Key, wwwRefInfoDict[keyValue.Key].streamingError);
									keysToRemove.Add(keyValue.Key);
								}
							}
							else
							{
								m_StreamingDownloadingErrors.Add(keyValue.Key, keyValue.Key + "  :::  Net In Downloading!!");
								keysToRemove.Add(keyValue.Key);
							}
						}
						else if (!string.IsNullOrEmpty(download.error))
						{
							m_StreamingDownloadingErrors.Add(keyValue.Key, string.Format("Failed downloading bundle {0} from {1}  Error: {2}", keyValue.Key, download.url, download.error));
							keysToRemove.Add(keyValue.Key);
							UnityEngine.Debug.LogError(m_StreamingDownloadingErrors[keyValue.Key]);
						}
						else if (download.isDone)
						{
							AssetBundle bundle = download.assetBundle;
							// A finished copy without a bundle is logged but still counted as
							// completed.
							if (bundle == null)
							{
								m_StreamingClompletedDownloadWWWs.Add(keyValue.Key);
								keysToRemove.Add(keyValue.Key);
								UnityEngine.Debug.LogErrorFormat("{0} LoadFromStreaming Asset Bundle is Null", keyValue.Key);
							}
							else
							{
								// The bundle is only wanted in the cache, so it is unloaded with
								// its objects right after the manager records it as cached.
								BaseISingleton<AssetBundleManager>.I.SetAssetCaching(keyValue.Key);
								bundle.Unload(true);
								wwwRefInfoDict[keyValue.Key].www.Dispose();
								wwwRefInfoDict[keyValue.Key].www = null;
								m_StreamingClompletedDownloadWWWs.Add(keyValue.Key);
								keysToRemove.Add(keyValue.Key);
							}
						}
						else
						{
							// In-progress bytes are the bundle size times WWW progress; example:
							// 4000000 bytes at progress 0.25 give 1000000.
							int _totalSize = assetSizeDict[keyValue.Key];
							int _size = (int)(_totalSize * download.progress);
							wwwRefInfoDict[keyValue.Key].downloadStreamingSize = _size;
							m_StreamingDownloadSize[keyValue.Key] = _size;
							downloadingSize += _totalSize;
						}
					}
					foreach (var key in keysToRemove)
					{
						m_StreamingDownloadingWWWs.Remove(key);
						if (wwwRefInfoDict[key].isStreamingWWW)
						{
							if (wwwRefInfoDict[key].www != null)
							{
								if (!m_StreamingDownloadingErrors.ContainsKey(key))
								{
									if (wwwRefInfoDict[key].www.assetBundle != null)
									{
										wwwRefInfoDict[key].www.assetBundle.Unload(true);
									}
								}
								wwwRefInfoDict[key].www.Dispose();
								wwwRefInfoDict[key].www = null;
							}
							// A finished or failed streaming bundle counts at full size toward
							// streaming progress.
							m_StreamingDownloadSize[key] = assetSizeDict[key];
						}
						// Failed entries keep their reference and take the error text, so the
						// hand-over to the network below can release them; others drop one
						// reference.
						if (!m_StreamingDownloadingErrors.ContainsKey(key))
						{
							wwwRefInfoDict[key].refCount--;
							if (wwwRefInfoDict[key].refCount <= 0)
							{
								wwwRefInfoDict.Remove(key);
							}
						}
						else
						{
							wwwRefInfoDict[key].streamingError = m_StreamingDownloadingErrors[key];
						}
					}
					streamingCurrentDownloadSize = 0;
					foreach (int _currentSize in m_StreamingDownloadSize.Values)
					{
						streamingCurrentDownloadSize += _currentSize;
					}
					streamingProgress = (float)streamingCurrentDownloadSize / (float)streamingTotalDownloadSize;
					yield return null;
				}
				// Each failed bundle is queued once for the network with its size added to
				// newDownloadFromNetworkSize, and its shared entry drops the reference kept since
				// the failure.
				if (m_StreamingDownloadingErrors.Count > 0)
				{
					foreach (string errorBundle in m_StreamingDownloadingErrors.Keys)
					{
						if (!m_NetDownloadingSize.ContainsKey(errorBundle))
						{
							m_NetDownloadingSize.Add(errorBundle, 0);
							newDownloadFromNetworkSize += assetSizeDict[errorBundle];
							m_NetDownloadWaiting.Add(errorBundle);
						}
						wwwRefInfoDict[errorBundle].refCount--;
						if (wwwRefInfoDict[errorBundle].refCount <= 0)
						{
							if (wwwRefInfoDict[errorBundle].isStreamingWWW)
							{
								if (wwwRefInfoDict[errorBundle].www != null)
								{
									wwwRefInfoDict[errorBundle].www.Dispose();
									wwwRefInfoDict[errorBundle].www = null;
								}
							}
							wwwRefInfoDict.Remove(errorBundle);
						}
					}
				}
				if (OnStremaingCompletedDownload != null)
				{
					OnStremaingCompletedDownload(this);
					OnStremaingCompletedDownload = null;
				}

				// New collections are made for the next run, so references taken earlier through
				// the public getters keep the final state of this run.
				m_StreamingDownloadSize = new Dictionary<string, int>();
				m_StreamingDownloadWaiting = new List<string>();
				m_StreamingClompletedDownloadWWWs = new List<string>();
				m_StreamingDownloadingWWWs = new Dictionary<string, WWW>();
				m_StreamingDownloadingErrors = new Dictionary<string, string>();
				isInStreamingDoloading = false;
				if (autoDestroyStreamingAssetUI)
				{
					if (testingStreamingAssetUI != null)
					{
						UnityEngine.GameObject.Destroy(testingStreamingAssetUI.gameObject);
						testingStreamingAssetUI = null;
					}
				}
			}
		}


		public bool useTestingStreamingAssetUI = false;
		public ITestingUI testingStreamingAssetUI;

		public bool autoDestroyStreamingAssetUI = true;

		/// <summary>
		/// Per request key, a coroutine factory that asks whether to download from the network; its
		/// answer is read from downloadNetworkYes afterwards. A key without one gets the testing
		/// UI's WaitClick.
		/// </summary>
		public Dictionary<string, System.Func<AssetBundleUpdate, System.Collections.IEnumerator>>
		OnNetRequestDownloadwork = new Dictionary<string, System.Func<AssetBundleUpdate, IEnumerator>>();

		/// <summary>
		/// Fetches the shared network queue into the cache after consent, with up to five requests,
		/// speed tracking and retry of failures. IELoadAssets passes the negation of its own
		/// checkCaching as checkCaching here.
		/// </summary>
		public System.Collections.IEnumerator IEDownloadNetworkAssetBundle(string key, string[] request, bool checkCaching)
		{
			while (!IsInitialize && !ignoreInitialize)
			{
				yield return null;
			}
			//不重复下载
			if (checkCaching)
			{
				// Bundles already cached are moved straight to completed at full size.
				bool caching;
				for (int i = 0; i < m_NetDownloadWaiting.Count; i++)
				{
					BaseISingleton<AssetBundleManager>.I.GetAssetCaching(m_NetDownloadWaiting[i], out caching);
					if (caching)
					{
						m_NetDownloadingSize[m_NetDownloadWaiting[i]] = assetSizeDict[m_NetDownloadWaiting[i]];
						m_NetClompletedDownloadWWWs.Add(m_NetDownloadWaiting[i]);
						m_NetDownloadWaiting.RemoveAt(i);
						i--;
					}
				}
			}
			// An empty queue counts as consent, and once downloadNetworkYes is true later calls
			// skip the question.
			if (m_NetDownloadWaiting.Count == 0)
			{
				downloadNetworkYes = true;
			}
			else if (!downloadNetworkYes)
			{
				if (!OnNetRequestDownloadwork.ContainsKey(key) || OnNetRequestDownloadwork[key] == null)
				{
					if (testingNetAssetUI == null)
					{
						testingNetAssetUI = UpdateTestingUI.CreateTestingNetAssetUI();
					}
					OnNetRequestDownloadwork[key] = testingNetAssetUI.WaitClick;
					yield return StartCoroutine(OnNetRequestDownloadwork[key](this));
				}
				else
				{
					yield return StartCoroutine(OnNetRequestDownloadwork[key](this));
				}
				networkDownload = downloadNetworkYes;
				if (downloadNetworkYes && testingNetAssetUI != null)
				{
					StartCoroutine(testingNetAssetUI.WaitDownload(this));
				}
			}
			else
			{
				if (testingNetAssetUI != null)
				{
					StartCoroutine(testingNetAssetUI.WaitDownload(this));
				}
			}
			// A call made while another run is active waits for it; its bundles are already in the
			// shared queue, which that run drains.
			if (isInNetDoloading)
			{
				while (isInNetDoloading)
				{
					yield return null;
				}
				newNetDownloadRequest.Remove(key);
			}
			else
			{
				//如果可以下载
				if (downloadNetworkYes)
				{
					int _lastDownloadSize = 0;
					float _lastDownloadProgress = 0;
					int _downloadCount = m_NetDownloadingSize.Count;
					netDownloadSpeed = 0;
					lastNetDownloadSize = 0;
					lastNetDownloadSizeTime = Time.time;
					lastNetDownloadSpeedTime = Time.time;
					isInNetDoloading = true;

					// Up to maxCount (5) requests at once; the start gate compares the in-flight
					// streaming count with minCount, or the summed size with maxSize, 2097152
					// bytes.
					int minCount = 1;
					int maxCount = 5;
					int maxSize = 2097152;
					int downloadingSize = 0;

					string url = null;
					m_State = AssetBundleUpdateState.NetWorkDownload;

					while (m_NetDownloadWaiting.Count > 0 || m_NetDownloadingWWWs.Count > 0 || m_NetDownloadingErrors.Count > 0)
					{
						// Every half second the bytes gained are doubled into bytes per second;
						// example: 600000 bytes more than the last sample give 1200000.
						if (Time.time - lastNetDownloadSizeTime > 0.5f)
						{
							int _size = currentNetDownloadSize - lastNetDownloadSize;
							lastNetDownloadSize = currentNetDownloadSize;
							netDownloadSpeed = (int)((float)_size * 2);
							lastNetDownloadSizeTime = Time.time;
						}
						// lastNetDownloadSpeedTime advances only while the speed is nonzero, so
						// ten seconds at zero raise netDownloadSpeedError.
						if (netDownloadSpeed == 0)
						{
							if (Time.time - lastNetDownloadSpeedTime > 10f)
							{
								netDownloadSpeedError = true;
							}
							else
							{
								netDownloadSpeedError = false;
							}
						}
						else
						{
							netDownloadSpeedError = false;
							lastNetDownloadSpeedTime = Time.time;
						}

						// When the number of tracked bundles differs from its value at the start,
						// the current size and progress become the new base for the progress
						// formula below.
						if (_downloadCount != m_NetDownloadingSize.Count)
						{
							_lastDownloadSize = currentNetDownloadSize;
							_lastDownloadProgress = netProgress;
						}

						currentNetDownloadSize = 0;
						totalNetDownloadSize = 0;
						string _bundleName = string.Empty;
						while (m_NetDownloadingWWWs.Count < maxCount && m_NetDownloadWaiting.Count > 0)
						{
							_bundleName = m_NetDownloadWaiting[0];
							downloadingSize += assetSizeDict[_bundleName];
							if (m_StreamingDownloadingWWWs.Count < minCount || downloadingSize < maxSize)
							{
								WWWRefInfo _wwwRefInfo;
								// A streaming entry's request is disposed so a network request can
								// replace it. A network entry is reused as it stands: complete,
								// still downloading or failed. Either way the reference count
								// grows.
								if (wwwRefInfoDict.TryGetValue(_bundleName, out _wwwRefInfo))
								{
									if (wwwRefInfoDict[_bundleName].isStreamingWWW)
									{
										if (wwwRefInfoDict[_bundleName].www != null)
										{
											if (string.IsNullOrEmpty(wwwRefInfoDict[_bundleName].www.error) && wwwRefInfoDict[_bundleName].www.assetBundle != null)
											{
												wwwRefInfoDict[_bundleName].www.assetBundle.Unload(true);
											}

											wwwRefInfoDict[_bundleName].www.Dispose();
											wwwRefInfoDict[_bundleName].www = null;
										}
									}
									else
									{
										if (string.IsNullOrEmpty(wwwRefInfoDict[_bundleName].netError))
										{
											if (wwwRefInfoDict[_bundleName].downloadNetSize == assetSizeDict[_bundleName])
											{
												m_NetClompletedDownloadWWWs.Add(_bundleName);
											}
											else
											{
												m_NetDownloadingWWWs.Add(_bundleName, wwwRefInfoDict[_bundleName].www);
											}
											m_NetDownloadWaiting.RemoveAt(0);
										}
										else
										{
											m_NetDownloadingErrors.Add(_bundleName, wwwRefInfoDict[_bundleName].netError);
											m_NetDownloadWaiting.RemoveAt(0);
										}
									}
									wwwRefInfoDict[_bundleName].refCount++;
								}
								else
								{
									// A new entry owned by the network loop, holding one
									// reference.
									wwwRefInfoDict.Add(_bundleName, new WWWRefInfo() { bundleName = _bundleName, isStreamingWWW = false });
								}
								// A request starts only for an entry with no WWW, no bytes
								// received and no error, and the name then leaves the waiting
								// queue.
								if (wwwRefInfoDict[_bundleName].www == null && wwwRefInfoDict[_bundleName].downloadNetSize == 0 && string.IsNullOrEmpty(wwwRefInfoDict[_bundleName].netError))
								{
									BaseISingleton<AssetBundleManager>.I.GetAssetDownloadURL(_bundleName, out url);
									Hash128 hash128;
									BaseISingleton<AssetBundleManager>.I.GetAssetHash128(_bundleName, out hash128);
									WWW www = WWW.LoadFromCacheOrDownload(url, hash128);
									wwwRefInfoDict[_bundleName].www = www;

									m_NetDownloadingWWWs.Add(_bundleName, www);
									m_NetDownloadWaiting.RemoveAt(0);
								}
							}
							else
							{
								break;
							}
						}
						List<string> downloadingWWWs = new List<string>();
						List<string> keysToRemove = new List<string>();
						downloadingSize = 0;
						foreach (KeyValuePair<string, WWW> keyValue in m_NetDownloadingWWWs)
						{
							WWW download = wwwRefInfoDict[keyValue.Key].www;
							//在缓存中 取缓存中数据
							if (download == null)
							{
								if (string.IsNullOrEmpty(wwwRefInfoDict[keyValue.Key].netError))
								{
									m_NetClompletedDownloadWWWs.Add(keyValue.Key);
									keysToRemove.Add(keyValue.Key);
								}
								else
								{
									m_NetDownloadingSize[keyValue.Key] = wwwRefInfoDict[keyValue.Key].downloadNetSize;
									m_NetDownloadingErrors.Add(keyValue.Key, wwwRefInfoDict[keyValue.Key].netError);
									keysToRemove.Add(keyValue.Key);
								}
							}
							else if (!string.IsNullOrEmpty(download.error) || netDownloadSpeedError)
							{
								// A WWW error or a stalled speed counts as failure.
								m_NetDownloadingErrors.Add(keyValue.Key, string.Format("Failed downloading bundle {0} from {1}: {2}", keyValue.Key, download.url, download.error));
								keysToRemove.Add(keyValue.Key);
								UnityEngine.Debug.LogError(m_NetDownloadingErrors[keyValue.Key]);
							}
							else
							{
								// Received bytes are progress times size, stored both here and in
								// the shared entry so another request reusing the entry sees them.
								m_NetDownloadingSize[keyValue.Key] = (int)(download.progress * assetSizeDict[keyValue.Key]);
								wwwRefInfoDict[keyValue.Key].downloadNetSize = m_NetDownloadingSize[keyValue.Key];
								if (download.isDone)
								{
									AssetBundle bundle = download.assetBundle;
									if (bundle == null)
									{
										wwwRefInfoDict[keyValue.Key].downloadNetSize = assetSizeDict[keyValue.Key];
										m_NetClompletedDownloadWWWs.Add(keyValue.Key);
										keysToRemove.Add(keyValue.Key);
										UnityEngine.Debug.LogErrorFormat("{0} LoadFromNet Asset Bundle is Null", keyValue.Key);
									}
									else
									{
										BaseISingleton<AssetBundleManager>.I.SetAssetCaching(keyValue.Key);
										bundle.Unload(true);
										wwwRefInfoDict[keyValue.Key].downloadNetSize = assetSizeDict[keyValue.Key];
										wwwRefInfoDict[keyValue.Key].www.Dispose();
										wwwRefInfoDict[keyValue.Key].www = null;
										m_NetClompletedDownloadWWWs.Add(keyValue.Key);
										keysToRemove.Add(keyValue.Key);
									}
								}
								else
								{
									downloadingWWWs.Add(keyValue.Key);
								}
							}
						}
						//未下载的资源不使用DownloadSize 避免unstreaming资源使用从和并造成的假进度
						for (int i = 0; i < m_NetDownloadWaiting.Count; i++)
						{
							totalNetDownloadSize += assetSizeDict[m_NetDownloadWaiting[i]];
						}
						// Waiting bundles count only in the total, in-flight and failed ones with
						// the bytes received, and completed ones at full size on both sides.
						for (int i = 0; i < downloadingWWWs.Count; i++)
						{
							currentNetDownloadSize += m_NetDownloadingSize[downloadingWWWs[i]];
							totalNetDownloadSize += assetSizeDict[downloadingWWWs[i]];
							downloadingSize += assetSizeDict[downloadingWWWs[i]];
						}
						foreach (var _key in m_NetDownloadingErrors.Keys)
						{
							currentNetDownloadSize += m_NetDownloadingSize[_key];
							totalNetDownloadSize += assetSizeDict[_key];
						}
						for (int i = 0; i < m_NetClompletedDownloadWWWs.Count; i++)
						{
							currentNetDownloadSize += assetSizeDict[m_NetClompletedDownloadWWWs[i]];
							totalNetDownloadSize += assetSizeDict[m_NetClompletedDownloadWWWs[i]];
						}
						// Example: rebased at current 40 and progress 0.4 with a total of 140, a
						// current of 90 gives 0.4 + 50 / 100 = 0.9. With both bases at zero it is
						// simply current over total, and Clamp keeps it within 0 to 1.
						netProgress = Mathf.Clamp(_lastDownloadProgress + (float)(currentNetDownloadSize - _lastDownloadSize) / (float)(totalNetDownloadSize - _lastDownloadSize), 0, 1);

						foreach (var _key in keysToRemove)
						{
							// Each finished or failed bundle drops one reference and its request
							// is disposed; the entry goes once no request holds it.
							wwwRefInfoDict[_key].refCount--;
							if (wwwRefInfoDict[_key].www != null)
							{
								if (!m_NetDownloadingErrors.ContainsKey(_key))
								{
									if (wwwRefInfoDict[_key].www.assetBundle != null)
									{
										wwwRefInfoDict[_key].www.assetBundle.Unload(true);

									}
								}
								wwwRefInfoDict[_key].www.Dispose();
								wwwRefInfoDict[_key].www = null;
							}
							if (wwwRefInfoDict[_key].refCount <= 0)
							{
								wwwRefInfoDict.Remove(_key);
							}
							m_NetDownloadingWWWs.Remove(_key);
						}
						yield return null;
						// When only failures remain, a registered OnDownloadNetWWWsError handler
						// is called and the loop waits for downloadNetErrorWWWs; with no handler
						// the failures are requeued at once, so the loop keeps retrying until they
						// succeed.
						if (m_NetDownloadingErrors.Count > 0 && m_NetDownloadWaiting.Count == 0 && m_NetDownloadingWWWs.Count == 0)
						{
							if (OnDownloadNetWWWsError != null)
							{
								downloadNetErrorWWWs = false;
								OnDownloadNetWWWsError(this);
								while (!downloadNetErrorWWWs)
								{
									yield return null;
								}
								downloadNetErrorWWWs = false;
							}
							else
							{
								DownloadErrorNetWWWs();
							}
						}
					}
					if (m_NetDownloadingErrors.Count > 0)
					{
						Error = string.Format(LanguageCoverData.GetCover(111, null, '#'), (int)m_State, m_NetDownloadingErrors.Count);
						//非不需下载的片段数据加载错误
						if (OnNetDownloadError != null)
						{
							OnNetDownloadError(this, key);
							OnNetDownloadError = null;
						}
						requestDict.Remove(key);
						UnityEngine.Debug.LogError("Download net Asset Error Break");
					}
				}
				else
				{
					// A refused download drops the request key and raises OnNetDownloadCancel with
					// the request.
					requestDict.Remove(key);
					if (OnNetDownloadCancel != null)
					{
						OnNetDownloadCancel(this, request, key);
					}
				}
				if (testingNetAssetUI != null)
				{
					// The network UI is destroyed unless it is the same object as the streaming
					// UI.
					if (testingNetAssetUI != testingStreamingAssetUI)
					{
						UnityEngine.GameObject.Destroy(testingNetAssetUI.gameObject);
						testingNetAssetUI = null;
					}
				}
				newNetDownloadRequest.Remove(key);
				OnDownloadNetWWWsError = null;
				// The shared queues are replaced for the next run.
				m_NetDownloadWaiting = new List<string>();
				m_NetClompletedDownloadWWWs = new List<string>();
				m_NetDownloadingWWWs = new Dictionary<string, WWW>();
				m_NetDownloadingSize = new Dictionary<string, int>();
				isInNetDoloading = false;
			}
		}

		public ITestingUI testingNetAssetUI;

		/// <summary>
		/// Waits until every request key is gone, then drops all callbacks and sets Finsh, so
		/// callbacks must be registered again for the next round of requests.
		/// </summary>
		private System.Collections.IEnumerator IECheckLoadAssetEnd()
		{
			while (requestDict.Count > 0)
			{
				yield return null;
			}
			OnAutoLoad = null;
			OnDownloadCompleted = null;
			OnNetRequestDownloadwork = new Dictionary<string, System.Func<AssetBundleUpdate, IEnumerator>>();
			OnDownloadNetWWWsError = null;
			OnDownloadUpdate = null;
			OnNetCompletedDownload = new Dictionary<string, System.Func<AssetBundleUpdate, string[], string[], string[]>>();
			OnNetDownloadCancel = null;
			OnNetDownloadError = null;
			m_State = AssetBundleUpdateState.Finsh;
		}


		/// <summary>
		/// Per key, a function given the request and the list that needed downloading that returns
		/// a replacement request; IELoadAssets resolves its dependencies and loads that list
		/// instead. LoadFirstAssets fits this signature.
		/// </summary>
		public Dictionary<string, System.Func<AssetBundleUpdate, string[], string[], string[]>>
		OnNetCompletedDownload = new Dictionary<string, System.Func<AssetBundleUpdate, string[], string[], string[]>>();

		public event System.Action<AssetBundleUpdate, string[], string> OnNetDownloadCancel;
		public event System.Action<AssetBundleUpdate, string> OnNetDownloadError;

		/// <summary>
		/// Runs one load request: resolve the list, queue streaming copies and network downloads,
		/// run both, load every bundle through AssetBundleManager, wait for the shared progress
		/// loop, raise the completion events, then unload and release the key.
		/// </summary>
		private System.Collections.IEnumerator IELoadAssets(string key, string[] request, bool checkCaching, bool loadDependencies)
		{
			request = CheckAssetBestVariant(request);
			// StartLoad marks a new round only from an idle state; a round in progress keeps its
			// state.
			if (m_State == AssetBundleUpdateState.Finsh || m_State == AssetBundleUpdateState.None)
			{
				m_State = AssetBundleUpdateState.StartLoad;
			}
			while (!IsInitialize && !ignoreInitialize)
			{
				yield return null;
			}
			string error = string.Empty;
			// An empty request still loads something when OnNetCompletedDownload has a function
			// for the key, which supplies the list; the entry is removed either way.
			if (request == null || request.Length == 0)
			{
				if (OnNetCompletedDownload.ContainsKey(key))
				{
					//多个request使用一个key 使用加载过程取得远程请求
					request = OnNetCompletedDownload[key](this, request, request);
					request = CheckAssetBestVariant(request);
					requestDict[key] = CheckAssetDependencies(request);
				}
				OnNetCompletedDownload.Remove(key);
			}
			if (request != null && request.Length > 0)
			{
				// requestDict holds the full list to load: with dependencies first when
				// loadDependencies is set, otherwise the names without repeats.
				if (loadDependencies)
				{
					requestDict[key] = CheckAssetDependencies(request);
				}
				else
				{
					requestDict[key] = RemoveSameRequest(request);
				}
				StopCoroutine(IECheckLoadAssetEnd());
				StartCoroutine(IECheckLoadAssetEnd());
				string[] networkDownload = null;

				// With checkCaching only uncached bundles are fetched; without it every listed
				// bundle is routed to streaming or network.
				if (checkCaching)
				{
					//获取需要下载的asset
					networkDownload = CheckAssetBundleVersion(requestDict[key]);
				}
				else
				{
					networkDownload = new string[requestDict[key].Length];
					requestDict[key].CopyTo(networkDownload, 0);
				}
				#region NetworkDownload
				if (networkDownload.Length > 0)
				{
					// Waits for any streaming run to finish before queueing.
					while (isInStreamingDoloading)
					{
						yield return null;
					}
					// Registers this key so the progress loop waits for its network step; it is
					// removed when that step ends or when nothing is queued for the network.
					newNetDownloadRequest.Add(key);
					newDownloadFromNetworkSize = 0;
					Hash128 hash128_1 = default(Hash128);
					Hash128 hash128_1_1 = default(Hash128);
					bool caching;
					for (int nI = 0; nI < networkDownload.Length; nI++)
					{
						if (!UsedAssetBundleInfo.Contains(networkDownload[nI]))
						{
							UsedAssetBundleInfo.Add(networkDownload[nI]);
						}
						bool _useStreamingAsset = false;
						//判断取bundle是不是使用streaming asset bundle
						if (useStreamingAssets && streamingAssets.ContainsKey(networkDownload[nI]))
						{
							hash128_1_1 = Hash128.Parse(streamingAssets[networkDownload[nI]].hash128);

							BaseISingleton<AssetBundleManager>.I.GetAssetHash128(networkDownload[nI], out hash128_1);
							BaseISingleton<AssetBundleManager>.I.GetAssetCaching(networkDownload[nI], out caching);

							//判断资源是否可用 已缓存或者streaming中的hash相等
							if (hash128_1_1.Equals(hash128_1))
							{
								if (checkCaching || !caching)
								{
									_useStreamingAsset = true;
									if (!m_StreamingDownloadSize.ContainsKey(networkDownload[nI]))
									{
										m_StreamingDownloadSize.Add(networkDownload[nI], 0);
										m_StreamingDownloadWaiting.Add(networkDownload[nI]);
									}
								}
							}
						}
						if (!_useStreamingAsset)
						{
							// Names missing from assetSizeDict are not queued for the network.
							if (!m_NetDownloadingSize.ContainsKey(networkDownload[nI]))
							{
								if (assetSizeDict.ContainsKey(networkDownload[nI]))
								{
									m_NetDownloadingSize.Add(networkDownload[nI], 0);
									newDownloadFromNetworkSize += assetSizeDict[networkDownload[nI]];
									m_NetDownloadWaiting.Add(networkDownload[nI]);
								}
							}
						}
						// Yields a frame after every 500 names.
						if (nI != 0 && nI % 500 == 0)
						{
							yield return null;
						}
					}
					// Streaming copies run first; failed copies join the network queue checked
					// next.
					if (m_StreamingDownloadWaiting.Count > 0)
					{
						yield return StartCoroutine(IEDownloadStreamingAssetBundle());
					}
					if (m_NetDownloadWaiting.Count > 0)
					{
						// When this call skipped the cache check, the network step drops bundles
						// that turn out to be cached already.
						yield return StartCoroutine(IEDownloadNetworkAssetBundle(key, request, !checkCaching));

						// A refused download or any Error ends the load here; the network step
						// removes the key on refusal and on its own failures.
						if(!downloadNetworkYes || !string.IsNullOrEmpty(Error))
						{
							yield break;
						}
						if (OnNetCompletedDownload.ContainsKey(key))
						{
							//在加载过程中可能动态改变下载列表
							request = OnNetCompletedDownload[key](this, request, networkDownload);
							request = CheckAssetBestVariant(request);
							requestDict[key] = CheckAssetDependencies(request);
						}
					}
					else
					{
						newNetDownloadRequest.Remove(key);
						if (OnNetCompletedDownload.ContainsKey(key))
						{
							//在加载过程中可能动态改变下载列表
							request = OnNetCompletedDownload[key](this, request, networkDownload);
							request = CheckAssetBestVariant(request);
							requestDict[key] = CheckAssetDependencies(request);
						}
					}
				}
				else
				{
					if (OnNetCompletedDownload.ContainsKey(key))
					{
						//在加载过程中可能动态改变下载列表
						request = OnNetCompletedDownload[key](this, request, networkDownload);
						request = CheckAssetBestVariant(request);
						requestDict[key] = CheckAssetDependencies(request);
					}
				}
				// Each bundle with a valid hash is loaded through AssetBundleManager and tracked
				// with zero bytes counted.
				m_State = AssetBundleUpdateState.DownloadCaching;

				int outSize;
				for (int i = 0; i < requestDict[key].Length; i++)
				{
					Hash128 hash128_2;
					BaseISingleton<AssetBundleManager>.I.GetAssetHash128(requestDict[key][i], out hash128_2);
					if (hash128_2.isValid)
					{
						AssetBundleManager.LoadAssetBundle(requestDict[key][i]);
						if (!RequestDownloadAssetSizeDict.TryGetValue(requestDict[key][i], out outSize))
						{
							RequestDownloadAssetSizeDict[requestDict[key][i]] = 0;
						}
					}
				}
				#endregion
			}
			else
			{
				// An empty request still gets a key so the end watcher and RemoveRequestDict treat
				// it like the others.
				requestDict[key] = new string[0];
				StopCoroutine(IECheckLoadAssetEnd());
				StartCoroutine(IECheckLoadAssetEnd());
			}
			// One call at a time runs the progress loop. Others set hasInDownloadUpdateBreake so
			// it makes another pass, relay OnDownloadUpdate each frame, and stop here if it ended
			// with an Error.
			if (isInDownloadUpdate)
			{
				hasInDownloadUpdateBreake = true;
				while (isInDownloadUpdate)
				{
					if (OnDownloadUpdate != null)
					{
						OnDownloadUpdate(this, request, key);
					}
					yield return null;
				}
				if (!string.IsNullOrEmpty(Error))
				{
					RemoveRequestDict(key);
					yield break;
				}
			}
			else
			{
				isInDownloadUpdate = true;
				if (RequestDownloadAssetSizeDict.Count > 0)
				{
					bool _hasWWWDownloading = false;
					bool _hasWWWError = false;
					string downloadCacheError = string.Empty;
					int requestDownloadCount = RequestDownloadAssetSizeDict.Count;
					string[] _request = new string[RequestDownloadAssetSizeDict.Count];
					RequestDownloadAssetSizeDict.Keys.CopyTo(_request, 0);
					int _lastDownloadSize = 0;
					float _lastDownloadProgress = 0;
					bool doYiled = false;
					// The first pass runs without yielding and later passes wait a frame; passes
					// are skipped while a network step is pending. The loop repeats until progress
					// is about 1 and nothing is downloading, no waiting call asked for another
					// pass, and no network step is pending.
					do
					{
						if (!doYiled)
						{
							doYiled = true;
						}
						else
						{
							yield return null;
						}
						if (newNetDownloadRequest.Count > 0)
						{
							continue;
						}
						hasInDownloadUpdateBreake = false;
						// Bundles added by another request rebuild the name list and rebase
						// progress.
						if (requestDownloadCount != RequestDownloadAssetSizeDict.Count)
						{
							requestDownloadCount = RequestDownloadAssetSizeDict.Count;
							_request = new string[RequestDownloadAssetSizeDict.Count];
							RequestDownloadAssetSizeDict.Keys.CopyTo(_request, 0);
							_lastDownloadSize = cacheCurrentDownloadSize;
							_lastDownloadProgress = cacheProgress;
						}
						cacheTotalDownloadSize = 0;
						cacheCurrentDownloadSize = 0;
						_hasWWWDownloading = false;
						Dictionary<string, AssetBundleDownloadOperation> downloadOpsDict = new Dictionary<string, AssetBundleDownloadOperation>();
						for (int i = 0; i < AssetBundleManager.InProgressOperations.Count; i++)
						{
							AssetBundleDownloadOperation downloadOp = AssetBundleManager.InProgressOperations[i] as AssetBundleDownloadOperation;
							if (downloadOp != null)
							{
								downloadOpsDict[downloadOp.assetBundleName] = downloadOp;
							}
						}
						for (int i = 0; i < _request.Length; i++)
						{
							// Outside an active download operation, an unloaded bundle stays
							// pending at its last counted size and a loading error ends the load,
							// while a loaded bundle counts at full size.
							int size = assetSizeDict[_request[i]];
							//检测是否File.Load并load成功
							if (!downloadOpsDict.ContainsKey(_request[i]))
							{
								if (AssetBundleManager.GetLoadedAssetBundle(_request[i], out downloadCacheError) == null)
								{
									_hasWWWDownloading = true;
									cacheCurrentDownloadSize += RequestDownloadAssetSizeDict[_request[i]];
									if (!string.IsNullOrEmpty(downloadCacheError))
									{
										_hasWWWError = true;
									}
								}
								else
								{
									cacheCurrentDownloadSize += assetSizeDict[_request[i]];
								}
							}
							else
							{
								_hasWWWDownloading = true;
								if (string.IsNullOrEmpty(downloadOpsDict[_request[i]].error))
								{
									// -10 marks an operation that is not a web download and -1 a
									// web error; neither changes the count.
									float _size = -10;
									AssetBundleDownloadFromWebOperation downloadOp = downloadOpsDict[_request[i]] as AssetBundleDownloadFromWebOperation;
									if (downloadOp != null)
									{
										if (string.IsNullOrEmpty(downloadOp.www.error))
										{
											_size = downloadOp.www.progress * size;
										}
										else
										{
											_size = -1;
										}
									}
									if (_size >= 0)
									{
										// A bundle still in a download operation counts at most
										// 0.999 of its size, so progress reaches 1 only after it
										// shows as loaded. Example: 1000000 bytes at progress 1
										// count 999000.
										int _couldNotUnloadWWWSize = (int)(0.999f * _size);
										RequestDownloadAssetSizeDict[_request[i]] = _couldNotUnloadWWWSize;
										cacheCurrentDownloadSize += _couldNotUnloadWWWSize;
									}
								}
								else
								{
									cacheCurrentDownloadSize += RequestDownloadAssetSizeDict[_request[i]];
								}
							}
							cacheTotalDownloadSize += assetSizeDict[_request[i]];
						}
						// Same rebased formula as netProgress, over the bundles tracked by this
						// loop.
						m_cacheProgress = Mathf.Clamp(_lastDownloadProgress + (float)(cacheCurrentDownloadSize - _lastDownloadSize) / (float)(cacheTotalDownloadSize - _lastDownloadSize), 0, 1);
						if (OnDownloadUpdate != null)
						{
							OnDownloadUpdate(this, request, key);
						}
						if (_hasWWWDownloading)
						{
							if (_hasWWWError)
							{
								Error = string.Format(LanguageCoverData.GetCover(112, null, '#'), (int)m_State);
								isInDownloadUpdate = false;
								RemoveRequestDict(key);
								yield break;
							}
						}
					}
					while (!Mathf.Approximately(cacheProgress, 1) || _hasWWWDownloading || hasInDownloadUpdateBreake || newNetDownloadRequest.Count > 0);
				}
				isInDownloadUpdate = false;
			}
			// OnAutoLoad receives the resolved list with dependencies, OnDownloadCompleted the
			// request as given.
			if (OnAutoLoad != null)
			{
				OnAutoLoad(this, requestDict[key], key);
			}
			if (OnDownloadCompleted != null)
			{
				OnDownloadCompleted(this, request, key);
			}
			// Every counted bundle is finished, so the table is replaced for the next round.
			if (RequestDownloadAssetSizeDict.Count > 0)
			{
				RequestDownloadAssetSizeDict = new Dictionary<string, int>();
			}

			RemoveRequestDict(key);
		}

		/// <summary>
		/// Unloads each bundle listed for the key together with its objects, drops the key, and
		/// sets Finsh once no key remains; the key must be present, since the indexer throws
		/// otherwise.
		/// </summary>
		void RemoveRequestDict(string key)
		{
			for (int i = 0; i < requestDict[key].Length; i++)
			{
				AssetBundleManager.UnloadAssetBundle(requestDict[key][i], true);
			}
			requestDict.Remove(key);
			if (requestDict.Count == 0)
			{
				m_State = AssetBundleUpdateState.Finsh;
			}
		}

		/// <summary>
		/// Builds a list with each remapped dependency placed before the asset that needs it and no
		/// name twice; names with an invalid hash are logged and skipped. Example: a depending on b
		/// and c, followed by b, gives [b, c, a].
		/// </summary>
		public string[] CheckAssetDependencies(string[] assets)
		{
			List<string> _assets = new List<string>();
			HashSet<string> temp = new HashSet<string>();
			string[] dps = null;
			string _name = string.Empty;
			for (int i = 0; i < assets.Length; i++)
			{
				_name = AssetBundleManager.RemapVariantName(assets[i]);
				if (!temp.Contains(_name))
				{
					Hash128 hash128;
					BaseISingleton<AssetBundleManager>.I.GetAssetHash128(_name, out hash128);
					if (!hash128.isValid)
					{
						UnityEngine.Debug.LogError("加载未知资源:::" + _name);
						continue;
					}
					BaseISingleton<AssetBundleManager>.I.GetAssetDependencies(_name, out dps);
					for (int j = 0; j < dps.Length; j++)
					{
						string bestName = AssetBundleManager.RemapVariantName(dps[j]);
						if (!temp.Contains(bestName))
						{
							_assets.Add(bestName);
							temp.Add(bestName);
						}
					}
					if (!temp.Contains(assets[i]))
					{
						_assets.Add(assets[i]);
						temp.Add(assets[i]);
					}
				}
			}
			return _assets.ToArray();
		}

		public string GetNewRequestGuid()
		{
			return System.Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Returns the resolved list while a key is in progress, and an empty array once it has
		/// finished or for an unknown key.
		/// </summary>
		public string[] GetRequest(string key)
		{
			if (requestDict.ContainsKey(key))
			{
				return requestDict[key];
			}
			else
			{
				return new string[0];
			}
		}

		/// <summary>
		/// Needs BundleRequestList loaded by IEInit; a key with no match falls back to a newly
		/// constructed list object, and the result is remapped in place.
		/// </summary>
		public static string[] GetBundleList(string key)
		{
			BundleRequestListScriptableObject item = null;
			item = Array.Find(BundleRequestList, x => { return x.BundleListInfos.key == key; });
			if (item == null)
			{
				item = new BundleRequestListScriptableObject();
			}
			return CheckAssetBestVariant(item.BundleListInfos.bundles);
		}

		/// <summary>
		/// null gives an empty array; with no repeats the same array comes back, otherwise a new
		/// array built from the dictionary keys.
		/// </summary>
		public string[] RemoveSameRequest(string[] request)
		{
			if (request == null)
			{
				return new string[0];
			}
			if (request.Length > 1)
			{
				Dictionary<string, int> temp = new Dictionary<string, int>();
				for (int i = 0; i < request.Length; i++)
				{
					if (!temp.ContainsKey(request[i]))
					{
						temp.Add(request[i], 0);
					}
				}
				if (temp.Count != request.Length)
				{
					request = new string[temp.Count];
					temp.Keys.CopyTo(request, 0);
				}
			}
			return request;
		}

		public object Current
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Keeps a coroutine that yields this component waiting while State is not Finsh.
		/// </summary>
		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset() { }

		public bool IsDone()
		{
			return m_State == AssetBundleUpdateState.Finsh;
		}

		/// <summary>
		/// Drops callbacks, cancels the start-up tasks and disposes the in-flight requests of both
		/// loops; the check pass on the manager object and its tasks keep running.
		/// </summary>
		public void OnDestroy()
		{
			OnAutoLoad = null;
			OnDownloadCompleted = null;
			OnNetRequestDownloadwork = null;
			OnDownloadNetWWWsError = null;
			OnDownloadUpdate = null;
			OnNetCompletedDownload = null;
			OnNetDownloadCancel = null;
			OnNetDownloadError = null;
			foreach (Task task in tasks)
			{
				task.Cancel();
			}
			tasks = null;

			foreach (KeyValuePair<string, WWW> keyValue in m_NetDownloadingWWWs)
			{
				keyValue.Value.Dispose();
			}

			foreach (KeyValuePair<string, WWW> keyValue in m_StreamingDownloadingWWWs)
			{
				keyValue.Value.Dispose();
			}
		}

		/// <summary>
		/// The component's Awake runs while the GameObject is built, so initialization starts
		/// before this returns when it has not run yet.
		/// </summary>
		public static AssetBundleUpdate CreateUpdate(bool dontDestroyOnLoad = false)
		{
			AssetBundleUpdate _assetBundleUpdate = new GameObject("AssetBundleUpdate", typeof(AssetBundleUpdate)).GetComponent<AssetBundleUpdate>();
			if (dontDestroyOnLoad)
			{
				UnityEngine.Object.DontDestroyOnLoad(_assetBundleUpdate.gameObject);
			}
			return _assetBundleUpdate;
		}


		/// <summary>
		/// Fits OnNetRequestDownloadwork; registering it for a key accepts the network download
		/// without asking.
		/// </summary>
		public static IEnumerator IEDownloadFromNetYes(AssetBundleUpdate owner)
		{
			owner.downloadNetworkYes = true;
			yield return null;
		}

		/// <summary>
		/// Fits OnNetRequestDownloadwork; registering it for a key refuses the network download,
		/// which cancels that request.
		/// </summary>
		public static IEnumerator IEDownloadFromNetNo(AssetBundleUpdate owner)
		{
			owner.downloadNetworkYes = false;
			yield return null;
		}

		/// <summary>
		/// Fits OnNetCompletedDownload; ignores both lists and returns three fixed bundles with
		/// their dependencies.
		/// </summary>
		public static string[] LoadFirstAssets(AssetBundleUpdate abu, string[] request, string[] netDownload)
		{
			//添加 loadManager的依赖
			return abu.CheckAssetDependencies(new string[] { "loadmanager/resources", "db", "shadervariant" });
		}

		/// <summary>
		/// Warms up every ShaderVariantCollection in the shadervariant bundle when it is loaded,
		/// and does nothing otherwise.
		/// </summary>
		public static void PreloadedShaders()
		{
			string error = string.Empty;
			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle("shadervariant", out error);
			if (bundle != null)
			{
				ShaderVariantCollection[] svcs = bundle.m_AssetBundle.LoadAllAssets<ShaderVariantCollection>();

				foreach (ShaderVariantCollection svc in svcs)
				{
					svc.WarmUp();
				}
			}
		}
	}
}
