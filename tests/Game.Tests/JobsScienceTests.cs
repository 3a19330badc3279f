/*
 * Both tests reach their panel through the game's own controller calls, using the Panel helper
 * imported from MainCity, and wait on screen text before acting.
 */
using UnityEngine;
using Xunit;
using static MainCity;

/// <summary>
/// The personal science and the arena's ranking: each as its button calls it, ending in what
/// the player sees and what reached the game server.
/// </summary>
[Collection("engine")]
public class JobsScienceTests
{
	[Fact]
	public void PersonalScience_LevellingOneSendsItsSort_OneBeyondTheStrengthIsRefused_OneBeyondTheGuildLevelWaits()
	{
		using (MainCity city = new MainCity("scholar"))
		{
			// The scholar account first needs a guild of its own, made by the guild tests' helper,
			// before the guild floor's science list can open.
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildScienceList");
			city.Until(() => Panel<GuildScienceLibraryController>() != null, "the guild science view");
			Panel<GuildScienceLibraryController>().SwitchPage(1);
			// Waiting for all three cells keeps the sort lookups below from coming back empty.
			city.Until(() => Object.FindObjectsOfType<GuildSciencePersonalCell>().Length == 3, "the personal sciences");
			GuildSciencePersonalCell[] cells = Object.FindObjectsOfType<GuildSciencePersonalCell>();
			GuildSciencePersonalCell vigour = System.Array.Find(cells, c => c.Data.sort == 0);
			GuildSciencePersonalCell valour = System.Array.Find(cells, c => c.Data.sort == 1);

			// Valour is refused for lack of strength, and no Guild.updatePlv is sent.
			valour.OnClickBtn();
			city.Until(() => city.Screen().Contains("txtContent \"Not enough strength\""), "the refusal");
			Assert.Null(city.LastCommand("Guild.updatePlv"));
			Assert.Contains("txt_info \"Needs guild level 5\"", city.Screen());

			// Levelling Vigour sends index 0, its sort, and leaves 50 strength both in the user
			// data and on the bar.
			vigour.OnClickBtn();
			city.Until(() => city.Screen().Contains("txt_prop \"Heroes' health HP:+100\""), "Vigour at level 1");
			Assert.Equal(0, (int)city.LastCommand("Guild.updatePlv")["index"]);
			Assert.Equal(50, DataPort.user.GetUser().strength);
			Assert.Contains("txt_strength \"50\"", city.Screen());
		}
	}

	[Fact]
	public void LadderRanking_TheLaddersRankingButtonOpensTheArenaTab()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			city.Until(() => city.Screen().Contains("myRanking \"120\""), "the ladder's rank");
			// The ranking button asks Ranking.getRanking for type Pk, and the player's rank of 120
			// shows there too.
			Panel<LadderController>().OnClickBtnRankList();
			city.Until(() => city.Screen().Contains("txtName \"Champion\""), "the arena ranking");

			Assert.Equal("Pk", (string)city.LastCommand("Ranking.getRanking")["type"]);
			Assert.Contains("txtFight \"Power 7000\"", city.Screen());
			Assert.Contains("txtRank \"120\"", city.Screen());
		}
	}
}
