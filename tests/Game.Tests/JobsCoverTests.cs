/*
 * Runs flows that start at the cover screen or inside the main city, each through StartTests.Run
 * or MainCity. On the cover, a channel sign-in that the SDK refuses must show its message and send
 * nothing. Choosing the second server must carry its zone into World.enterZone and Main.test.
 * Unbinding a phone uses the code the host's account service recorded. In the city, an enemy turns
 * into another during a fight, the guild boss prizes are listed per rank, god gems are merged and
 * the main role panel's links are followed. Typed commands name an object path, a Component.Method
 * and optional argument paths.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The channel sign-in on the cover, choosing another server, unbinding the phone; a fight whose enemy
/// transforms; the guild boss's rank prizes, merging god gems, the main role panel's links.
/// </summary>
[Collection("engine")]
public class JobsCoverTests
{
	[Fact]
	public void ChannelSignIn_TheSdkAnswersNoAccount_ItsMessageAndTheLoginViewAgain()
	{
		using (StartTests.Run cover = new StartTests.Run())
		{
			// The Google button goes through the SDK, whose answer here is that no channel account
			// exists.
			cover.Type("call Cover Cover.OnClickGoogle");
			cover.Until(() => Player.Dump().Contains("txtContent \"no channel account for LoginType_Google\""), "the channel's answer as a tip");
			Assert.Contains("Account.Init", Player.Dump());
			Assert.False(VelvaRaSDK.isLogin);
			// No login happened, so neither the SDK nor the host received anything.
			Assert.Empty(cover.Received());
		}
	}

	[Fact]
	public void ServerList_TheSecondServersCell_GoesOnTheStartViewAndIntoItsZone()
	{
		using (StartTests.Run cover = new StartTests.Run())
		{
			cover.Type("call Cover Cover.OnClickVisitorLogin");
			cover.Until(() => Player.Dump().Contains("Account.Start"), "the start view");
			Transform start = Player.Find("UIViewManager/Account.Start/startServerCell").transform;
			Assert.Equal("S1", start.Find("txtName").GetComponent<Text>().text);

			// The Servers view is switched on first, since its cells can only be clicked while
			// active; cell/1 is the second server, S2.
			cover.Type("call UIViewManager/Account.Servers GameObject.SetActive true",
				"call UIViewManager/Account.Servers/conServerCells/cellServer(Clone)/cell/1 CellServer.OnClick");
			Assert.Equal("S2", start.Find("txtName").GetComponent<Text>().text);
			cover.EnterZone();
			cover.Until(() => MainTop.instances != null, "the main city");
			// Both entering the zone and the Main.test that follows carry zoneid 2 of the chosen
			// server.
			Assert.Equal("2", cover.host.game.Last("World.enterZone")["zoneid"].ToString());
			Assert.Equal("2", cover.host.game.Last("Main.test")["zoneid"].ToString());
		}
	}

	[Fact]
	public void AccountSettings_UnbindThePhoneWithTheCodeSentToIt_TheFieldIsFreeAgain()
	{
		const string Options = "MainController/m_ContainerTop/Options";
		using (StartTests.Run cover = new StartTests.Run())
		{
			// Logging in as newcomer gives an account whose phone starts bound.
			cover.Type("type UIViewManager/Account.Login/inputsLogin/0 newcomer",
				"type UIViewManager/Account.Login/inputsLogin/1 secret12",
				"call Cover Cover.OnClickAccountLogin UIViewManager/Account.Login/togIsAgree");
			cover.Until(() => Player.Dump().Contains("Account.Start"), "the start view");
			cover.EnterZone();
			cover.Until(() => MainTop.instances != null, "the main city");
			cover.Type("call MainController MainController.OnClickOpenUI Options");
			cover.Until(() => Object.FindObjectOfType<Account>() != null, "the account panel");
			Account panel = Object.FindObjectOfType<Account>();
			cover.Until(() => MainCity.Text(panel, "register2Reminders0") == "<color=red>This phone is bound</color>", "the number shown bound");

			// The send-code call takes the code button's label path as its argument.
			cover.Type("call " + Options + " Account.OnClickSendVarificationCode2 " + Options + "/btnSendCode/txtSendCode");
			// The code is read back from the host's account service once it records one for this
			// number.
			cover.Until(() => cover.host.account.LastCode("13900139000") != null, "the code sent to the phone");
			panel.transform.Find("inputsRegister21").GetComponent<InputField>().text = cover.host.account.LastCode("13900139000");
			cover.Type("call " + Options + " Account.OnClickAccountRegister22 " + Options + "/togIsAgree");
			cover.Until(() => Player.Dump().Contains("txtContent \"Phone unbound!\""), "the unbound tip");
			// After the unbind, the reminder is reset, the number field can be edited again,
			// mobile is "0" and the number has left the SDK's history.
			Assert.Equal("Enter your phone number", MainCity.Text(panel, "register2Reminders0"));
			Assert.True(panel.transform.Find("inputsRegister20").GetComponent<InputField>().enabled);
			Assert.Equal("0", SDK.Instance.mobile);
			Assert.DoesNotContain("13900139000", SDK.Instance.getHistory().Keys);
		}
	}

	[Fact]
	public void FightChange_TheSoldierBelowItsShareOfHealth_BecomesTheRagingSoldierWithItsHealthAndScaledStats_ThenTheWin()
	{
		// The shifter account's data gives stage 1012 a second-wave soldier that changes form.
		using (MainCity city = new MainCity("shifter"))
		{
			city.OpenChapter1();
			city.Until(() => Object.FindObjectsOfType<Cell_CopyInfoItem>().Any(c => c.baseCopyData() != null && c.baseCopyData().id == 1012), "chapter 1's stage list");
			Object.FindObjectsOfType<Cell_CopyInfoItem>().First(c => c.baseCopyData() != null && c.baseCopyData().id == 1012).OnClickOpen();
			city.Until(() => Panel_ReadyFight.single != null, "the stage screen");
			city.Frames(10);
			Panel_ReadyFight.single.ClickGoFight();
			city.FightNow();
			city.Until(() => GameInfo.isStartFight, "the fight");
			// Auto fight lets the battle run on its own while the loop below watches it.
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			// the soldier of the second wave: its data change (base_fight 1012) makes it turn into enemy 3003 below 80% of its health
			RoleBase soldier = null, raging = null;
			Property before = null;
			// The loop stops at Copy.endFight or after 150 seconds of game time, whichever comes
			// first.
			float end = Time.time + 150;
			while (city.LastCommand("Copy.endFight") == null && Time.time < end)
			{
				city.Frames(1);
				if (soldier == null)
					soldier = Object.FindObjectsOfType<RoleBase>().FirstOrDefault(r => r.name == "enemy_3002");
				if (raging == null && soldier != null)
				{
					// before is refreshed every frame until the raging form appears, so it holds
					// the soldier's stats from the moment of the change.
					before = soldier.Data.propertyOrg;
					raging = Object.FindObjectsOfType<RoleBase>().FirstOrDefault(r => r.name == "enemy_3003");
					if (raging != null)
					{
						Assert.Equal("Change", raging.curretStuts);
						Assert.Equal(soldier.Data.hp, raging.Data.hp);
						// The change happens below 80% of 600, that is under 480 health; the new
						// form keeps the same hp and a maxHp of 600.
						Assert.True(raging.Data.hp < 600 * 0.8f);
						Assert.Equal(600, raging.Data.maxHp);
					}
				}
			}
			Assert.NotNull(raging);
			Assert.Equal("Raging soldier", raging.Data.nameInfo);
			// The new form's stats are the old ones scaled: for example an attack of 100 would
			// become 150, and a pDef of 10 would become 80; three decimals are compared.
			Assert.Equal(before.attack * 1.5f, raging.Data.propertyOrg.attack, 3);
			Assert.Equal(before.pDef * 8, raging.Data.propertyOrg.pDef, 3);
			// listBeforeChange is keyed by the new object's hash code and maps back to the soldier
			// it replaced.
			Assert.Same(soldier, FightChangeManage.listBeforeChange[raging.gameObject.GetHashCode()]);
			Assert.DoesNotContain(soldier, GameInfo.OpponentStageObjects.RoleList);
			// The raging form must die and the stage end as a win for 1012.
			Assert.True(raging.IsDie);
			JsonData payload = city.LastCommand("Copy.endFight");
			Assert.Equal("1012", payload["cid"].ToString());
			Assert.Equal("1", payload["win"].ToString());
		}
	}

	[Fact]
	public void GuildBossPrizes_ThePrizeButton_ListsTheMembersPrizesWithTheRank_ItsGuildTabTheGuildsPrizes()
	{
		using (MainCity city = new MainCity())
		{
			// MakeGuild from JobsGuildMainTests puts the player in a guild before its play floor
			// is opened.
			JobsGuildMainTests.MakeGuild(city);
			MainCity.Panel<GuildMain>().OnClickFloorBtn("GuildPlay");
			city.Frames(10);
			// The cell named Objs1 is the one that opens the guild boss.
			System.Array.Find(Object.FindObjectsOfType<GuildPlay_Cell>(), c => c.name == "Objs1").onClick();
			city.Until(() => MainCity.Panel<GuildBossController>() != null, "the boss panel");
			// the view's before-enter event, which the prefab's Inspector wires to it: the damage ranking with the ranks
			MainCity.Panel<GuildBossController>().BeforeShowEnter();
			city.Until(() => city.Screen().Contains("txtName \"Cinder\""), "the damage ranking");

			MainCity.Panel<GuildBossController>().OnClickPrize();
			city.Until(() => MainCity.Panel<GuildBossPrizeRank>() != null && city.Screen().Contains("txtName \"Member ranks 2-5\""), "the prize table");
			GuildBossPrizeRank prizes = MainCity.Panel<GuildBossPrizeRank>();
			// Tab 0 shows member prizes and the player's rank 3; its values appear once the table
			// cells are laid out.
			Assert.Equal("My rank: 3", MainCity.Text(prizes, "txtInfo"));
			Assert.Equal(new[] { "Member rank 1", "Member ranks 2-5" }, prizes.dataList.Select(p => p.name));
			city.Frames(10);
			Assert.Contains("txtNum \"6,000\"", city.Screen());

			// Tab 1 swaps the table to the guild's prizes and the guild's rank 5.
			prizes.OnClickSelectTab(1);
			city.Frames(10);
			Assert.Equal("Guild rank: 5", MainCity.Text(prizes, "txtInfo"));
			Assert.Equal(new[] { "Guild rank 1", "Guild ranks 2-5" }, prizes.dataList.Select(p => p.name));
			Assert.Contains("txtNum \"8,000\"", city.Screen());
		}
	}

	[Fact]
	public void GodGems_MergeAll_ThreeRubiesBecomeAGreaterRuby_AgainNothingIsLeftToMerge()
	{
		// player1's account holds the Wolf, pid 9501, and three rubies to merge.
		using (MainCity city = new MainCity("player1"))
		{
			city.OpenUI("HeroPet");
			HeroPetController heroes = Object.FindObjectOfType<HeroPetController>();
			heroes.OnBeforeShowN();
			city.Frames(2);
			// The hero list is filled by OnBeforeShowN, which is called by hand before cards can
			// be found.
			heroes.tbView.GetComponentsInChildren<HeroPetCard>().First(c => c.UserPet != null && c.UserPet.pid == 9501).OnClickCard();
			city.Until(() => Object.FindObjectOfType<HeroPetProperty>() != null, "the Wolf's detail");
			city.Frames(10);
			// Tab 3 of the Wolf's detail is the god gem page.
			Object.FindObjectOfType<HeroPetProperty>().SelectTab(3);
			city.Frames(2);
			HeroPetGodController gods = Object.FindObjectOfType<HeroPetGodController>();
			gods.OnClickGemCell(0);
			city.Frames(2);
			Transform bag = gods.transform.Find("heroPetGodWearGem/tbView");
			// The bag first shows 3 of the gem the merge will use.
			Assert.Equal("3", bag.Find("prefabCell(Clone)/CommonCell(Clone)/txtNum").GetComponent<Text>().text);

			gods.OnClickAllCompose();
			city.Until(() => city.LastCommand("Gem.Composite") != null, "Gem.Composite");
			// Merge-all sends Gem.Composite with type 1; afterwards the bag holds a single greater
			// ruby, 9402.
			Assert.Equal("1", city.LastCommand("Gem.Composite")["type"].ToString());
			city.Until(() => DataPort.gem.GetUserGemByGid(9402) != null && DataPort.gem.GetUserGemByGid(9402).num == 1, "the greater ruby");
			city.Frames(5);
			Assert.Equal(9402, gods.transform.Find("heroPetGodWearGem").GetComponent<HeroPetGodWearGem>().dataList.Single(g => g.num > 0).gid);
			Assert.Equal("1", bag.Find("prefabCell(Clone)/CommonCell(Clone)/txtNum").GetComponent<Text>().text);

			// A second merge-all has nothing to merge, so only a tip is shown.
			gods.OnClickAllCompose();
			city.Frames(2);
			Assert.Contains("txtContent \"No gems to merge\"", city.Screen());
		}
	}

	[Fact]
	public void MainRolePanel_TitleOnItsSpecialTab_ThePropertyDetailOfTheRole_ThenTheBagInThePanelsPlace()
	{
		using (MainCity city = new MainCity())
		{
			// The floor button is passed its own Button, found under tabBtns2.
			MainController.instance.OnClickFloorBtn(MainController.instance.transform.Find("tabBtns2").GetComponent<Button>());
			city.Until(() => HeroPropertyController_MainRole.instance != null, "the main role's panel");
			city.Frames(10);
			HeroPropertyController_MainRole panel = HeroPropertyController_MainRole.instance;
			Assert.Equal("<color=#ff0000>No title worn</color>", MainCity.Text(panel, "titleName"));

			panel.OnClickOpenTitle();
			city.Until(() => MainCity.Panel<TitleController>() != null, "the title panel");
			// its Show state's Inspector listener
			MainCity.Panel<TitleController>().UIAfterEnterState();
			city.Frames(5);
			// The title panel opens on its special tab, stored under "title" in UIViewPipeline.
			Assert.Equal("special", UIViewPipeline.Get("title", false));
			Assert.Contains("titleName \"Brave", city.Screen());
			MainCity.Panel<TitleController>().OnClickClose();
			city.Until(() => MainCity.Panel<TitleController>() == null, "the title panel closed");

			panel.OpenPropertyDetailView();
			city.Until(() => MainCity.Panel<HeroPropertyDetail>() != null, "the property detail");
			city.Frames(5);
			Assert.StartsWith("HP: 1658\nAttack: 121\n", MainCity.Text(MainCity.Panel<HeroPropertyDetail>(), "txtProperty0"));
			// The panel shows the same HP 1658 with a thousands separator.
			Assert.Equal("1,658", MainCity.Text(panel, "heroPropertyInfoController/languageLabel0"));

			panel.OnClickOpenBag();
			city.Until(() => MainCity.Panel<Panel_Bag>() != null, "the bag");
			city.Frames(10);
			// Opening the bag replaces the role panel, so HeroUpgrade_MainRole is gone.
			Assert.Null(MainCity.Panel<HeroUpgrade_MainRole>());
			Assert.Contains("Bag", city.Screen());
		}
	}
}
