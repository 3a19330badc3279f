using UnityEngine;
using LitJson;
using Xunit;
using static MainCity;

/// <summary>
/// Jobs that go on from panels already open: the maid's outing, the guild boss fight, the
/// guild war attack, the gulf treasure's chests. Each starts as its button's Inspector listener calls it
/// and ends in what the player sees and what reached the game server.
/// </summary>
[Collection("engine")]
public class JobsGuildTests
{
	// the guild the player makes from the guild list, then its activities' cell (Objs0..3: dice, boss, worship, war)
	static void GuildActivity(MainCity city, string cell)
	{
		JobsGuildMainTests.MakeGuild(city);
		Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
		city.Frames(10);
		System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == cell).onClick();
	}

	[Fact]
	public void MaidOuting_ThePromptSendsHerOut_TheTabShowsTheOutingUnderWay()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MaidLive2D");
			city.Until(() => Panel<MaidMain>() != null, "the maid screen");
			city.Frames(5);
			Panel<MaidMain>().OnClickMaidOut();
			city.Until(() => city.Screen().Contains("txt_travel \"Outings left today: 6/6\""), "the outings tab");

			Panel<PanelMaidOut>().onClickOneKeyOut();
			city.Until(() => Panel<Maid.MaidTipOut>() != null, "the outing prompt");
			city.Frames(2);
			Assert.Contains("txt_name \"Alice\"", city.Screen());
			Panel<Maid.MaidTipOut>().onClickOut();
			city.Until(() => city.Screen().Contains("txt_travel \"Outing stage: 0/6\""), "the outing under way");

			Assert.Equal(1, (int)city.LastCommand("Maid.MaidTravle")["mid"]);
			city.Until(() => !city.Screen().Contains("MaidTipOut"), "the prompt closed");
			Assert.Equal(1, DataPort.user.data.maidNum);
		}
	}

	[Fact]
	public void GuildBossFight_TheReadyScreensFightHitsTheBossUntilTheClock_TheDamageReachesTheServer_TheResultShowsTheRank()
	{
		using (MainCity city = new MainCity())
		{
			GuildActivity(city, "Objs1");
			city.Until(() => Panel<GuildBossController>() != null, "the boss panel");
			// the view's before-enter event, which the prefab's Inspector wires to it
			Panel<GuildBossController>().BeforeShowEnter();
			city.Until(() => city.Screen().Contains("txtHurtScore \"5200\""), "the damage ranking");

			Panel<GuildBossController>().OnClickFight();
			city.Until(() => Panel<GuildBossReadyFight>() != null, "the ready screen");
			city.Frames(10);
			Panel<GuildBossReadyFight>().OnClickFight();
			city.FightNow();
			city.Until(() => GameInfo.isStartFight, "the boss fight");
			Assert.True(GameInfo.fightSType.isBossGuild);
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			float end = Time.time + 120;
			float hurt = 0;
			while (city.LastCommand("GuildBoss.fightEnd") == null && Time.time < end)
			{
				city.Frames(1);
				if (FightTypeBoss.isValid)
					hurt = FightTypeBoss.I.point;
			}
			// the team's hits on the boss, as the fight counted them
			JsonData payload = city.LastCommand("GuildBoss.fightEnd");
			Assert.True(hurt > 0);
			Assert.Equal(hurt, float.Parse(payload["num"].ToString()));
			city.Until(() => city.Screen().Contains("txtPoint \"Total damage: 6400\""), "the result panel");
			Assert.Contains("txtRank \"Rank: 1", city.Screen());
		}
	}
}
