/*
 * Checks that Port_Version's private UpdataBaseData writes a BaseData reply into the local table
 * it names, matching rows by id, and then stores the online gv in base_version.
 */
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

// Singleton and its database are shared engine state.
[Collection("engine")]
public class PortVersionTests
{
	[Fact]
	public void UpdataBaseData_MatchesOnlineRowsByKey_InsertsANewOne_RaisesTheTablesGv()
	{
		Player.Reset();
		Singleton god = TestDb.Open();
		god.DBH.dbManager.dbManager.Execute("CREATE TABLE IF NOT EXISTS base_version (id INTEGER PRIMARY KEY, name TEXT, gv INTEGER)");
		// The local gv is 1, while the online entry loaded below gives 2; afterwards the row must
		// hold 2.
		god.DBH.dbManager.dbManager.Execute("INSERT INTO base_version VALUES (900, 'base_rowtest', 1)");
		god.DBH.dbManager.dbManager.Execute("CREATE TABLE base_rowtest (id INTEGER PRIMARY KEY, title TEXT)");
		god.DBH.dbManager.dbManager.Execute("INSERT INTO base_rowtest VALUES (1, 'a'), (2, 'b')");
		var port = new Port_Version();
		port.Load(JsonMapper.ToObject("[{\"id\":900,\"name\":\"base_rowtest\",\"gv\":2}]"));

		// the BaseData.get reply: row 2 changed, row 3 new
		JsonData reply = JsonMapper.ToObject("{\"base_rowtest\":[{\"id\":1,\"title\":\"a\"},{\"id\":2,\"title\":\"B\"},{\"id\":3,\"title\":\"c\"}]}");
		// The method is non-public, so it is reached through reflection; its third argument is
		// passed as null.
		typeof(Port_Version).GetMethod("UpdataBaseData", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(port, new object[] { reply, new[] { "base_rowtest" }, null });

		// Row 1 stays as it was, row 2 takes its new title and row 3 is added.
		Assert.Equal(new[] { "1 a", "2 B", "3 c" }, god.DBH.SelectDB("base_rowtest", "1", "id").rows.Select(r => r.fields[0] + " " + r.fields[1]));
		Assert.Equal(2, god.DBH.SelectDB<Base_version>("base_version", "id = 900")[0].gv);
	}
}
