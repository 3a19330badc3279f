using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The program in its main city, joined as the start joins it: the start's Host (servers, settings,
/// temp folders) and scene table, the cover scene with its clip events, then the game server's
/// Main.test through the game's own SocketController and Cover, whose LogoScript loads the bundles
/// and the database and goes on to the town and Main scenes. Engine tests: [Collection("engine")].
/// </summary>
public sealed class MainCity : IDisposable
{
	/// <summary>The one object of that type in the scenes (a panel, its controller), or null.</summary>
	public static T Panel<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>The text of the label at that path under the panel.</summary>
	public static string Text(Component panel, string path)
	{
		return panel.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
	}

	readonly string savedSettings;
	readonly Host host;
	readonly Action<JsonData> onConnectGame;

	/// <param name="account">a stored account (Main.test.accounts in gameserver.json) the join plays, as its login would; none: Main.test</param>
	/// <param name="paid">what the test itself sets on the game server before the login (GameServer.Pay): a paid player, which no stored account is</param>
	public MainCity(string account = null, Action<Servers.GameServer> paid = null)
	{
		Player.Reset();
		savedSettings = Environment.GetEnvironmentVariable("GAME_SETTINGS");
		host = new Host();
		host.Start();
		if (paid != null)
			paid(host.game);
		// after the Host has set this run's own persistent folder, which the stand-in reads then
		Fresh();
		com.pelsalio.starutil.StarUtil.Reload();
		SceneManager.LoadScene(SceneTable.Register());
		Until(() => Cover.instance != null, "the cover scene");

		GameVO.IP = "127.0.0.1";
		GameVO.Port = host.game.Port;
		if (account != null)
			UserVO.openid = account;
		MethodInfo onConnect = typeof(Cover).GetMethod("OnConnectGameServer", BindingFlags.Instance | BindingFlags.NonPublic);
		// the cover's own handler, which it removes once connected, as when the cover connects
		onConnectGame = (Action<JsonData>)Delegate.CreateDelegate(typeof(Action<JsonData>), Cover.instance, onConnect);
		SocketController.connectGame(onConnectGame);
		// the player accepts the download prompt LogoScript shows before the first bundles
		Until(() => UnityEngine.Object.FindObjectOfType<TipDialog>() != null || MainController.instance != null, "the download prompt");
		TipDialog prompt = UnityEngine.Object.FindObjectOfType<TipDialog>();
		if (prompt != null)
			prompt.OnClickEnter();
		Until(() => MainController.instance != null && DataPort.user.data != null, "the main city");
		Frames(10);
	}

	/// <summary>Opens a panel as the game does; the result is what the panel's Awake/Start show after a few frames,
	/// and once the server has answered what they asked.</summary>
	public void OpenUI(string viewName, object data = null)
	{
		MainController.OpenUI(viewName, null, data);
		Frames(10);
		// the replies to what it asked come over the socket in real time (at most thirty seconds, on a busy machine)
		DateTime end = DateTime.UtcNow.AddSeconds(30);
		while (OldAPI.MainDispatcher.callbacks.Count() > 0 && DateTime.UtcNow < end)
		{
			Frames(1);
			System.Threading.Thread.Sleep(1);
		}
		Frames(2);
	}

	/// <summary>The main role's panel from the main city's floor button, on its gear page.</summary>
	public void OpenRoleGear()
	{
		MainController.instance.OnClickFloorBtn(MainController.instance.transform.Find("tabBtns2").GetComponent<UnityEngine.UI.Button>());
		Until(() => UnityEngine.Object.FindObjectOfType<HeroUpgrade_MainRole>() != null, "the main role's panel");
		Frames(10);
		UnityEngine.Object.FindObjectOfType<HeroUpgrade_MainRole>().SwitchPage(1);
		Frames(2);
	}

	/// <summary>
	/// What a join leaves in this process and a fresh one has not: the game's statics as they were,
	/// the bundle system's loaded bundles, the working copy of the database.
	/// </summary>
	static void Fresh()
	{
		// the link to the last join's server goes with its statics
		Server.SocketServer.Close();
		GameStatics.Restore();
		AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
		// the database's working copy another test left in this process's folder: the join copies the db bundle's afresh
		foreach (string db in System.IO.Directory.GetFiles(Application.persistentDataPath, "_db*"))
			System.IO.File.Delete(db);
	}

	/// <summary>The campaign map from the main city's stage button, and a finger on its chapter 1.</summary>
	public void OpenChapter1()
	{
		OpenUI("CopySelect");
		Until(() => CopySelectMap.single != null, "the campaign map");
		MapDrag map = CopySelectMap.single.GetComponent<MapDrag>();
		map.OnTouch_Down();
		map.EasyTouch_Up(CopySelectMap.single.transform.Find("chapter_1").gameObject);
	}

	/// <summary>
	/// A fight's go button with heroes owned outside the line-up: the dialog that offers the formation
	/// first (46019), answered "Fight now".
	/// </summary>
	public void FightNow()
	{
		Until(() => UnityEngine.Object.FindObjectOfType<TipDialog>() != null, "the formation dialog");
		UnityEngine.Object.FindObjectOfType<TipDialog>().OnClickCancel();
	}

	/// <summary>Typed commands, as the start takes them.</summary>
	public void Type(params string[] lines)
	{
		foreach (string line in lines)
			Commands.Run(line, () => Frames(1));
	}

	/// <summary>Frames as on a device, whose frames lie far apart: while the game waits for the reply to a request it
	/// sent less than ten seconds ago (a busy machine; at most that long for one the server leaves unanswered), the next
	/// frame waits for a message to come over the socket (the start paces its frames to the wall clock instead).</summary>
	public void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			while (AwaitsReply() && Received().Count == 0)
				System.Threading.Thread.Sleep(1);
			Player.Frame();
			Clips.Step();
		}
	}

	// when each request that awaits its reply was first seen waiting
	readonly Dictionary<string, DateTime> sent = new Dictionary<string, DateTime>();

	/// <summary>Whether the game awaits the reply to a request it sent less than ten seconds ago.</summary>
	bool AwaitsReply()
	{
		if (Server.Net.NetChannels.link == null)
			return false;
		Dictionary<string, Action<JsonData>> waiting = (Dictionary<string, Action<JsonData>>)typeof(OldAPI.CallbackList)
			.GetField("callbackList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(OldAPI.MainDispatcher.callbacks);
		foreach (string sig in sent.Keys.Except(waiting.Keys).ToList())
			sent.Remove(sig);
		foreach (string sig in waiting.Keys.Except(sent.Keys).ToList())
			sent[sig] = DateTime.UtcNow;
		return waiting.Keys.Any(sig => DateTime.UtcNow < sent[sig].AddSeconds(10));
	}

	/// <summary>The messages come over the socket that the game has not taken yet.</summary>
	static Queue<FluorineFx.ASObject> Received()
	{
		return (Queue<FluorineFx.ASObject>)typeof(Server.Objects.NetChannel)
			.GetField("received", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Server.Net.NetChannels.link);
	}

	/// <summary>Frames until the condition holds (replies come over the socket), at most thirty seconds of real time (a busy machine).</summary>
	public void Until(Func<bool> done, string what)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(30);
		while (!done())
		{
			Assert.True(DateTime.UtcNow < end, "never reached " + what + "\n" + Screen() + string.Join("\n", Player.Errors));
			Frames(1);
			System.Threading.Thread.Sleep(1);
		}
	}

	/// <summary>Frames until the server has that command (a fight's end), at most that long of the fight's clock; its arguments.</summary>
	public JsonData FightToItsEnd(string command, float seconds)
	{
		float end = Time.time + seconds;
		while (LastCommand(command) == null && Time.time < end)
			Frames(1);
		Assert.NotNull(LastCommand(command));
		return LastCommand(command);
	}

	public string Screen()
	{
		return Player.Dump();
	}

	/// <summary>The arguments of the last command of that name the game server received, or null.</summary>
	public JsonData LastCommand(string name)
	{
		return host.game.Last(name);
	}

	public void Dispose()
	{
		// as Cover takes its own handler off once connected
		SocketController.RemoveHandle("local_connect", onConnectGame);
		Player.Reset();
		Fresh();
		host.Dispose();
		Environment.SetEnvironmentVariable("GAME_SETTINGS", savedSettings);
		com.pelsalio.starutil.StarUtil.Reload();
	}
}
