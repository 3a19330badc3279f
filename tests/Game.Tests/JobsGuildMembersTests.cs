/*
 * Each test builds a MainCity, sometimes for a named account and with a game.Pay callback that
 * supplies server replies keyed by command. It reaches the guild through the JobsGuildMainTests
 * helpers and calls panel handlers directly. It then waits with Until on the rendered screen text
 * and checks what LastCommand recorded as sent. Row finds a member cell by its name text, and
 * Ranked builds the worship ranking JSON that one test feeds in as two successive replies. The
 * shared "engine" collection keeps xUnit from running these tests in parallel with others in that
 * collection.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Jobs (guild join requests refused or taken all at once, the guild list's pages, a member's profile, the
/// Manito panel's friend and flower buttons): each from the main city as the player goes, asserting what
/// shows and what reached the server.
/// </summary>
[Collection("engine")]
public class JobsGuildMembersTests
{
	[Fact]
	public void GuildMembers_RefusingEveryRequestEmptiesTheRequestsTab()
	{
		using (MainCity city = new MainCity())
		{
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			// The members count marks the member tab as loaded; the requests tab is opened only
			// after it.
			city.Until(() => city.Screen().Contains("txt_member \"Members 3/20\""), "the member list");
			Panel<Guild_Member>().OnClickApply();
			city.Until(() => city.Screen().Contains("txt_name \"Dale   Lv.14\""), "the join request");

			Panel<Guild_Member>().OnClickOneKeyNo();
			city.Until(() => !city.Screen().Contains("Dale"), "the refused request gone");

			// The one-key refusal sends type 0 with no fid, as these two asserts pin down.
			Assert.Equal(0, (int)city.LastCommand("Guild.Audit")["type"]);
			Assert.False(city.LastCommand("Guild.Audit").Keys.Contains("fid"));
			// Back on the members tab the count is still 3/20, so refusing added nobody.
			Panel<Guild_Member>().OnClickManage();
			city.Frames(2);
			Assert.Contains("txt_member \"Members 3/20\"", city.Screen());
		}
	}

	[Fact]
	public void GuildMembers_TheRequestsTabShowsTheOldestRequestFirst()
	{
		// Dale asked after Eve, and the server lists him first
		using (MainCity city = new MainCity("leader", game => game.Pay("leader", "{}",
			"{\"Guild.applyMember\": {\"applylist\": [{\"id\": 6, \"gid\": 303, \"uid\": 20013, \"time\": 1700000500}, {\"id\": 5, \"gid\": 303, \"uid\": 20014, \"time\": 1700000000}],"
			+ " \"userlist\": [{\"uid\": 20013, \"name\": \"Dale\", \"lv\": 14, \"fight\": 1800}, {\"uid\": 20014, \"name\": \"Eve\", \"lv\": 12, \"fight\": 1500}]}}")))
		{
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			city.Until(() => city.Screen().Contains("txt_member \"Members 3/20\""), "the member list");
			Panel<Guild_Member>().OnClickApply();
			// The reply lists Dale (time 1700000500) before Eve (time 1700000000). Both rows must
			// be drawn before positions are compared.
			city.Until(() => city.Screen().Contains("txt_name \"Dale   Lv.14\"") && city.Screen().Contains("txt_name \"Eve   Lv.12\""), "the join requests");

			// the top row sits at the list's start
			Assert.Equal(0f, Row("Eve").GetComponent<RectTransform>().anchoredPosition.y);
			// Eve at y 0 and Dale below means the rows follow request time, oldest first, not the
			// reply's order.
			Assert.True(Row("Dale").GetComponent<RectTransform>().anchoredPosition.y < 0f);
		}
	}

	[Fact]
	public void GuildList_TheTenthRowFetchesTheNextPage()
	{
		using (MainCity city = new MainCity("elder"))
		{
			city.OpenUI("GuildMain");
			// A "Band 12" row can only come from a second fetch, since the asserts below expect 12
			// cells and a last request for ten ids.
			city.Until(() => city.Screen().Contains("txt_name \"Band 12\""), "the second page");

			Assert.Equal(12, Object.FindObjectsOfType<Guild_ListCell>().Length);
			Assert.Equal("87001,87002,87003,87004,87005,87006,87007,87008,87009,87010",
				city.LastCommand("Guild.open")["idstr"].ToString());
		}
	}

	// the member list's row whose name text starts with that name
	static Guild_MemberCell Row(string name)
	{
		// The name must be followed by a space, so "Brook" matches "Brook   Lv.15" but not "Brooke
		// Lv.9". It returns null when no row matches.
		return System.Array.Find(Object.FindObjectsOfType<Guild_MemberCell>(),
			c => System.Array.Exists(c.GetComponentsInChildren<Text>(), t => t.text.StartsWith(name + " ")));
	}

	[Fact]
	public void GuildMembers_TappingAMemberShowsHisCard_YourOwnRowNothing()
	{
		using (MainCity city = new MainCity())
		{
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			city.Until(() => city.Screen().Contains("txt_name \"Brook   Lv.15\""), "the member list");

			Row("Player").OnClickFriend();
			// Five frames give the own-row tap time to send anything before asserting that nothing
			// went out.
			city.Frames(5);
			Assert.Null(city.LastCommand("Chat.GetChatPlayerData"));

			Row("Brook").OnClickFriend();
			city.Until(() => city.Screen().Contains("txtName \"Brook\""), "Brook's card");
			Assert.Contains("txtFight \"2000\"", city.Screen());
			// 20011 is Brook's uid in the member data, so the card was fetched for the tapped
			// member.
			Assert.Equal("20011", city.LastCommand("Chat.GetChatPlayerData")["ouid"].ToString());
		}
	}

	// the worship ranking, best first, as Guild_manito.init gives it: Brook and Cinder are 20011 and 20012
	static string Ranked(params string[] names)
	{
		// Position i gets fight 2000 - 500 * i. Ranked("Cinder", "Brook") gives Cinder uid 20012
		// with fight 2000, then Brook uid 20011 with fight 1500.
		string list = "";
		for (int i = 0; i < names.Length; i++)
			list += (i > 0 ? ", " : "") + "{\"gid\": 303, \"uid\": " + (names[i] == "Brook" ? 20011 : 20012) + ", \"name\": \"" + names[i] + "\", \"fight\": " + (2000 - 500 * i)
				+ ", \"fight_show\": " + (2000 - 500 * i) + ", \"num\": 0, \"extraNum\": 0, \"manitoRole\": \"0,0,0,0,0\", \"datetime\": 0}";
		return "[" + list + "]";
	}

	[Fact]
	public void GuildWorship_WhenTheRankingRefreshesTheTopSlotShowsTheNewLeader()
	{
		// the ranking refreshes ten seconds after the login (the server's time then), and Cinder has gone ahead of Brook
		using (MainCity city = new MainCity("devotee", game => game.Pay("devotee", "{}",
			"{\"Guild_manito.init\": {\"user_guild_manito\": " + Ranked("Brook", "Cinder") + ", \"user_guild\": {\"manitoTime\": 1700000010000}},"
			+ " \"Guild_manito.init>Guild_manito.init\": {\"user_guild_manito\": " + Ranked("Cinder", "Brook") + "}}")))
		{
			JobsGuildMainTests.MakeGuild(city);
			// role0 is the top slot; the same object is polled below, so the refresh must redraw
			// it in place.
			ManitoRole_controller role0 = System.Array.Find(JobsGuildMainTests.OpenWorship(city), r => r.name == "role0");
			Assert.Equal("Brook", Text(role0, "txt_name"));

			// The key "Guild_manito.init>Guild_manito.init" is the reply to the second init call,
			// which puts Cinder first.
			city.Until(() => Text(role0, "txt_name") == "Cinder", "the refreshed ranking");
		}
	}

	[Fact]
	public void GuildWorship_BefriendingAndFlowersForATopMember_NotForYourself()
	{
		using (MainCity city = new MainCity("elder"))
		{
			JobsGuildMainTests.MakeGuild(city);
			ManitoRole_controller[] roles = JobsGuildMainTests.OpenWorship(city);

			// elder is first among the top members
			System.Array.Find(roles, r => r.name == "role0").OnClickInfo();
			// role0 holds elder himself: the add is refused on screen and no friend request is
			// sent.
			city.Frames(2);
			Panel<ManitoInfo_controller>().OnClickAdd();
			city.Until(() => city.Screen().Contains("txtContent \"You cannot add yourself as a friend\""), "the refusal");
			Assert.Null(city.LastCommand("Social.applyFriend"));

			System.Array.Find(roles, r => r.name == "role1").OnClickInfo();
			city.Frames(2);
			Panel<ManitoInfo_controller>().OnClickAdd();
			city.Until(() => city.Screen().Contains("txtContent \"Friend request sent\""), "the request");
			// fid 20011 is Brook, the account in role1.
			Assert.Equal("20011", city.LastCommand("Social.applyFriend")["fid"].ToString());

			Panel<ManitoInfo_controller>().OnClickGive();
			city.Until(() => Panel<SocialSendFlowerController>() != null, "the send-flower screen");
			// Two frames let the flower screen fill Brook's name and flower count after
			// Social.userInfo returns.
			city.Frames(2);
			Assert.Contains("txtName \"Brook\"", city.Screen());
			Assert.Contains("txtFlower \"7\"", city.Screen());
			Assert.Equal("20011", city.LastCommand("Social.userInfo")["fid"].ToString());
		}
	}
}
