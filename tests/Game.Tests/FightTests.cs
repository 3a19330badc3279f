using System;
using System.IO;
using System.Linq;
using AssetBundles;
using LitJson;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class FightTests
{
	static void RunUntil(Func<bool> done, float seconds)
	{
		// gives up once both the game's clock and the wall clock have run that long (files and sockets take real time)
		float end = Time.unscaledTime + seconds;
		var real = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && (Time.unscaledTime < end || real.Elapsed.TotalSeconds < seconds))
		{
			Player.Frame();
			FightClips.Step();
		}
	}

	[Fact]
	public void Stage1011_RunsOnItsOwnToItsEnd_WCLThenCopyEndFightReachTheServer()
	{
		Player.Reset();
		using (Host host = new Host())
		{
			host.Start();
			SceneTable.Register();

			BaseISingleton<AssetBundleManager>.CreateInstance(true);
			AssetBundleManager.SetSourceAssetBundleURL(File.ReadAllText(Path.Combine(host.assets, "requestdownload")).Trim());
			AssetBundleLoadManifestOperation manifest = AssetBundleManager.Initialize(Utility.GetPlatformName());
			RunUntil(() => AssetBundleManager.AssetBundleManifestObject != null, 5);
			string[] bundles = { "db", "fight/role", "fight/ui", "fight/eff" };
			foreach (string bundle in bundles)
				AssetBundleManager.LoadAssetBundle(bundle);
			string error;
			RunUntil(() => bundles.All(b => AssetBundleManager.GetLoadedAssetBundle(b, out error) != null), 5);
			Singleton.Instance.InitDB();

			bool answered = false;
			SocketController.ensureHost("127.0.0.1", host.game.Port);
			SocketController.api("Main.test", new JsonData(), j => answered = true);
			RunUntil(() => answered, 5);

			GameInfo.LoadBattleScene(DataPort.copy.GetSection(1011), 0);
			RunUntil(() => host.game.Received.Contains("Copy.endFight"), 200);
			Assert.True(GameInfo.isFightEnd);
			Assert.Equal(new[] { "W.CL", "Copy.endFight" }, host.game.Received.Where(n => n == "W.CL" || n == "Copy.endFight"));
		}
	}
}
