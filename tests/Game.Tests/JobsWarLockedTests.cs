using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static MainCity;

/// <summary>
/// The guild war's locked fight, as the account captain, whose GuildFight.open reply "Main.test.replies" keeps (the
/// war in its fighting phase, the player's team and the enemy team Raven locked in a fight with each other), and the
/// member ranks the guild's leader gives.
/// </summary>
[Collection("engine")]
public class JobsWarLockedTests
{
	// this test's own reply (of the account, or else of every player) to a command, in place of the stored one (another server state than
	// gameserver.json's); gives the stored one
	static string Reply(MainCity city, string account, string name, string json)
	{
		System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		Host host = (Host)typeof(MainCity).GetField("host", hidden).GetValue(city);
		JsonData replies = (JsonData)typeof(Servers.GameServer).GetField("replies", hidden).GetValue(host.game);
		if (account == null)
		{
			string all = replies[name].ToJson();
			replies[name] = JsonMapper.ToObject(json);
			return all;
		}
		JsonData own = replies["Main.test.replies"][account];
		string stored = own[name].ToJson();
		own[name] = JsonMapper.ToObject(json);
		// set again at each level: a JsonData keeps the text it last gave until it is set itself
		replies["Main.test.replies"][account] = own;
		return stored;
	}

	const string Question = "txtContent \"Your team has an unfinished fight. Go on with it?\"";

	// the war board's own re-poll (GuildFight.open), once the last question has gone, and its question about the locked fight
	static void AskedAgain(MainCity city)
	{
		city.Until(() => !city.Screen().Contains(Question), "the question gone");
		GuildFightList.instance.toOpen();
		city.Until(() => city.Screen().Contains(Question), "the question about the locked fight");
	}

	[Fact]
	public void GuildWarLockedFight_NoReleasesTheTeam_YesResumesTheFight_NotWhenTheEnemyIsGone()
	{
		using (MainCity city = new MainCity("captain"))
		{
			JobsGuildMainTests.WarBoard(city);
			city.Until(() => city.Screen().Contains(Question), "the question about the locked fight");
			Panel<TipDialog>().OnClickCancel();
			city.Until(() => city.LastCommand("GuildFight.ask") != null, "the release");
			Assert.Equal(0, (int)city.LastCommand("GuildFight.ask")["type"]);
			Assert.Equal(80001, (int)city.LastCommand("GuildFight.ask")["id"]);
			Assert.False(GameInfo.isStartFight);

			// asked again, the server answers that the enemy is gone
			string players = Reply(city, "captain", "GuildFight.ask?type=1", "{}");
			AskedAgain(city);
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txtContent \"That player is gone: no fight\""), "the refusal");
			Assert.Equal(1, (int)city.LastCommand("GuildFight.ask")["type"]);
			Assert.False(GameInfo.isStartFight);

			Reply(city, "captain", "GuildFight.ask?type=1", players);
			AskedAgain(city);
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => GameInfo.isStartFight, "the resumed fight");
			Assert.True(GameInfo.fightSType.isGuild);
			Assert.Equal(80001, (int)city.LastCommand("GuildFight.ask")["id"]);
		}
	}

	// the member row of that name on the member list
	static Guild_MemberCell Row(string name)
	{
		return System.Array.Find(Object.FindObjectsOfType<Guild_MemberCell>(), c => c.transform.Find("txt_name").GetComponent<Text>().text.StartsWith(name));
	}

	static string Label(string name, string button)
	{
		return Row(name).transform.Find(button).GetComponent<Text>().text;
	}

	[Fact]
	public void GuildHandOver_TheLeaderHandsTheGuildToAnElderOnlineToday_NotToOneAwayForDays()
	{
		using (MainCity city = new MainCity())
		{
			// the guild's members as the server has them: Cinder an elder too, last online three days before
			Reply(city, null, "Guild.guildMember", "{\"user_guild_member\": [{\"id\": 2, \"gid\": 303, \"uid\": 20011, \"name\": \"Brook\", \"lv\": 15, \"duty\": 1, \"devote\": 120, \"todayDevote\": 10, \"timeLogin\": 1700000000, \"exitTime\": 0, \"signTime\": 0, \"signAward\": \"\"}, "
				+ "{\"id\": 3, \"gid\": 303, \"uid\": 20012, \"name\": \"Cinder\", \"lv\": 9, \"duty\": 1, \"devote\": 40, \"todayDevote\": 0, \"timeLogin\": 1699740000, \"exitTime\": 0, \"signTime\": 0, \"signAward\": \"\"}]}");
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			city.Until(() => Row("Cinder") != null, "the member list");
			Assert.Equal("Hand over", Label("Cinder", "txtLeft"));
			Row("Cinder").OnClickLeft();
			city.Until(() => city.Screen().Contains("txtContent \"That elder has been away for days: the guild can't be handed over\""), "the refusal");
			Assert.Null(city.LastCommand("Guild.manageGuild"));

			Row("Brook").OnClickLeft();
			city.Until(() => city.Screen().Contains("txtContent \"Hand the guild over to this elder?\""), "the question");
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => Label("Player", "txtRight") == "Leave", "the player an elder");
			JsonData handOver = city.LastCommand("Guild.manageGuild");
			Assert.Equal(0, (int)handOver["type"]);
			Assert.Equal(20011, (int)handOver["fid"]);
			Assert.Equal(2, DataPort.guild.GetDataAllUserMember().Find(m => m.uid == 20011).duty);
			Assert.False(Row("Brook").transform.Find("btnLeft").gameObject.activeSelf);
		}
	}
}
