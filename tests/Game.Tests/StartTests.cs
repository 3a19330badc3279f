using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start's jobs, run as a new user runs them: the start's Host (servers on 127.0.0.1, settings,
/// temp folders), its scene table and clip events, and the typed commands of the README.
/// </summary>
[Collection("engine")]
public class StartTests
{
	internal sealed class Run : IDisposable
	{
		static readonly string[] variables = { "GAME_SETTINGS", "UNITY_PERSISTENT_DATA_PATH" };
		readonly string[] saved = new string[variables.Length];
		public readonly Host host = new Host();

		public Run()
		{
			Player.Reset();
			Fresh();
			for (int i = 0; i < variables.Length; i++)
				saved[i] = Environment.GetEnvironmentVariable(variables[i]);
			// a new user's machine: the Host makes a fresh persistent data folder (no saved login)
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
			host.Start();
			com.pelsalio.starutil.StarUtil.Reload();
			Singleton.CreatBg();
			SceneManager.LoadScene(SceneTable.Register());
			Until(() => Player.Dump().Contains("Account.Init"), "the login screen");
		}

		/// <summary>The program started anew: the game's statics as a fresh process has them, no bundles loaded.</summary>
		static void Fresh()
		{
			GameStatics.Restore();
			AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
		}

		/// <summary>Typed commands, one a line, as the start takes them.</summary>
		public void Type(params string[] lines)
		{
			foreach (string line in lines)
				Commands.Run(line, Frame);
		}

		static void Frame()
		{
			Player.Frame();
			Clips.Step();
		}

		/// <summary>Frames until the condition holds (replies come over HTTP and the socket), at most twenty seconds.</summary>
		public void Until(Func<bool> done, string what)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(20);
			while (!done())
			{
				Assert.True(DateTime.UtcNow < end, "never reached " + what + " (server got " + string.Join(", ", Received()) + ")\n" + Player.Dump() + string.Join("\n", Player.Errors));
				Frame();
				System.Threading.Thread.Sleep(1);
			}
		}

		/// <summary>Enters the zone shown on the start view and accepts the download the bundle update asks for.</summary>
		public void EnterZone()
		{
			Type("call Cover Cover.OnClickEnterCurrentZone");
			Until(() => UnityEngine.Object.FindObjectOfType<TipDialog>() != null, "the download prompt");
			Type("call CanvasFront/TipDialog(Clone) TipDialog.OnClickEnter");
		}

		public List<string> Received()
		{
			lock (host.game.Received)
				return host.game.Received.ToList();
		}

		public void Dispose()
		{
			Player.Reset();
			Fresh();
			host.Dispose();
			for (int i = 0; i < variables.Length; i++)
				Environment.SetEnvironmentVariable(variables[i], saved[i]);
			com.pelsalio.starutil.StarUtil.Reload();
		}
	}

	[Fact]
	public void VisitorLoginReachesTheMainCity()
	{
		using (Run run = new Run())
		{
			run.Type("call Cover Cover.OnClickVisitorLogin");
			run.Until(() => Player.Dump().Contains("Account.Start"), "the server list");
			run.EnterZone();
			run.Until(() => MainTop.instances != null, "the main city");

			string screen = Player.Dump();
			Assert.Contains("txt_name \"Player\"", screen);
			Assert.Contains("txt_lv \"L12\"", screen);
			Assert.Contains("txt_goldS \"5,000\"", screen);
			Assert.Equal("scene_1", ControllerScene.curSceneType);
			Assert.Equal(new[] { "World.servers", "World.enterZone", "Main.test" }, run.Received().Take(3));
		}
	}

	[Fact]
	public void AccountLoginListsTheServers()
	{
		using (Run run = new Run())
		{
			run.Type("type UIViewManager/Account.Login/inputsLogin/0 player1",
				"type UIViewManager/Account.Login/inputsLogin/1 secret1",
				"call Cover Cover.OnClickAccountLogin UIViewManager/Account.Login/togIsAgree");
			run.Until(() => Player.Dump().Contains("Account.Start"), "the server list");

			Assert.Contains("txtName \"S1\"", Player.Dump());
			Assert.Equal("World.servers", run.Received().Single());
		}
	}

	[Fact]
	public void WrongPasswordShowsTheAccountError()
	{
		using (Run run = new Run())
		{
			run.Type("type UIViewManager/Account.Login/inputsLogin/0 player1",
				"type UIViewManager/Account.Login/inputsLogin/1 wrong12",
				"call Cover Cover.OnClickAccountLogin UIViewManager/Account.Login/togIsAgree");
			run.Until(() => TipSys.instance != null, "the account error");

			Assert.Contains("txtContent \"" + SDK.Code2Msg("1004") + "\"", Player.Dump());
			Assert.Empty(run.Received());
		}
	}

	[Fact]
	public void NewAccountChoosesARole()
	{
		using (Run run = new Run())
		{
			run.Type("type UIViewManager/Account.Register/inputsRegister/0 newplayer",
				"type UIViewManager/Account.Register/inputsRegister/1 secret2",
				"type UIViewManager/Account.Register/inputsRegister/2 secret2",
				"type UIViewManager/Account.Register/inputsRegister/3 new@example.com",
				"call Cover Cover.OnClickAccountRegister UIViewManager/Account.Register/togIsAgree");
			run.Until(() => Player.Dump().Contains("Account.Start"), "the server list");
			run.EnterZone();
			run.Until(() => Player.Dump().Contains("btnSkip"), "scene_open with its download done");
			run.Type("call SceneOpen SceneOpenController.OnClickSkip");
			run.Until(() => UnityEngine.Object.FindObjectOfType<ChooseRoleController>() != null, "Scene_Pick");
			// the roles come on over a few seconds, the first role's win pose last
			run.Type("wait 3", "call ChooseRole ChooseRoleController.OnClickBtnChoose");
			run.Until(() => GameVO.status == GameVO.GameStatus.InGame, "the call of the first fight");

			Assert.Equal(BaseIDSet.MAIN_ROLE[0], (int)run.host.game.Last("Main.test")["roleId"]);
			Assert.Equal(2, run.Received().Count(c => c == "Main.test"));
		}
	}
}
