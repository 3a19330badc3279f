/*
 * Drives seven screens of the running game the way their buttons do, and checks what each one
 * sends and shows. Each test opens a MainCity for an account (the default one or a named one) and
 * calls a panel's click handler directly. It then waits with Until on a screen text, a panel or a
 * sent command, and finally reads the result through DataPort, LastCommand or the screen dump. The
 * using static MainCity import is what lets Panel and Text be called without a class name. All
 * tests share the "engine" collection, so xUnit runs them one after another and never in parallel.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// The in-game phone binding popup, the seven-day task's go, the ten-equipment reveal's again, the friendship
/// screen's ten for spar, the guild shop, the world boss entry's level and the defeat panel's shop button; each
/// as its button starts it, what it sends and what shows.
/// </summary>
[Collection("engine")]
public class JobsDrawShopTests
{
	[Fact]
	public void BoundMobilePopup_TheCodeSentBindsTheNumber_ThenTheNumberIsTaken()
	{
		using (MainCity city = new MainCity("guardian"))
		{
			// the login form with "remember" ticked saved guardian's login, which the popup binds to
			PlayerPrefs.SetString(GamePrefs.GameAccount.ToString(), "guardian");
			// The password is stored as well as the account because, after binding, Options.pwInit
			// must carry this same password.
			PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), "secret10");
			city.OpenUI("BoundMobile");
			BoundMobile popup = Panel<BoundMobile>();
			popup.transform.Find("boundMobileInputs0").GetComponent<InputField>().text = "13800138000";
			// The send handler is given the button's own label Text. Once the sent tip appears,
			// the button must no longer be interactable, so a second send cannot be pressed
			// straight away.
			popup.OnClickSendVarificationCodeBoundMobile(popup.transform.Find("btnSendCode/txtSendCode").GetComponent<Text>());
			city.Until(() => city.Screen().Contains("txtContent \"验证码发送成功,请查询手机\""), "the code sent tip");
			Assert.False(popup.transform.Find("btnSendCode").GetComponent<Button>().interactable);

			// the code the account server sent to that number, as its owner reads it
			string outbox = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Environment.GetEnvironmentVariable("GAME_SETTINGS")), "outbox.txt");
			// The outbox file sits in the same directory as the GAME_SETTINGS file. Each line is
			// split on tabs into number and code, and Last picks the newest line for this number,
			// so an older code sent to the same number is passed over.
			string code = System.IO.File.ReadAllLines(outbox).Select(l => l.Split('\t')).Last(p => p[0] == "13800138000")[1];
			popup.transform.Find("boundMobileInputs1").GetComponent<InputField>().text = code;
			popup.OnClickBoundMobile();
			city.Until(() => city.Screen().Contains("txtContent \"绑定成功\""), "the bound tip");
			Assert.Equal("secret10", Options.pwInit);
			// Checking the same number again after it was bound must now report it as taken, in
			// red, in the first reminder field.
			popup.OnInputCheckBoundMobile();
			city.Until(() => Text(popup, "boundMobileReminders0") == "<color=red>mobile taken</color>", "the number taken");
		}
	}

	[Fact]
	public void SevenDayGo_TheStageTaskOpensTheLastMainStagesPreparation_TheEventCloses()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ActivityCrazy");
			city.Until(() => city.Screen().Contains("txtTitle \"Clear 3 stages\""), "day 1's tasks");
			// The cell is found by its title rather than its position, and its go button must be
			// showing before it is clicked.
			ActivityCrazyCell cell = Object.FindObjectsOfType<ActivityCrazyCell>().First(c => Text(c, "txtTitle") == "Clear 3 stages");
			Assert.True(cell.transform.Find("btnGoto").gameObject.activeSelf);

			// The go click leaves the event: the stage's preparation panel and the Copy panel must
			// be open, and ActivityCrazyController must be gone.
			cell.OnClickBtn(1);
			city.Until(() => Panel<Panel_ReadyFight>() != null && city.Screen().Contains("txt_title \"Forest path\""), "stage 1012's preparation");
			Assert.NotNull(Panel<Copy>());
			Assert.Null(Panel<ActivityCrazyController>());
		}
	}

	[Fact]
	public void DrawEquipTen_TheRevealsAgainDrawsTenMoreIntoTheSameSlots()
	{
		using (MainCity city = new MainCity("wanderer"))
		{
			city.Type("call MainController MainController.OnClickOpenUI ChouCardV2", "wait 2");
			Panel<DrawHeroCardV2>().ClickTenEquipButton();
			// Waiting on both the reveal and the spar makes sure the reply has been applied, not
			// just the animation started. Each ten here costs 1800 spar: wanderer holds 3200 after
			// the first ten and 1400 after the second.
			city.Until(() => Panel<CardAnimEquipEff>() != null && DataPort.user.data.spar == 3200, "the first ten pieces");
			CardAnimEquipEff reveal = Panel<CardAnimEquipEff>();
			city.Type("wait 1");
			reveal.onClickSkip();
			// the draw's throttle: two server seconds after the reply
			city.Type("wait 3");

			// Again is pressed on the reveal that is already open, after the three-second wait has
			// passed the throttle.
			reveal.onClickAgain();
			city.Until(() => DataPort.user.data.spar == 1400, "the second ten pieces");
			city.Type("wait 1");
			// Again must reuse the open reveal rather than open a second one, so the same instance
			// is expected.
			Assert.Same(reveal, Panel<CardAnimEquipEff>());
			reveal.onClickSkip();
			city.Frames(2);
			// sorted by quality: the Dragon blade of the second draw first
			Assert.Equal("Dragon blade", GameObject.Find("UIController/ChouCardAnimEff(Clone)/cellparent").GetComponentInChildren<CommonCell>().Data.name);
			// cellparent is the first slot and cellparent (9) the tenth, so both ends of the ten
			// must be filled.
			Assert.NotNull(GameObject.Find("UIController/ChouCardAnimEff(Clone)/cellparent (9)").GetComponentInChildren<CommonCell>());
		}
	}

	[Fact]
	public void FriendshipDrawSparTen_TenAskedForSpar_TheDuplicatesTurnedIntoSparInTheTenList()
	{
		using (MainCity city = new MainCity("sage"))
		{
			city.OpenUI("ChouCardV2");
			Panel<DrawHeroCardV2>().OnClickCardDraw();
			city.Until(() => Panel<CardDrawController>() != null, "the friendship draw");
			city.Frames(5);

			// The spar ten sends Box.pokedexCard with type 1 and ten 1, where the friendship
			// one-draw in JobsDrawTests sends type 0.
			Panel<CardDrawController>().OnClickBtnSpar(1);
			city.Until(() => city.LastCommand("Box.pokedexCard") != null, "Box.pokedexCard");
			Assert.Equal(1, (int)city.LastCommand("Box.pokedexCard")["type"]);
			Assert.Equal(1, (int)city.LastCommand("Box.pokedexCard")["ten"]);
			city.Until(() => Panel<CardDrawAnimationController>() != null, "the cards' reveal");
			Panel<CardDrawAnimationController>().OnClickBtnSkip();
			// The test steps through the reveal, the sell-off and the ten list in that order,
			// skipping each panel to reach the next.
			city.Until(() => Panel<CardDrawSellOffController>() != null, "the duplicates turned into spar");
			Panel<CardDrawSellOffController>().OnClickBtnSkip();
			city.Until(() => Panel<CardDrawTenGetController>() != null, "the ten list");

			Component list = Panel<CardDrawTenGetController>();
			Assert.Equal(10, list.GetComponentsInChildren<CardDrawTenCell>().Length);
			// Two of the ten cells show obj_translate, which marks the duplicates turned into
			// spar. txt_spar shows the 10 spar they gave, and the user ends with 110 spar.
			Assert.Equal(2, list.GetComponentsInChildren<CardDrawTenCell>().Count(c => c.transform.Find("obj_translate").gameObject.activeSelf));
			Assert.Equal("10", Text(list, "txt_spar"));
			Assert.Equal(110, DataPort.user.data.spar);
		}
	}

	[Fact]
	public void GuildShop_TheGuildsStockIsAskedAndListedInGuildCoins_TheFirstIsBoughtWithTypeThree()
	{
		using (MainCity city = new MainCity())
		{
			// MakeGuild from JobsGuildMainTests leaves the GuildMain panel open, which the next
			// line uses.
			JobsGuildMainTests.MakeGuild(city);
			Panel<GuildMain>().OnClickFloorBtn("Exchange");
			city.Until(() => city.LastCommand("Exchange.GetInitData") != null, "Exchange.GetInitData");
			Assert.Equal("guild", city.LastCommand("Exchange.GetInitData")["type"].ToString());
			Assert.Equal("0", city.LastCommand("Exchange.GetInitData")["refresh"].ToString());
			// Exactly three guildCell clones, the guild stock, must exist before any cell is read
			// by name.
			city.Until(() => Object.FindObjectsOfType<EItemCell>().Count(c => c.name == "guildCell(Clone)") == 3, "the guild stock");

			EItemCell bottles = Object.FindObjectsOfType<EItemCell>().First(c => c.name == "guildCell(Clone)" && Text(c, "itemName") == "Exp bottle");
			Assert.Equal("80", Text(bottles, "price"));
			EItemCell shield = Object.FindObjectsOfType<EItemCell>().First(c => c.name == "guildCell(Clone)" && Text(c, "itemName") == "Iron shield");
			Assert.True(shield.transform.Find("isBuy").gameObject.activeSelf);
			// The guild coins start at 150, and the shield is already marked as bought.
			Assert.Contains("txt_actionP \"150\"", city.Screen());

			bottles.OnClick();
			Panel<EBuyCell>().OnBuy();
			city.Until(() => city.LastCommand("Exchange.Buy") != null, "Exchange.Buy");
			JsonData sent = city.LastCommand("Exchange.Buy");
			// The guild shop buy sends type 3, index 0 for the first stock entry, id 1 and num 2.
			Assert.Equal(new[] { 3, 0, 1, 2 }, new[] { (int)sent["type"], (int)sent["index"], (int)sent["id"], (int)sent["num"] });
			city.Until(() => city.Screen().Contains("txtContent \"Bought\""), "the bought tip");
			// The coins drop by the shown price, 150 − 80 = 70, and the bottles are then marked as
			// bought like the shield.
			Assert.Contains("txt_actionP \"70\"", city.Screen());
			Assert.True(bottles.transform.Find("isBuy").gameObject.activeSelf);
		}
	}

	[Fact]
	public void EventListWorldBoss_BelowItsLevelTheEntryOnlySaysSo()
	{
		using (MainCity city = new MainCity("rookie2"))
		{
			city.OpenUI("CopyActivPanel");
			Cell_ActivWorldBoss entry = Panel<Cell_ActivWorldBoss>();
			Assert.Equal("Opens at level 9", Text(entry, "txt_Num"));
			// Below level 9 the click only raises the tip: the world boss panel does not open and
			// WorldBoss.init is never sent.
			entry.onClick();
			city.Frames(2);
			Assert.Contains("txtContent \"Opens at level 9\"", city.Screen());
			Assert.Null(Panel<WorldBossController>());
			Assert.Null(city.LastCommand("WorldBoss.init"));
		}
	}

	[Fact]
	public void FightLostShop_TheDefeatPanelsShopButtonTakesTheTownToTheDrawPointsShop()
	{
		using (MainCity city = new MainCity())
		{
			// After this helper the defeat panel, FRTipLost, is up.
			JobsChatDefeatTests.LeaveTheFirstStage(city);

			Panel<FRTipLost>().OnClickShop();
			// The shop button leaves the fight. The town's MainController must come back,
			// CardShopController must open and BoxPump.openShop must be sent, and all three are
			// awaited together.
			city.Until(() => MainController.instance != null && Panel<CardShopController>() != null && city.LastCommand("BoxPump.openShop") != null, "the draw-points shop in the town");
			city.Until(() => city.Screen().Contains("txt_name \"Archer fragments\""), "the shop's stock");
			// The draw points read 300, the same as in the draw-points shop test, and the fight
			// entrance must be gone.
			Assert.Contains("txtScore \"300\"", city.Screen());
			Assert.Null(Panel<FightEntrance>());
		}
	}
}
