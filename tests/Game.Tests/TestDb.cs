using System;
using System.IO;
using System.IO.Compression;
using SimpleSQL;
using UnityEngine;

// Opens the game's database the way Singleton.InitDB does: the db built from data/
// (plus the rows a test adds) handed to the Singleton's SimpleSQLManager as its database file.
static class TestDb
{
	static byte[] bytes;

	public static Singleton Open()
	{
		if (bytes == null)
		{
			string root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Game.sln")))
			{
				root = Path.GetDirectoryName(root.TrimEnd('/'));
			}
			string dir = Path.Combine(Path.GetTempPath(), "testdb-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			byte[] built = Servers.AssetServer.BuildDatabase(Path.Combine(root, "data"), dir);
			string path = Path.Combine(dir, "game.db");
			File.WriteAllBytes(path, built);
			using (var conn = new SQLiteConnection(path))
			{
				// typeID, openType, mid, lv, vipLv, beforState, lockico
				Row(conn, 101, 1601, 1, 0, 20, 5, 0, 0);
				Row(conn, 102, 401, 1, 0, 20, 0, 0, 0);
				Row(conn, 103, 401, 1, 0, 1, 0, 0, 0);
				Row(conn, 104, 1701, 3, 50, 1, 0, 0, 0);
				Row(conn, 105, 1801, 1, 0, 20, 0, 3, -1);
			}
			// The db bundle as the asset server makes it: a zip whose _db entry is the database file.
			var zip = new MemoryStream();
			using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
			using (Stream entry = archive.CreateEntry("_db.bytes").Open())
			{
				byte[] db = File.ReadAllBytes(path);
				entry.Write(db, 0, db.Length);
			}
			bytes = zip.ToArray();
			Directory.Delete(dir, true);
		}
		Singleton god = Singleton.isValue ? Singleton.Instance : new GameObject("God").AddComponent<Singleton>();
		god.sqlManager.overwriteIfExists = true;
		god.sqlManager.databaseFile = AssetBundle.LoadFromMemory(bytes).LoadAsset<TextAsset>("_db");
		god.DBH.Init(god.sqlManager);
		return god;
	}

	static void Row(SQLiteConnection conn, int id, int typeID, int openType, int mid, int lv, int vipLv, int beforState, int lockico)
	{
		conn.Execute("INSERT INTO base_openfunc (id, typeID, name, name2, openType, mid, lv, vipLv, tip, tipNext, weakTip, beforState, enterType, tipico, lockico, tweenTo, viewName, ico, info)"
			+ " VALUES (?, ?, '', '', ?, ?, ?, ?, 0, 0, 0, ?, 0, 0, ?, '', '', '', '')", id, typeID, openType, mid, lv, vipLv, beforState, lockico);
	}
}
