/*
 * Tests AssetBundleUpdate's download planning and start-up against fake engine state. Manager
 * builds a fresh AssetBundleManager whose manifest is read from an in-memory zip, Reach writes the
 * protected size and packaged-bundle tables and the init flags, and Idle adds the component to an
 * object that was deactivated first. The first two tests call the static and instance helpers
 * directly. The third points the game settings at a temporary folder of files and steps frames
 * with Player.Frame until Error is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using AssetBundles;
using com.pelsalio.starutil;
using UnityEngine;
using Xunit;

// The bundle manager, its manifest and AssetBundleUpdate's tables are static engine state.
[Collection("engine")]
public class AssetBundleUpdateTests
{
	const string H1 = "0123456789abcdef0123456789abcdef";
	const string H2 = "fedcba9876543210fedcba9876543210";

	// Reaches the size and packaged-bundle tables IEInit fills, and its in-progress flag.
	class Reach : AssetBundleUpdate
	{
		public static void Tables(Dictionary<string, int> sizes, Dictionary<string, StreamingAssetBundle> streaming)
		{
			assetSizeDict = sizes;
			streamingAssets = streaming;
			useStreamingAssets = true;
		}

		public static void EndInit()
		{
			IsInInitialize = false;
			IsInitialize = false;
		}
	}

	static AssetBundleManager Manager(params string[] bundles)
	{
		// Player is reset before each manager is built, because these tests share static engine
		// state, as the collection attribute says.
		Player.Reset();
		AssetBundleManager m = AssetBundleManager.CreateInstance();
		var zip = new MemoryStream();
		using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
		using (var w = new StreamWriter(archive.CreateEntry("AssetBundleManifest.txt").Open()))
		{
			foreach (string b in bundles)
			{
				// Each argument is "name hash". The space becomes a tab and a tab closes the line,
				// so "a " + H1 is written as a, tab, the hash, tab, newline.
				w.Write(b.Replace(' ', '\t') + "\t\n");
			}
		}
		// The manifest is static, so each call replaces the one from the previous test.
		AssetBundleManager.AssetBundleManifestObject = AssetBundle.LoadFromMemory(zip.ToArray()).LoadAsset<AssetBundleManifest>("AssetBundleManifest");
		return m;
	}

	static AssetBundleUpdate Idle()
	{
		var go = new GameObject("AssetBundleUpdate");
		// The object is deactivated before AddComponent so that, as with an inactive Unity object,
		// no Awake, Start or Update runs; the tests call the methods themselves.
		go.SetActive(false);
		return go.AddComponent<AssetBundleUpdate>();
	}

	[Fact]
	public void BundleLists_NotCachedOnceInFirstSeenOrder_UnknownDropped_DuplicatesRemoved_ListsTakeTheActiveVariant()
	{
		AssetBundleManager m = Manager("a " + H1, "b " + H1, "c " + H1, "language.1 " + H1, "language.2 " + H1);
		m.SetAssetCaching("c");
		// From b, x, a, b, c, the unknown x is dropped, the cached c is skipped and the second b
		// is removed, which leaves b, a in first-seen order.
		Assert.Equal(new[] { "b", "a" }, AssetBundleUpdate.CheckAssetBundleVersion(new[] { "b", "x", "a", "b", "c" }));

		AssetBundleUpdate abu = Idle();
		string[] distinct = { "a", "b" };
		// An array that has no duplicates comes back as the same instance, not as a copy.
		Assert.Same(distinct, abu.RemoveSameRequest(distinct));
		Assert.Equal(new[] { "a", "b" }, abu.RemoveSameRequest(new[] { "a", "b", "a" }));
		Assert.Empty(abu.RemoveSameRequest(null));

		m.SetAssetVariants("language.1");
		m.SetAssetVariants("language.2");
		// With variant "2" active, the plain "language" entry in the list resolves to
		// "language.2", which is registered as a variant on the lines above.
		AssetBundleManager.ActiveVariants = new[] { "2" };
		var list = ScriptableObject.CreateInstance<BundleRequestListScriptableObject>();
		list.BundleListInfos.key = "0";
		list.BundleListInfos.bundles = new[] { "db", "language" };
		AssetBundleUpdate.BundleRequestList = new[] { list };
		try
		{
			Assert.Equal(new[] { "db", "language.2" }, AssetBundleUpdate.GetBundleList("0"));
			Assert.Empty(AssetBundleUpdate.GetBundleList("9"));
		}
		finally
		{
			// ActiveVariants is static, so it is restored even when an assertion fails, or the
			// variant would leak into later tests.
			AssetBundleManager.ActiveVariants = new string[0];
		}
	}

	[Fact]
	public void GetSizeForDown_PackagedCopyOfTheSameHashCountsAsStreaming_OtherwiseNetwork_CachedOnlyWhenCheckingTheCache()
	{
		AssetBundleManager m = Manager("a " + H1, "s " + H1, "t " + H1, "c " + H1, "n " + H1);
		m.SetAssetCaching("c");
		Reach.Tables(new Dictionary<string, int> { { "a", 10 }, { "s", 100 }, { "t", 1000 }, { "c", 10000 } },
			new Dictionary<string, StreamingAssetBundle> {
				{ "s", new StreamingAssetBundle { name = "s", hash128 = H1 } },
				{ "t", new StreamingAssetBundle { name = "t", hash128 = H2 } } });
		AssetBundleUpdate abu = Idle();
		int net, streaming;

		// The sum is a 10 plus t 1000 from the network, because t's packaged hash H2 differs from
		// the manifest's H1, giving 1010. The matching packaged s counts 100 as streaming, the
		// cached c is skipped, and n has no size entry and adds nothing.
		abu.GetSizeForDown(new[] { "a", "s", "t", "c", "n" }, true, false, out net, out streaming);
		Assert.Equal(new[] { 1010, 100 }, new[] { net, streaming });

		// Without the cache check, a cached bundle is counted too, and from the network even
		// where the packaged copy matches.
		m.SetAssetCaching("s");
		abu.GetSizeForDown(new[] { "s", "c" }, false, false, out net, out streaming);
		// The network total is 100 for s plus 10000 for c.
		Assert.Equal(new[] { 10100, 0 }, new[] { net, streaming });
	}

	[Fact]
	public void Init_StopsWithAnErrorWhenTheAddressCannotBeRead_WhenTheServerSendsAMessage_WhenTheVersionListIsNoStringArray()
	{
		string dir = Path.Combine(Path.GetTempPath(), "abu-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string ask = Path.Combine(dir, "requestdownload");
		string settings = Path.Combine(dir, "settings.json");
		// The settings point the download-address URL at a file that does not exist yet, so the
		// first run fails to read it.
		File.WriteAllText(settings, "{\"SJSH_Config\":{\"SJSH_GGURL\":\"" + new Uri(ask).AbsoluteUri + "\"}}");
		string oldSettings = Environment.GetEnvironmentVariable("GAME_SETTINGS");
		// The settings path comes from this environment variable, and StarUtil.Reload makes it be
		// read again. The finally block restores the old value and reloads.
		Environment.SetEnvironmentVariable("GAME_SETTINGS", settings);
		StarUtil.Reload();
		try
		{
			Player.Reset();
			// Clears both init flags so that the first run starts a fresh initialisation.
			Reach.EndInit();
			AssetBundleUpdate abu = new GameObject("AssetBundleUpdate").AddComponent<AssetBundleUpdate>();
			Assert.Equal(LanguageCoverData.GetCover(102, null, '#'), RunUntilError(abu));

			// Whatever the address file holds is treated as the server's reply, and "H*closed"
			// comes back verbatim as the error.
			File.WriteAllText(ask, "H*closed");
			abu.ResetInit();
			Assert.Equal("H*closed", RunUntilError(abu));

			// The address now resolves to the temp folder, but version.txt holds a JSON object
			// rather than a string array, which gives cover 104. IsInitialize stays false after
			// this failure.
			File.WriteAllText(ask, new Uri(dir + "/").AbsoluteUri);
			File.WriteAllText(Path.Combine(dir, "version.txt"), "{\"v\":1}");
			abu.ResetInit();
			Assert.Equal(LanguageCoverData.GetCover(104, null, '#'), RunUntilError(abu));
			Assert.False(AssetBundleUpdate.IsInitialize);
		}
		finally
		{
			Player.Reset();
			Reach.EndInit();
			Environment.SetEnvironmentVariable("GAME_SETTINGS", oldSettings);
			StarUtil.Reload();
			Directory.Delete(dir, true);
		}
	}

	/// <summary>
	/// This loops for up to 500 frames and sleeps 1 ms each time so background file reads can
	/// finish. It returns string.Empty if no error appeared in that time.
	/// </summary>
	static string RunUntilError(AssetBundleUpdate abu)
	{
		for (int i = 0; i < 500 && abu.Error == string.Empty; i++)
		{
			Player.Frame();
			System.Threading.Thread.Sleep(1);
		}
		return abu.Error;
	}
}
