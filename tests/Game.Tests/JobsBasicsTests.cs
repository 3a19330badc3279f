/*
 * Opens main-city panels by name through the city's OpenUI, sometimes with the data the panel
 * shows, and then presses their buttons. A press either calls the handler directly or invokes the
 * named Button's onClick, as Press does. After each action the test waits for the reply's visible
 * effect, then checks the name and arguments of the command last sent and the client data the
 * reply changed. Refusal cases check both the tip shown and that no command reached the server, or
 * no new one, judged by an unchanged sig.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Jobs from the main city: each panel opens through MainController.OpenUI, shows
/// the player's data, and what its button calls sends the command and shows the reply.
/// </summary>
[Collection("engine")]
public class JobsBasicsTests
{
	// what the button's listener does when the player presses it
	static void Press(Component panel, string button)
	{
		// The child is found by path and its Button's listeners are invoked, so a wrong path
		// throws NullReferenceException rather than failing an assertion.
		panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
	}

	[Fact]
	public void UseAnItemFromItsTip()
	{
		using (MainCity city = new MainCity())
		{
			// The box is picked by item id 1101 among type-1 items. Find gives null if the player
			// holds none, and the tip would then open on null.
			User_item box = DataPort.item.GetAllUserByType(new[] { 1 }).Find(x => x.iid == 1101);
			city.OpenUI("TipUseGet", box);
			Assert.Contains("txt_name \"Gold box\"", city.Screen());

			Panel<TipUseGet>().ClickUse();
			city.Until(() => city.Screen().Contains("txtName \"Gold x100\""), "the awards popup");

			// The command carries the held entry's id 2, not the item id 1101, and after the reply
			// the held count is 2.
			Assert.Equal(2, (int)city.LastCommand("Item.UseOne")["id"]);
			Assert.Equal(2, box.num);
		}
	}

	[Fact]
	public void ReadAMailAndTakeItsPrize()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Mail");
			city.Until(() => Panel<Mail.Script.MailItem>() != null, "the mail list");
			Assert.Contains("txt_Title \"Welcome\"", city.Screen());

			// The row's button is pressed through its listener, and two frames let the detail
			// panel open before its content is read.
			Press(Panel<Mail.Script.MailItem>(), "btn_readMail");
			city.Frames(2);
			Assert.Contains("txt_Content \"Welcome, take this gold.\"", city.Screen());
			Press(Panel<Mail.Script.MailDetail>(), "Btn_GetMail");
			city.Until(() => city.Screen().Contains("txtName \"Gold x500\""), "the awards popup");

			Assert.Equal(1, (int)city.LastCommand("Mail.getPrize")["id"]);
			// Once the prize reply is in, the first mail's status reads 2.
			Assert.Equal(2, DataPort.mail.user_mail[0].status);
		}
	}

	[Fact]
	public void EnterGuildsWithoutOneListsTheGuilds()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("GuildMain");
			city.Until(() => city.Screen().Contains("txt_num \"Members(12/25)\""), "the guild list");

			// With no guild, Guild.open is sent with an empty idstr and the guild list shows
			// instead of a guild.
			Assert.Equal("", (string)city.LastCommand("Guild.open")["idstr"]);
			string screen = city.Screen();
			Assert.Contains("txt_name \"Dawn\"", screen);
			// The dump writes the info text's line break as backslash n, hence the doubled escape.
			Assert.Contains("txt_info \"Level from 30\\nPower from 5000\"", screen);
		}
	}

	[Fact]
	public void CreateAGuild_AnEmptyNameIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("GuildMain");
			city.Until(() => Panel<Guild_List>() != null, "the guild list");
			Panel<Guild_List>().OnClickCreate();
			city.Frames(2);
			Guild_Create form = Panel<Guild_Create>();
			// An empty name is refused on the client, so Guild.createGuild is never sent;
			// LastCommand stays null.
			form.OnClickCreate();
			city.Frames(2);
			Assert.Contains("txtContent \"A guild name takes 3 to 20 characters\"", city.Screen());
			Assert.Null(city.LastCommand("Guild.createGuild"));

			// The name is set straight into the input, which OnClickCreate reads on the next
			// press.
			form.transform.Find("txtName").GetComponent<InputField>().text = "Knights";
			form.OnClickCreate();
			city.Until(() => city.Screen().Contains("txt_name \"Player Guild\""), "the guild's main panel");

			Assert.Equal("Knights", (string)city.LastCommand("Guild.createGuild")["name"]);
			city.Until(() => city.Screen().Contains("txtContent \"Guild created\""), "the tip");
		}
	}

	[Fact]
	public void Ladder_ShowsTheRankAndRefreshesOpponents_ATooQuickRefreshIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			city.Until(() => city.Screen().Contains("myRanking \"120\""), "the ladder's rank");
			Assert.Contains("myLastChallengeTimes \"5/10\"", city.Screen());

			Panel<LadderController>().OnClickChangeChallenge();
			city.Until(() => city.Screen().Contains("playerName \"Duelist\""), "the new opponents");
			// The sig of the first refresh is kept. An unchanged sig after the second press shows
			// that the refresh refused as too quick was never sent.
			string sent = city.LastCommand("Ladder.RefreshPlayer")["sig"].ToString();
			Panel<LadderController>().OnClickChangeChallenge();
			city.Frames(2);

			Assert.Contains("txtContent \"Refreshing too often, try again shortly\"", city.Screen());
			Assert.Equal(sent, city.LastCommand("Ladder.RefreshPlayer")["sig"].ToString());
		}
	}

	[Fact]
	public void StartAStageFight_AStageWithoutAttemptsLeftIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			// Stage 1012 has no attempts left today, so ClickGoFight only shows the tip and
			// Copy.goFight stays unsent.
			city.OpenUI("ReadyFight", new Vo_CellCopy(DataPort.copy.GetCopyBuyID(1012)));
			Panel<Panel_ReadyFight>().ClickGoFight();
			city.FightNow();
			city.Frames(2);
			Assert.Contains("txtContent \"No attempts left on this stage today\"", city.Screen());
			Assert.Null(city.LastCommand("Copy.goFight"));

			// The refused stage's panel is closed and given frames to go before the same panel
			// opens on stage 1011.
			MainController.CloseUI("ReadyFight");
			city.Frames(10);
			city.OpenUI("ReadyFight", new Vo_CellCopy(DataPort.copy.GetCopyBuyID(1011)));
			city.Until(() => city.Screen().Contains("txt_title \"Forest edge\""), "stage 1011's panel");
			Panel<Panel_ReadyFight>().ClickGoFight();
			city.FightNow();
			city.Until(() => Player.Find("FightUI") != null, "the fight scene");

			// The fight scene is loaded by then, and the goFight that started it carries cid 1011.
			Assert.Equal(1011, (int)city.LastCommand("Copy.goFight")["cid"]);
		}
	}

	[Fact]
	public void RecruitAHeroFromItsShards()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("HeroPet");
			Panel<HeroPetController>().OnBeforeShowN();
			city.Frames(2);
			Assert.Contains("nameTxt \"Fox\"", city.Screen());
			// A progress of 25/20 means more shards are held than recruiting needs, so the card
			// press below succeeds.
			Assert.Contains("progressTxt \"25/20\"", city.Screen());

			Panel<HeroPetCard>().OnClickCard();
			// The wait is on client data: the recruited hero 2001 reaches level 1 once the reply
			// is in.
			city.Until(() => DataPort.pet.GetUserPetPID(2001).lv == 1, "the recruited hero");

			Assert.Equal(2001, (int)city.LastCommand("Composite.SynthesisPet")["pid"]);
		}
	}

	[Fact]
	public void BuyGoldWithSpar_UsesBeyondTheSparHeldAreRefused()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("GoldPointing");
			city.Until(() => city.Screen().Contains("txtCount \"5/5\""), "today's gold pointing");
			Assert.Contains("txtGold \"20000\"", city.Screen());

			Panel<GoldPointingView>().OnClickUse();
			city.Until(() => city.Screen().Contains("txtCount \"4/5\""), "one use gone");
			// One use drops today's count from 5/5 to 4/5 and sends num 1. Its sig is kept for the
			// refusal below.
			Assert.Equal(1, (int)city.LastCommand("GoldPointing.GoldPointing")["num"]);
			string sent = city.LastCommand("GoldPointing.GoldPointing")["sig"].ToString();

			// Using more is refused for diamonds, offering a recharge, and the unchanged sig shows
			// no second GoldPointing went out.
			Panel<GoldPointingView>().OnClickUseMore();
			city.Until(() => city.Screen().Contains("txtContent \"Not enough diamonds\""), "the recharge question");
			Assert.Equal(sent, city.LastCommand("GoldPointing.GoldPointing")["sig"].ToString());
		}
	}
}
