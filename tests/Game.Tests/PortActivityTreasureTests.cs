/*
 * Checks the treasure port and its log port after Load: the port singles out the current user's
 * record but keeps every loaded one, and the log, fed one record per Load call, finds each by id.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// Singleton (the server time, the timers) and DataPort.user are shared engine state.
[Collection("engine")]
public class PortActivityTreasureTests
{
	[Fact]
	public void GetUserOne_FindsThePlayersRecord_KeepsTheOthers_TheLogFindsItsRecordById()
	{
		Player.Reset();
		// The current uid is 8, so GetUserOne must pick record 2 and not record 1, whose uid is 7.
		DataPort.user.data = new User(JsonMapper.ToObject("{\"uid\":8}"));
		var port = new Port_ActivityTreasure();
		port.Load(JsonMapper.ToObject("[{\"id\":1,\"uid\":7,\"num\":1,\"ET\":0},{\"id\":2,\"uid\":8,\"num\":3,\"ET\":0}]"));

		Assert.Equal(2, port.GetUserOne().id);
		Assert.Equal(new[] { 1, 2 }, port.GetDataAll().Select(t => t.id));
		Assert.Equal(7, port.GetSection(1).uid);

		var log = new Port_ActivityTreasureLog();
		log.Load(JsonMapper.ToObject("{\"id\":5,\"uid\":7,\"name\":\"a\",\"time\":0,\"content\":\"\"}"));
		log.Load(JsonMapper.ToObject("{\"id\":6,\"uid\":8,\"name\":\"b\",\"time\":0,\"content\":\"\"}"));
		Assert.Equal("b", log.GetSection(6).name);
	}
}
