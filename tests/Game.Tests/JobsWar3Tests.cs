using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The guild war's locked fight, as the account captain, whose GuildFight.open reply "Main.test.replies" keeps (the
/// war in its fighting phase, the player's team and the enemy team Raven locked in a fight with each other), and the
/// member ranks the guild's leader gives.
/// </summary>
[Collection("engine")]
public class JobsWar3Tests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	// this test's own reply of the account to a command, in place of the stored one (another server state than gameserver.json's); gives the stored one
	static string Reply(MainCity city, string account, string name, string json)
	{
		System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		Host host = (Host)typeof(MainCity).GetField("host", hidden).GetValue(city);
		JsonData replies = (JsonData)typeof(Servers.GameServer).GetField("replies", hidden).GetValue(host.game);
		JsonData own = replies["Main.test.replies"][account];
		string stored = own[name].ToJson();
		own[name] = JsonMapper.ToObject(json);
		// set again at each level: a JsonData keeps the text it last gave until it is set itself
		replies["Main.test.replies"][account] = own;
		return stored;
	}

	// the war board from the guild's activities, once it has asked about the locked fight
	static void WarBoard(MainCity city)
	{
		city.OpenUI("GuildMain");
		city.Until(() => Object.FindObjectsOfType<Guild_ListCell>().Length == 2, "the guild list");
		System.Array.Find(Object.FindObjectsOfType<Guild_ListCell>(), c => c.transform.Find("txt_name").GetComponent<Text>().text == "Dawn").OnClickApply();
		city.Until(() => city.Screen().Contains("txtContent \"You joined the guild\""), "joining Dawn");
		city.OpenUI("GuildMain");
		Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
		city.Frames(10);
		System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == "Objs3").onClick();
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
			WarBoard(city);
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
}
