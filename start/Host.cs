using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using Servers;

/// <summary>
/// This machine for one run: the persistent data folder, the server stand-ins on 127.0.0.1, the
/// asset folder, and the settings file pointing at them.
/// </summary>
sealed class Host : IDisposable
{
	public GameServer game;
	public AccountServer account;
	public string assets;
	public string settings;
	string persistent;
	// the variables as they were before Start set them
	string savedPersistent, savedSettings;

	public static string RepoRoot()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
					return d.FullName;
		return Directory.GetCurrentDirectory();
	}

	public void Start()
	{
		string root = RepoRoot();
		savedPersistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
		savedSettings = Environment.GetEnvironmentVariable("GAME_SETTINGS");
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
		{
			persistent = Directory.CreateTempSubdirectory("player-").FullName;
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
		}

		string source = Environment.GetEnvironmentVariable("GAME_SETTINGS");
		if (string.IsNullOrEmpty(source))
			source = Path.Combine(root, "start", "settings.json");
		JsonNode json = JsonNode.Parse(File.ReadAllText(source));
		JsonNode meta = json["SJSH_Config"];

		game = new GameServer(GameServer.DefaultDataFile, Port((string)meta["SJSH_WorldPort"]));
		try
		{
			game.Start();
		}
		catch (SocketException)
		{
			game = new GameServer(GameServer.DefaultDataFile, 0);
			game.Start();
		}
		account = new AccountServer(new Uri((string)meta["SJSH_authURL"]).Port);
		try
		{
			account.Start();
		}
		catch (HttpListenerException)
		{
			account = new AccountServer(0);
			account.Start();
		}

		JsonArray existing = json["accounts"] as JsonArray;
		if (existing != null)
			foreach (JsonNode a in existing)
				// an account named as a stored player (Main.test.accounts, e.g. wanderer) plays that player
				game.StoredAccount(account.Add((string)a["username"], (string)a["password"], (string)a["email"], (string)a["mobile"]), (string)a["username"]);
		// an account made through the register form has no role on the game server yet
		account.Registered += game.NewAccount;

		assets = Directory.CreateTempSubdirectory("assets-").FullName;
		// the e-mails and text messages the account server sends (its verification codes)
		account.Outbox = Path.Combine(assets, "outbox.txt");
		string requestUrl = AssetServer.Layout(assets, Path.Combine(root, "data"), PlatformName(), AssetServer.DefaultPrefabTable);

		meta["SJSH_WorldIP"] = "127.0.0.1";
		meta["SJSH_WorldPort"] = game.Port.ToString();
		meta["SJSH_authURL"] = account.Url;
		if (meta["SJSH_payURL"] != null)
			meta["SJSH_payURL"] = account.Url + new Uri((string)meta["SJSH_payURL"]).AbsolutePath.TrimStart('/');
		meta["SJSH_GGURL"] = requestUrl;
		settings = Path.Combine(assets, "settings.json");
		File.WriteAllText(settings, json.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		Environment.SetEnvironmentVariable("GAME_SETTINGS", settings);
		com.pelsalio.starutil.StarUtil.Reload();
	}

	static int Port(string text)
	{
		int port;
		return int.TryParse(text, out port) ? port : 0;
	}

	/// <summary>The manifest bundle's name: what the game's Utility.GetPlatformName answers, once it is in the build.</summary>
	static string PlatformName()
	{
		Assembly game = Assembly.Load(new AssemblyName("Game"));
		foreach (string name in new[] { "AssetBundles.Utility", "com.pelsalio.starutil.Utility" })
		{
			Type utility = game.GetType(name, false) ?? typeof(com.pelsalio.starutil.StarUtil).Assembly.GetType(name, false);
			MethodInfo m = utility == null ? null : utility.GetMethod("GetPlatformName", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
			if (m != null)
				return (string)m.Invoke(null, null);
		}
		return "Windows";
	}

	public void Dispose()
	{
		if (game != null)
			game.Dispose();
		if (account != null)
			account.Dispose();
		foreach (string dir in new[] { assets, persistent })
		{
			try
			{
				if (dir != null)
					Directory.Delete(dir, true);
			}
			catch (IOException)
			{
			}
		}
		if (settings != null)
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", savedPersistent);
			Environment.SetEnvironmentVariable("GAME_SETTINGS", savedSettings);
			com.pelsalio.starutil.StarUtil.Reload();
		}
	}
}
