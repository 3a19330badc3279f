using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs of jobs-2.md left after session 4 (guild join requests refused or taken all at once, the guild
/// list's pages, a member's profile, the Manito panel's friend and flower buttons): each from the main
/// city as the player goes, asserting what shows and what reached the server.
/// </summary>
[Collection("engine")]
public class JobsGuild3Tests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void GuildMembers_RefusingEveryRequestEmptiesTheRequestsTab()
	{
		using (MainCity city = new MainCity())
		{
			Jobs2aTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			city.Until(() => city.Screen().Contains("txt_member \"Members 3/20\""), "the member list");
			Panel<Guild_Member>().OnClickApply();
			city.Until(() => city.Screen().Contains("txt_name \"Dale   Lv.14\""), "the join request");

			Panel<Guild_Member>().OnClickOneKeyNo();
			city.Until(() => !city.Screen().Contains("Dale"), "the refused request gone");

			Assert.Equal(0, (int)city.LastCommand("Guild.Audit")["type"]);
			Assert.False(city.LastCommand("Guild.Audit").Keys.Contains("fid"));
			Panel<Guild_Member>().OnClickManage();
			city.Frames(2);
			Assert.Contains("txt_member \"Members 3/20\"", city.Screen());
		}
	}
}
