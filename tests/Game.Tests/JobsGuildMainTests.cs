/*
 * Guild tests, plus the gulf treasure, driven from the main city. The helpers bring the player to
 * a starting point: MakeGuild founds a guild, DawnActivities joins an existing one, and
 * OpenWorship and WarBoard go on from there. Each test then calls one activity's handlers, waits
 * for the reply on screen and checks the last command sent. A refused second action is shown
 * either by a tip with no command, or by the last command's sig staying the same.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Jobs from the main city (guild membership, science, boss, war, dice, manito,
/// gulf treasure): each opens as the player opens it, and what its button calls sends the command
/// and shows the reply.
/// </summary>
[Collection("engine")]
public class JobsGuildMainTests
{
	// the guild the player makes from the guild list, whose main panel then opens
	internal static void MakeGuild(MainCity city)
	{
		city.OpenUI("GuildMain");
		// The guild list shows once OpenUI has been called for a player in no guild.
		city.Until(() => Panel<Guild_List>() != null, "the guild list");
		Panel<Guild_List>().OnClickCreate();
		city.Frames(2);
		Guild_Create form = Panel<Guild_Create>();
		// The name is written straight into the input field before the form is submitted.
		form.transform.Find("txtName").GetComponent<InputField>().text = "Knights";
		form.OnClickCreate();
		city.Until(() => Panel<GuildMain>() != null, "the guild's main panel");
	}

	/// <summary>The guild's activities, then its worship panel with the top members.</summary>
	internal static ManitoRole_controller[] OpenWorship(MainCity city)
	{
		Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
		city.Frames(10);
		// Objs2 is the worship cell.
		System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == "Objs2").onClick();
		city.Until(() => city.Screen().Contains("txt_times \"Worships left: 1/1\""), "the worship panel");
		// The worship panel's role controllers are returned, so a test can pick one by name.
		return Object.FindObjectsOfType<ManitoRole_controller>();
	}

	/// <summary>The visitor joins Dawn (a level-two guild that takes members at once) and opens its war board.</summary>
	internal static void WarBoard(MainCity city)
	{
		DawnActivities(city);
		// Objs3 is the war cell.
		System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == "Objs3").onClick();
	}

	/// <summary>The visitor joins Dawn and opens its activities.</summary>
	static void DawnActivities(MainCity city)
	{
		city.OpenUI("GuildMain");
		// The list counts as loaded once both guilds' cells exist.
		city.Until(() => Object.FindObjectsOfType<Guild_ListCell>().Length == 2, "the guild list");
		System.Array.Find(Object.FindObjectsOfType<Guild_ListCell>(), c => c.transform.Find("txt_name").GetComponent<Text>().text == "Dawn").OnClickApply();
		city.Until(() => city.Screen().Contains("txtContent \"You joined the guild\""), "joining Dawn");
		// GuildMain is opened again after joining, so the guild's own main panel opens instead of
		// the list.
		city.OpenUI("GuildMain");
		Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
		city.Frames(10);
	}

	[Fact]
	public void GuildMembers_AcceptingAJoinRequestMakesAMember()
	{
		using (MainCity city = new MainCity())
		{
			MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			city.Until(() => city.Screen().Contains("txt_member \"Members 3/20\""), "the member list");
			// Before any join request is accepted, the guild holds 3 of 20 members.
			Assert.Contains("txt_name \"Brook   Lv.15\"", city.Screen());

			Panel<Guild_Member>().OnClickApply();
			city.Until(() => city.Screen().Contains("txt_name \"Dale   Lv.14\""), "the join request");
			Panel<Guild_MemberCell>().OnClickYes();
			city.Until(() => city.Screen().Contains("txt_member \"Members 4/20\""), "the new member");

			// The accepted request goes out with fid 20013 and type 1.
			Assert.Equal(20013, (int)city.LastCommand("Guild.Audit")["fid"]);
			Assert.Equal(1, (int)city.LastCommand("Guild.Audit")["type"]);
		}
	}

	[Fact]
	public void GuildScience_DonatingRaisesAScience_OneAboveTheGuildLevelIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildScienceList");
			city.Until(() => Object.FindObjectsOfType<GuildScienceCell>().Length == 5, "the science list");
			GuildScienceCell[] cells = Object.FindObjectsOfType<GuildScienceCell>();
			// Sciences are picked by sid, not by position in the list.
			GuildScienceCell members = System.Array.Find(cells, c => c.Data.sid == 1);
			GuildScienceCell prices = System.Array.Find(cells, c => c.Data.sid == 2);

			prices.OnClickBtnAddContribute();
			city.Until(() => city.Screen().Contains("txtContent \"The guild level is too low\""), "the refusal");
			// A science above the guild level is refused without sending a donation.
			Assert.Null(city.LastCommand("Guild.donation"));

			members.OnClickBtnAddContribute();
			city.Until(() => city.Screen().Contains("txt_lv \"Lv1\""), "the science's new level");
			Assert.Equal(1, (int)city.LastCommand("Guild.donation")["id"]);
			// After the donation the store shows 50 contribution coins.
			Assert.Equal(50, DataPort.user.GetUser().consCoin);
		}
	}

	[Fact]
	public void GuildBoss_InspiringAddsTheBuff_ASecondInspirationIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
			city.Frames(10);
			System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == "Objs1").onClick();
			city.Until(() => Panel<GuildBossController>() != null, "the boss panel");
			// the view's before-enter event, which the prefab's Inspector wires to it
			Panel<GuildBossController>().BeforeShowEnter();
			city.Until(() => city.Screen().Contains("txtHurtScore \"5200\""), "the damage ranking");
			Assert.Contains("txtFightNum \"Challenges left: 2\"", city.Screen());

			Panel<GuildBossController>().OnClickInspire();
			city.Until(() => city.Screen().Contains("txtTipInspireNum \"Inspirations 1/3\""), "the inspiration");
			Assert.NotNull(city.LastCommand("Embrave.embrave"));
			// The sig is kept so the refused second inspiration can be compared against it.
			string sent = city.LastCommand("Embrave.embrave")["sig"].ToString();

			Panel<GuildBossController>().OnClickInspire();
			city.Until(() => city.Screen().Contains("txtContent \"You have already inspired the guild\""), "the refusal");
			// The last inspiration's sig hasn't changed, so the refused tap sent no second
			// command.
			Assert.Equal(sent, city.LastCommand("Embrave.embrave")["sig"].ToString());
		}
	}

	[Fact]
	public void GuildDice_ABetRollsAndShowsTheWin_WithNoGuessesLeftItAsksForVip()
	{
		using (MainCity city = new MainCity())
		{
			MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
			city.Frames(10);
			System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == "Objs0").onClick();
			city.Until(() => city.Screen().Contains("txt_leastCount \"Guesses left: 1\""), "the dice game");

			Panel<GameGuessController>().OnClickResult(1);
			city.Until(() => city.Screen().Contains("txt_result \"Total: 14\""), "the win popup");
			Assert.Equal(1, (int)city.LastCommand("Guild_craps.betCrops")["bet"]);
			string sent = city.LastCommand("Guild_craps.betCrops")["sig"].ToString();

			// Sixty frames pass before the second bet.
			city.Frames(60);
			Panel<GameGuessController>().OnClickResult(1);
			city.Until(() => city.Screen().Contains("txtContent \"No guesses left today; a higher VIP level gives more\""), "the VIP question");
			// The sig is unchanged, so the second bet sent nothing; the VIP tip appears instead.
			Assert.Equal(sent, city.LastCommand("Guild_craps.betCrops")["sig"].ToString());
		}
	}

	[Fact]
	public void GuildWorship_BlessingWithGoldGivesItsAward_NoWorshipsLeftAfter()
	{
		using (MainCity city = new MainCity())
		{
			MakeGuild(city);
			ManitoRole_controller[] roles = OpenWorship(city);
			System.Array.Find(roles, r => r.name == "role0").OnClickInfo();
			city.Frames(2);

			Panel<ManitoInfo_controller>().OnClickGold();
			city.Until(() => city.Screen().Contains("txtName \"Gold x300\""), "the blessing's award");
			// Worshipping role0 sends manito 20011 with type 2, the gold blessing.
			Assert.Equal(20011, (int)city.LastCommand("Guild_manito.manitoGod")["manito"]);
			Assert.Equal(2, (int)city.LastCommand("Guild_manito.manitoGod")["type"]);
			Assert.Contains("txt_times \"Worships left: 0/1\"", city.Screen());

			System.Array.Find(roles, r => r.name == "role1").OnClickInfo();
			// With no worships left, another role's info tap shows a refusal.
			city.Until(() => city.Screen().Contains("txtContent \"No worships left today\""), "the refusal");
		}
	}

	[Fact]
	public void GuildWar_InALevelTwoGuildTheBoardShowsTheReadyPhase()
	{
		using (MainCity city = new MainCity())
		{
			WarBoard(city);

			city.Until(() => city.Screen().Contains("txtFightNum \"Season 2 battle 3\""), "the war board");
			Assert.NotNull(city.LastCommand("GuildFight.open"));
			// the ready clock shows on the panel's next one-second tick
			city.Until(() => city.Screen().Contains("txtReadyTime \"Getting ready00:"), "the ready clock");
			Assert.Equal("Dusk", Panel<GuildFightList>().transform.Find("topCellEnemy/txtName").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void GuildWar_WithTheWarTurnedOffInTheSettings_ALevelTwoGuildIsRefusedTheBoard()
	{
		// The nowar account's game is given an init reply with guildFight set to -1.
		using (MainCity city = new MainCity("nowar", game => game.Pay("nowar", "{\"init\": {\"guildFight\": -1}}")))
		{
			DawnActivities(city);
			GuildPlay_Cell war = Panel<GuildPlay>().transform.Find("Objs3").GetComponent<GuildPlay_Cell>();
			// The war cell is hidden, yet its handler is called directly to check that it refuses.
			Assert.False(war.gameObject.activeSelf);

			war.onClick();
			city.Until(() => city.Screen().Contains("txtContent \"The guild war opens at a higher guild level\""), "the refusal");
			Assert.Null(Panel<GuildFightList>());
			Assert.Null(city.LastCommand("GuildFight.open"));
		}
	}

	[Fact]
	public void GulfTreasure_TheRankingShowsThisRound_LastRoundHasNone()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("CopyActivPanel");
			Panel<Cell_ActivGulf>().onClick();
			// The bay counts as open once its instance exists and the chest count reads 47.
			city.Until(() => GulfTreasure.instance != null && city.Screen().Contains("openChestNumText \"Chests left today: 47\""), "the treasure bay");

			GulfTreasure.instance.OnClickRank();
			city.Until(() => city.Screen().Contains("txtRank \"2\""), "this round's ranking");
			Assert.Contains("txtFight \"Points 300\"", city.Screen());
			Assert.NotNull(city.LastCommand("Chest.CheckNowLog"));

			// Tab 1 switches to last round's ranking, which sends its own log request.
			Panel<GulfTreasureRank>().selectTab(1);
			city.Until(() => city.Screen().Contains("txtContent \"No ranking for this round\""), "last round's empty ranking");
			Assert.NotNull(city.LastCommand("Chest.CheckLastLog"));
		}
	}
}
