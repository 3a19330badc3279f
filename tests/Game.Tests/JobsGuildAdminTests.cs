/*
 * Runs guild jobs in a guild the player has just made through JobsGuildMainTests.MakeGuild,
 * calling each view's handlers in the order a player's taps would. Information and Boss open the
 * views several tests start from, and wait until the server's data shows on screen. Row finds a
 * member cell by its name. Reply replaces the game server's stored answer to one command. A
 * refusal is proven through the command's sig: if the last recorded command still carries the sig
 * captured earlier, no second request went out.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Xunit;
using static MainCity;

/// <summary>
/// Guild jobs past joining (sign-in and its chests, the notice, ranks, settings, icon, logs,
/// the boss's rankings, bonus heroes and reminders, the dice game's extra tries): each from the guild the
/// player makes, as its button calls it, ending in what the player sees and what reached the game server.
/// </summary>
[Collection("engine")]
public class JobsGuildAdminTests
{
	// the guild's information view, from the hub of the guild the player makes, once it has the sign-in data
	static GuildInformation Information(MainCity city)
	{
		JobsGuildMainTests.MakeGuild(city);
		Panel<GuildMain>().OnClickFloorBtn("GuildInformation");
		city.Until(() => city.Screen().Contains("txtTodaySignNum \"Signed in today 2/3\""), "the guild's information");
		return Panel<GuildInformation>();
	}

	// the member row of that name on the member list
	static Guild_MemberCell Row(string name)
	{
		// Array.Find returns the first member cell whose name text starts with the given name, or
		// null when there is none, and the tests' waits use that null to see a row appear or go.
		return System.Array.Find(Object.FindObjectsOfType<Guild_MemberCell>(), c => c.transform.Find("txt_name").GetComponent<Text>().text.StartsWith(name));
	}

	// this test's own reply to a command, in place of the stored one (another player state than gameserver.json's)
	static void Reply(MainCity city, string name, string json)
	{
		// Both fields are private instance fields reached by reflection: MainCity's host, then its
		// game server's replies table.
		System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		Host host = (Host)typeof(MainCity).GetField("host", hidden).GetValue(city);
		JsonData replies = (JsonData)typeof(Servers.GameServer).GetField("replies", hidden).GetValue(host.game);
		// Assigning under the command's name replaces whatever reply was stored for it, so it has
		// to happen before that command is sent; nothing here puts the old reply back.
		replies[name] = JsonMapper.ToObject(json);
	}

	// the boss panel from the guild's activities, with the damage ranking its before-enter event (wired in the prefab's Inspector) asks for
	static GuildBossController Boss(MainCity city)
	{
		JobsGuildMainTests.MakeGuild(city);
		Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
		city.Frames(10);
		// Objs1 is the activities cell that opens the boss.
		System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == "Objs1").onClick();
		city.Until(() => Panel<GuildBossController>() != null, "the boss panel");
		Panel<GuildBossController>().BeforeShowEnter();
		// Cinder's name in the list shows the damage ranking has arrived from the server.
		city.Until(() => city.Screen().Contains("txtName \"Cinder\""), "the damage ranking");
		return Panel<GuildBossController>();
	}

	[Fact]
	public void GuildSign_SigningInGivesGoldAndCountsOneMore_ASecondSignInIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			GuildInformation info = Information(city);
			info.OnClickGuildSign();
			// Signing in gives 500 gold and lifts the day's count from 2/3 to 3/3, so gold reads
			// 5500 if it stood at 5000 before.
			city.Until(() => city.Screen().Contains("txtName \"Gold x500\""), "the sign-in's gold");
			Assert.Contains("txtTodaySignNum \"Signed in today 3/3\"", city.Screen());
			Assert.Equal(303, (int)city.LastCommand("Guild.sign")["gid"]);
			Assert.Equal(5500, DataPort.user.GetUser().gold);
			// The first sign-in's sig is kept, to show later that the second attempt sends
			// nothing.
			string sent = city.LastCommand("Guild.sign")["sig"].ToString();

			info.OnClickGuildSign();
			city.Until(() => city.Screen().Contains("txtContent \"You have signed in today\""), "the refusal");
			// The refusal comes from the client, because the last Guild.sign is still the first
			// one.
			Assert.Equal(sent, city.LastCommand("Guild.sign")["sig"].ToString());
		}
	}

	[Fact]
	public void GuildSignChest_TheFirstChestOpensAtThreeSignIns_BeforeThatItOnlyShowsItsAward()
	{
		using (MainCity city = new MainCity())
		{
			GuildInformation info = Information(city);
			// The slider's first chest cell.
			SliderBoxsCell first = info.transform.Find("sliderBoxsController/prefabCell(Clone)").GetComponent<SliderBoxsCell>();
			first.OnClick();
			// At 2/3 sign-ins the chest only shows its award, and no Guild.AddAward is sent.
			city.Until(() => city.Screen().Contains("txtTitle \"Reach the goal to claim\""), "the chest's award");
			Assert.Null(city.LastCommand("Guild.AddAward"));

			info.OnClickGuildSign();
			city.Until(() => city.Screen().Contains("Signed in today 3/3"), "the sign-in");
			first.OnClick();
			city.Until(() => city.Screen().Contains("txtName \"Gold x1000\""), "the chest's gold");
			// The chest claimed is index 0, and signAward now marks the first of three chests as
			// claimed: 1,0,0.
			Assert.Equal(0, (int)city.LastCommand("Guild.AddAward")["index"]);
			Assert.Equal("1,0,0", DataPort.guild.GetMyMember().signAward);
		}
	}

	[Fact]
	public void GuildNotice_TheLeaderSavesANewNotice_SavingItUnchangedAsksNothing()
	{
		using (MainCity city = new MainCity())
		{
			GuildInformation info = Information(city);
			Assert.Contains("txtGuildName \"Player Guild Lv.1\"", city.Screen());
			Transform save = info.transform.Find("btnSaveNote");
			Transform change = info.transform.Find("btnChangeNote");
			InputField note = info.transform.Find("txtContent").GetComponent<InputField>();
			// The notice field is editable for the player, who leads the guild that was made.
			Assert.True(note.interactable);

			info.OnClickGuildChangeNote();
			note.text = "Boss at nine";
			// OnClickChange shows the save button once the text has been typed.
			info.OnClickChange();
			Assert.True(save.gameObject.activeSelf);
			info.OnClickGuildSaveNote();
			city.Until(() => city.Screen().Contains("txtContent \"The notice is saved\""), "the saved notice");
			Assert.Equal("Boss at nine", (string)city.LastCommand("Guild.changeNote")["note"]);
			Assert.Equal("Boss at nine", DataPort.guild.userGuild.note);

			// the same text again: the buttons go back at once, with no request waiting on the server
			info.OnClickGuildChangeNote();
			info.OnClickChange();
			// Pending callbacks are counted before saving; the same count afterwards shows no
			// request was queued.
			int waiting = OldAPI.MainDispatcher.callbacks.Count();
			info.OnClickGuildSaveNote();
			Assert.False(save.gameObject.activeSelf);
			Assert.True(change.gameObject.activeSelf);
			Assert.Equal(waiting, OldAPI.MainDispatcher.callbacks.Count());
		}
	}

	[Fact]
	public void GuildRanks_TheLeaderPromotesAnElder_AThirdElderIsRefused_ExpellingRemovesAMember()
	{
		using (MainCity city = new MainCity())
		{
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			city.Until(() => Row("Cinder") != null, "the member list");
			// On a plain member's row, the left button reads Make elder.
			Assert.Equal("Make elder", Row("Cinder").transform.Find("txtLeft").GetComponent<Text>().text);
			Row("Cinder").OnClickLeft();
			city.Until(() => Row("Cinder").transform.Find("txtRight").GetComponent<Text>().text == "Revoke elder", "the new elder");
			JsonData promote = city.LastCommand("Guild.manageGuild");
			// type 2 together with Cinder's fid 20012 is the promotion that was sent.
			Assert.Equal(2, (int)promote["type"]);
			Assert.Equal(20012, (int)promote["fid"]);

			Guild_Member list = Panel<Guild_Member>();
			list.OnClickApply();
			city.Until(() => Row("Dale") != null, "the join request");
			Row("Dale").OnClickYes();
			// Waiting until no callbacks are pending lets the admission finish before the list is
			// switched.
			city.Until(() => city.LastCommand("Guild.Audit") != null && OldAPI.MainDispatcher.callbacks.Count() == 0, "Dale's admission");
			// Back on the manage list, Dale's row must show Make elder before it is pressed.
			list.OnClickManage();
			city.Until(() => Row("Dale") != null && Row("Dale").transform.Find("txtLeft").GetComponent<Text>().text == "Make elder", "Dale's row");
			Row("Dale").OnClickLeft();
			city.Until(() => city.Screen().Contains("txtContent \"The guild has all the elders its level allows\""), "the refusal");
			// The last manageGuild is still Cinder's promotion, so Dale's was refused without a
			// request.
			Assert.Equal(20012, (int)city.LastCommand("Guild.manageGuild")["fid"]);

			// the server's answer to expelling Dale: his record, out of the guild
			Reply(city, "Guild.manageGuild", "{\"user_guild_member\": {\"uid\": 20013, \"gid\": 0}}");
			Row("Dale").OnClickRight();
			city.Until(() => city.Screen().Contains("This member was online today. Expel anyway?"), "the confirmation");
			// The expel goes out only after the confirmation is accepted.
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => Row("Dale") == null, "Dale's row gone");
			Assert.Equal(3, (int)city.LastCommand("Guild.manageGuild")["type"]);
			// The replaced reply takes Dale out of the guild and leaves three members.
			Assert.Equal(3, DataPort.guild.GetDataAllUserMember().Count);
		}
	}

	[Fact]
	public void GuildClaims_TheNewLevelPowerAndAutoAcceptAreSentAsTheSettingsClose_UnchangedTheyCloseAtOnce()
	{
		using (MainCity city = new MainCity())
		{
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildMember");
			city.Until(() => Panel<Guild_Member>() != null, "the member list");
			Panel<Guild_Member>().OnClickSetting();
			city.Until(() => Panel<Guild_Setting>() != null, "the settings");
			city.Frames(2);
			// Closing the settings with nothing changed sends no Guild.changeClaim.
			Panel<Guild_Setting>().OnClickClose();
			city.Frames(2);
			Assert.Null(Panel<Guild_Setting>());
			Assert.Null(city.LastCommand("Guild.changeClaim"));

			Panel<Guild_Member>().OnClickSetting();
			city.Until(() => Panel<Guild_Setting>() != null, "the settings again");
			city.Frames(2);
			Guild_Setting settings = Panel<Guild_Setting>();
			Assert.Contains("txtLv [InputField \"1\"]", city.Screen());
			// The level field gets -20 and its change handler runs, and the close then sends 20.
			settings.transform.Find("txtLv").GetComponent<InputField>().text = "-20";
			settings.onChangeTextLv();
			settings.transform.Find("txtPower").GetComponent<InputField>().text = "1500";
			// Turning tickAutio off is sent as auto 0 and stored as auto false.
			settings.transform.Find("tickAutio").GetComponent<Toggle>().isOn = false;
			settings.OnClickClose();
			city.Until(() => Panel<Guild_Setting>() == null, "the settings saved");
			JsonData claim = city.LastCommand("Guild.changeClaim");
			// lv and fight go as strings, while auto goes as an int.
			Assert.Equal("20", (string)claim["lv"]);
			Assert.Equal("1500", (string)claim["fight"]);
			Assert.Equal(0, (int)claim["auto"]);
			Assert.Equal(20, DataPort.guild.userGuild.lvclaim);
			Assert.False(DataPort.guild.userGuild.auto);
		}
	}

	[Fact]
	public void GuildIcon_ThePickedIconIsSentAndKept_ConfirmingTheSameIconAsksNothing()
	{
		using (MainCity city = new MainCity())
		{
			GuildInformation info = Information(city);
			info.OnClickGuildChangeHead();
			city.Until(() => city.Screen().Contains("txt_info \"Lion\""), "the icon picker");
			// Confirming the icon already set closes the picker and sends no command.
			Panel<Guild_ChangeIcon>().OnClickYes();
			city.Until(() => Panel<Guild_ChangeIcon>() == null, "the picker closed");
			Assert.Null(city.LastCommand("Guild.changeIcon"));

			Panel<GuildMain>().OnClickFloorBtn("GuildInformation");
			// Waiting for the view's name line in the screen dump and for no pending callbacks
			// lets the first visit's requests finish before the picker opens again.
			city.Until(() => city.Screen().Contains("    GuildInformation\n") && OldAPI.MainDispatcher.callbacks.Count() == 0, "the information view");
			city.Frames(30);
			Panel<GuildInformation>().OnClickGuildChangeHead();
			city.Until(() => city.Screen().Contains("txt_info \"Lion\""), "the icon picker again");
			// Finds the active icon cell whose info text matches; inactive cells are skipped.
			System.Func<string, Guild_ChangeIconCell> cell = info_ => System.Array.Find(Object.FindObjectsOfType<Guild_ChangeIconCell>(), c => c.gameObject.activeInHierarchy && c.transform.Find("txt_info").GetComponent<Text>().text == info_);
			// Dragon needs guild level 2
			Assert.False(cell("Dragon").transform.Find("btn").GetComponent<Button>().interactable);
			cell("Lion").OnClickThis();
			city.Frames(2);
			// Pressing Lion marks it with its tick; Yes then sends iconid 73001, and the picker
			// closes only after the server answers.
			Assert.True(cell("Lion").transform.Find("iconTick").gameObject.activeSelf);
			Panel<Guild_ChangeIcon>().OnClickYes();
			city.Until(() => Panel<Guild_ChangeIcon>() == null, "the picker closed after the server's answer");
			Assert.Equal(73001, (int)city.LastCommand("Guild.changeIcon")["iconid"]);
			Assert.Equal(73001, DataPort.guild.userGuild.iconid);
		}
	}

	[Fact]
	public void GuildLog_TheLogListsTheGuildsEventsWithTheirTimes()
	{
		using (MainCity city = new MainCity())
		{
			Information(city).OnClickGuildLog();
			city.Until(() => city.Screen().Contains("txtName \"<color=#65b375>Brook joined the guild</color>\""), "the guild log");
			Assert.Contains("txtName \"<color=#8b4f20>Player made the guild</color>\"", city.Screen());
			Assert.Equal(303, (int)city.LastCommand("Guild.guildLog")["gid"]);
			// The log store holds both entries shown.
			Assert.Equal(2, DataPort.guild.GetUserGuildLog().Count);
		}
	}

	[Fact]
	public void GuildScienceLog_TheLogShowsWhoDonatedToWhichScience()
	{
		using (MainCity city = new MainCity())
		{
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("GuildScienceList");
			// The list is ready once five science cells exist.
			city.Until(() => Object.FindObjectsOfType<GuildScienceCell>().Length == 5, "the science list");
			Panel<GuildScienceListController>().OnClickBtnOpenLog();
			// The match stops before the text ends, so whatever follows the level is not checked.
			city.Until(() => city.Screen().Contains("txt_info \"Cinder donated to More members, level 1"), "the donation log");
			Assert.Contains("txt_info \"Brook donated to More members, level 1", city.Screen());
			Assert.Equal(303, (int)city.LastCommand("Guild.scienceLog")["gid"]);
		}
	}

	[Fact]
	public void GuildBossRank_TheGuildTabShowsTheGuildsRankAndDamage_TheMemberTabTheMembers()
	{
		using (MainCity city = new MainCity())
		{
			GuildBossController boss = Boss(city);
			// The member tab shows first, with the player's own rank of 3.
			Assert.Contains("txtMyRank \"My rank\\n3\"", city.Screen());
			boss.OnClickSelectTab(1);
			city.Until(() => city.Screen().Contains("txtMyScore \"Guild damage\\n5200\""), "the guild tab");
			Assert.Contains("txtMyRank \"Guild rank\\n5\"", city.Screen());
			// type 1 asks for the guild ranking.
			Assert.Equal(1, (int)city.LastCommand("GuildBoss.GetRank")["type"]);
			string sent = city.LastCommand("GuildBoss.GetRank")["sig"].ToString();

			// the tab already shown asks nothing
			boss.OnClickSelectTab(1);
			city.Frames(5);
			// The sig is unchanged, so selecting the tab already shown sent no GetRank.
			Assert.Equal(sent, city.LastCommand("GuildBoss.GetRank")["sig"].ToString());
			boss.OnClickSelectTab(0);
			city.Until(() => city.Screen().Contains("txtTitleName \"Member damage\""), "the member tab");
			// Back on the member tab, the request goes out with type 0.
			Assert.Equal(0, (int)city.LastCommand("GuildBoss.GetRank")["type"]);
		}
	}

	[Fact]
	public void GuildBossRemind_TheLeaderRemindsAMemberWhoHasNotHitTheBoss_ASecondReminderIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			Boss(city);
			// Cinder's and Brook's damage cells are picked by their name text among the active
			// cells.
			GuildBossHurtCell cinder = System.Array.Find(Object.FindObjectsOfType<GuildBossHurtCell>(), c => c.gameObject.activeInHierarchy && c.transform.Find("txtName").GetComponent<Text>().text == "Cinder");
			GuildBossHurtCell brook = System.Array.Find(Object.FindObjectsOfType<GuildBossHurtCell>(), c => c.gameObject.activeInHierarchy && c.transform.Find("txtName").GetComponent<Text>().text == "Brook");
			Assert.True(cinder.transform.Find("btnRemind").gameObject.activeSelf);
			// Only the member who has not hit the boss shows a remind button.
			Assert.False(brook.transform.Find("btnRemind").gameObject.activeSelf);

			cinder.OnClickRemind();
			city.Until(() => city.Screen().Contains("txtContent \"Reminder sent\""), "the reminder");
			Assert.Equal(20012, (int)city.LastCommand("GuildBoss.remind")["fid"]);
			string sent = city.LastCommand("GuildBoss.remind")["sig"].ToString();

			cinder.OnClickRemind();
			city.Until(() => city.Screen().Contains("txtContent \"Already reminded\""), "the refusal");
			// The second reminder is refused on the client, because the last remind is still the
			// first.
			Assert.Equal(sent, city.LastCommand("GuildBoss.remind")["sig"].ToString());
		}
	}

	[Fact]
	public void GuildBossRefresh_NewBonusHeroesForSpar_TooLittleSparIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			Boss(city).OnClickFight();
			// The ready screen prices a refresh at 20 spar.
			city.Until(() => city.Screen().Contains("txtRefreshCost \"20 spar\""), "the ready screen");
			Panel<GuildBossReadyFight>().OnClickRefresh();
			city.Until(() => city.Screen().Contains("txtContent \"The bonus heroes are refreshed\""), "the refresh");
			Assert.NotNull(city.LastCommand("GuildBoss.refresh"));
			// challenge holds the new bonus heroes 1001 and 9501, and the 20-spar refresh leaves
			// 180.
			Assert.Equal("1001,9501", DataPort.guild.userGuildBoss.challenge);
			Assert.Contains("Text \"Rare bonus\"", city.Screen());
			Assert.Equal(180, DataPort.user.GetUser().spar);

			// a dearer refresh than the spar left: this test's own boss settings
			Reply(city, "GuildBoss.config", "{\"rank1\": \"3\", \"rank2\": \"5\", \"config\": {\"id\": 1, \"fid\": 9001, \"count\": 2, \"award\": \"gold:1000\", \"cost\": 500, \"info\": \"\"}, \"inspire\": []}");
			// The earlier refresh's sig is kept, to show later that the dearer refresh sends
			// nothing.
			string sent = city.LastCommand("GuildBoss.refresh")["sig"].ToString();
			// BeforeShowEnter asks for the config again, and the replaced reply now answers with a
			// cost of 500.
			Panel<GuildBossController>().BeforeShowEnter();
			city.Until(() => DataPort.guild.guildBossPrizeData.cost == 500, "the dearer refresh");
			Panel<GuildBossReadyFight>().OnClickRefresh();
			// 500 is more than the 180 spar left, so the refresh is refused.
			city.Until(() => city.Screen().Contains("txtContent \"Not enough spar\""), "the refusal");
			Assert.Equal(sent, city.LastCommand("GuildBoss.refresh")["sig"].ToString());
		}
	}

	[Fact]
	public void GuildDiceBuy_AtVip2AGuessIsBoughtForSpar()
	{
		// a player at VIP 2 (two paid guesses a day): this test's own, as no stored account has a VIP level
		using (MainCity city = new MainCity("payer", game => game.Pay("payer", "{\"user\": {\"vip\": 2}}")))
		{
			// The dice game's scene path, used below to call its handler by name.
			string guess = "MainController/m_ContainerNormal/GuildMain/m_contTop/GameGuess";
			// the guild list and the guild's main panel come with the server's replies (Guild.open, Guild.createGuild), in real time
			city.Type("call MainController MainController.OnClickOpenUI GuildMain");
			city.Until(() => Panel<Guild_List>() != null, "the guild list");
			city.Type("wait 2", "call MainController/m_ContainerMiddle/GuildList Guild_List.OnClickCreate", "wait 1",
				"type MainController/m_ContainerMiddle/GuildCreate(Clone)/txtName Knights",
				"call MainController/m_ContainerMiddle/GuildCreate(Clone) Guild_Create.OnClickCreate");
			city.Until(() => Panel<GuildMain>() != null, "the guild's main panel");
			city.Type("wait 2", "call MainController/m_ContainerNormal/GuildMain GuildMain.OnClickFloorBtn GuildPlay", "wait 2",
				"call MainController/m_ContainerFrontTop/GuildPlay/Objs0 GuildPlay_Cell.onClick");
			// At VIP 2 the dice game opens with one guess left.
			city.Until(() => Player.Dump().Contains("txt_leastCount \"Guesses left: 1\""), "the dice game");

			city.Type("call " + guess + " GameGuessController.OnClickAddNum");
			city.Until(() => Player.Dump().Contains("txtContent \"One more guess for 20 diamonds (2/2 left)\""), "the offer");
			// Accepting the offer buys one guess: two guesses are left, 20 is taken from spar to
			// leave 180, and one of the two VIP purchases remains.
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => Player.Dump().Contains("txt_leastCount \"Guesses left: 2\""), "the bought guess");
			Assert.NotNull(city.LastCommand("Guild_craps.addCropsNum"));
			Assert.Equal(180, DataPort.user.GetUser().spar);
			Assert.Equal(1, DataPort.guessGame.userGuess.GetVipLeastCount());
		}
	}
}
