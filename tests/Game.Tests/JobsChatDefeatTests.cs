/*
 * Covers jobs that span screens or clients: a password change checked by signing in again, the
 * seven-day bargain's confirm and limit, adding a friend from another client's chat bubble, and
 * the world horn. It also covers leaving a fight, the defeat panel's draw button, the arena
 * line-up's mount, buying an outfit, the shop's timed restock and the event list's entries. Some
 * cases build MainCity with a named player so the data differs, and one connects a second
 * GameClient on the local port as another player. LeaveTheFirstStage is shared by cases that start
 * from the defeat panel.
 */
using System.Linq;
using LitJson;
using Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Jobs from the main city, each as its button opens it; what its handler sends and what the player sees.
/// </summary>
[Collection("engine")]
public class JobsChatDefeatTests
{
	static void Type(Component panel, string input, string text)
	{
		// Sets the input's text as typing would leave it; the panel's handler reads it when
		// pressed.
		panel.transform.Find(input).GetComponent<InputField>().text = text;
	}

	[Fact]
	public void AccountPassword_MismatchRefused_TheAccountServerTakesTheNewPassword()
	{
		using (MainCity city = new MainCity("wanderer"))
		{
			// signed in as the cover's login form signs in
			bool signedIn = false;
			// The account is signed in through the SDK first, so the password change has a
			// session.
			SDK.Instance.Login("wanderer", "secret3", (openid, key) => signedIn = true, err => { });
			city.Until(() => signedIn, "the login");
			city.OpenUI("Options");
			Account panel = Panel<Account>();

			Type(panel, "inputsChangePass0", "secret3");
			Type(panel, "inputsChangePass1", "newsecret3");
			Type(panel, "inputsChangePass2", "newsecret4");
			panel.OnChangePwd();
			city.Frames(2);
			// A mismatch of the two new passwords is refused on the client.
			Assert.Contains("txtContent \"The new passwords do not match\"", city.Screen());

			Type(panel, "inputsChangePass2", "newsecret3");
			panel.OnChangePwd();
			city.Until(() => city.Screen().Contains("txtContent \"Successfully changed!\""), "the changed tip");

			// the account server now signs in with the new password only
			string refused = null;
			// The flag is cleared so that only the login with the new password can set it again.
			signedIn = false;
			SDK.Instance.Login("wanderer", "secret3", (openid, key) => { }, err => refused = err["code"].ToString());
			city.Until(() => refused != null, "the old password's refusal");
			// The old password is refused with code "1004", and only the new one signs in.
			Assert.Equal("1004", refused);
			SDK.Instance.Login("wanderer", "newsecret3", (openid, key) => signedIn = true, err => { });
			city.Until(() => signedIn, "the login with the new password");
		}
	}

	[Fact]
	public void SevenDayBargain_ConfirmedBuyGoesToTheServer_TheLimitThenRefusesASecond()
	{
		using (MainCity city = new MainCity("rookie2"))
		{
			city.OpenUI("ActivityCrazy");
			city.Until(() => city.Screen().Contains("txtTitle \"Log in once\""), "day 1's tasks");
			Panel<ActivityCrazyController>().OnClickSelectTab(3);
			city.Frames(5);
			ActivityCrazyPanelT bargain = Panel<ActivityCrazyPanelT>();
			bargain.OnClickBuy();
			city.Frames(2);
			// Buying only asks for confirmation first, so SevenAct.getAward is still unsent.
			Assert.Contains("txtContent \"Spend 300 spar on Exp bottle pack?\"", city.Screen());
			Assert.Null(city.LastCommand("SevenAct.getAward"));

			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txtName \"Exp bottle x10\""), "the reward tip");
			Assert.Equal(9104, (int)city.LastCommand("SevenAct.getAward")["id"]);
			// The award is item 9104 at index 0, and spar drops by the 300 asked, to 700.
			Assert.Equal(0, (int)city.LastCommand("SevenAct.getAward")["index"]);
			Assert.Equal(700, DataPort.user.data.spar);
			// The limit of one is now used, so the second press below is refused with no
			// confirmation.
			Assert.Contains("txtRight \"<color=red>Left to buy: 0/1</color>\"", city.Screen());

			city.Frames(200);
			bargain.OnClickBuy();
			city.Frames(2);
			Assert.Contains("txtContent \"You have bought the most allowed\"", city.Screen());
		}
	}

	[Fact]
	public void ChatAddFriend_AStrangersMenuOffersIt_TheRequestGoesToTheServer()
	{
		using (MainCity city = new MainCity())
		using (GameClient wanderer = new GameClient("127.0.0.1", GameVO.Port, "wanderer"))
		{
			// A reply from Main.test shows the second client is connected before it speaks in
			// chat.
			Assert.NotNull(wanderer.Call("Main.test", null));
			city.OpenUI("Chat");
			JsonData said = new JsonData();
			// The name field packs comma-separated values; its third, 93001, is what
			// Social.applyFriend later sends as fid.
			said["name"] = "Wanderer,12:00,93001,p_1001:0,2,Wanderer";
			said["msg"] = "anyone for the tower?";
			wanderer.Call("Chat.worldChat", said);
			city.Until(() => Object.FindObjectsOfType<ChatBubble>().Any(b => b.transform.Find("txtName").GetComponent<Text>().text == "Wanderer"), "the other player's bubble");
			GameObject head = Object.FindObjectsOfType<ChatBubble>().First(b => b.transform.Find("txtName").GetComponent<Text>().text == "Wanderer").transform.Find("headIcon/CommonCell(Clone)").gameObject;
			// pointerPress is set to the head object, so the click handler sees it as the pressed
			// object.
			head.GetComponent<CommonCell>().OnPointerClick(new PointerEventData(EventSystem.current) { pointerPress = head });
			city.Until(() => Panel<TipMenuController>() != null, "the player menu");
			Assert.Contains("BtnAddFriend [Button]", city.Screen());

			Panel<TipMenuController>().OnClickAddFriend();
			city.Until(() => city.Screen().Contains("txtContent \"Friend request sent\""), "the sent tip");
			Assert.Equal("93001", city.LastCommand("Social.applyFriend")["fid"].ToString());
			// The menu closes once the request is sent.
			Assert.Null(Panel<TipMenuController>());
		}
	}

	[Fact]
	public void ChatHorn_NoHornRefused_ABoughtHornCarriesTheMessageToTheMarquee()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Chat");
			ChatAll chat = Panel<ChatAll>();
			chat.onClickWorldTalk();
			ChatWorldTalk horn = Panel<ChatWorldTalk>();
			horn.info.text = "who is up for the guild boss?";
			horn.Send();
			city.Frames(2);
			// With no horn held, Send shows the tip and Chat.worldChat stays unsent.
			Assert.Contains("txtContent \"You have no horn\"", city.Screen());
			Assert.Null(city.LastCommand("Chat.worldChat"));

			horn.Buy();
			city.Until(() => Panel<TipBuy>() != null, "the buy dialog");
			Panel<TipBuy>().OnEnter();
			city.Until(() => horn.count.text == "1", "the horn in the bag");
			// The horn is item 86001, and buying it leaves 150 spar.
			Assert.Equal(86001, (int)city.LastCommand("Item.BuyItem")["iid"]);
			Assert.Equal(150, DataPort.user.data.spar);

			horn.Send();
			city.Until(() => city.Screen().Contains("txtContent \"<color=#ffff3a>who is up for the guild boss?</color>\""), "the horn on the marquee");
			// The horn message goes out with isWorldTalk 1 and shows on the marquee in colour.
			Assert.Equal(1, (int)city.LastCommand("Chat.worldChat")["isWorldTalk"]);
		}
	}

	[Fact]
	public void FightLeave_PausedTheExitAsksFirst_ConfirmedTheStageEndsLostWithTheDefeatPanel()
	{
		using (MainCity city = new MainCity())
		{
			Panel_ReadyFight.showPanel(1011, MainController.ContainerNormal);
			city.Frames(10);
			Panel<Panel_ReadyFight>().ClickGoFight();
			city.FightNow();
			city.Until(() => GameInfo.isStartFight, "the fight");
			FightEntrance fight = Camera.main.GetComponent<FightEntrance>();
			fight.OnClickPause();
			// The fight is paused before Exit, and the leave question leaves it not yet ended.
			Assert.True(FightPause.isPause);
			fight.OnClickExit();
			city.Until(() => city.Screen().Contains("txtContent \"Leaving the fight counts as a defeat. Leave?\""), "the leave question");
			Assert.False(GameInfo.isFightEnd);

			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("Copy.endFight") != null, "the stage's end at the server");
			// Confirming ends the stage with win "0" at the server, and then the defeat panel
			// loads.
			Assert.Equal("0", city.LastCommand("Copy.endFight")["win"].ToString());
			city.Until(() => city.Screen().Contains("FRTipLost(Clone)"), "the defeat panel");
		}
	}

	// the first stage's fight left at once: it ends lost, with the defeat panel
	internal static void LeaveTheFirstStage(MainCity city)
	{
		// Like the case above but without the pause: stage 1011 is started and left at once. It
		// returns once FRTipLost exists.
		Panel_ReadyFight.showPanel(1011, MainController.ContainerNormal);
		city.Frames(10);
		Panel<Panel_ReadyFight>().ClickGoFight();
		city.FightNow();
		city.Until(() => GameInfo.isStartFight, "the fight");
		Camera.main.GetComponent<FightEntrance>().OnClickExit();
		city.Until(() => Panel<TipDialog>() != null, "the leave question");
		Panel<TipDialog>().OnClickEnter();
		city.Until(() => Panel<FRTipLost>() != null, "the defeat panel");
	}

	[Fact]
	public void FightLostGetHeroes_TheDefeatPanelsButtonTakesTheTownToTheDrawScreen()
	{
		using (MainCity city = new MainCity())
		{
			LeaveTheFirstStage(city);

			Panel<FRTipLost>().OnClickGetHero();
			city.Until(() => MainController.instance != null && Panel<CardDrawController>() != null, "the draw screen in the town");
			Assert.Contains("txt_spar_one \"100\"", city.Screen());
			// The fight is gone by the time the draw screen shows in the town.
			Assert.Null(Panel<FightEntrance>());
		}
	}

	[Fact]
	public void FormationMount_TheOwnedMountsAreListed_OnePutOnTheArenasLineGoesToTheServer()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			Panel<LadderController>().OnClickSetFormation();
			city.Until(() => Panel<Formation>() != null, "the arena's line-up");
			city.Frames(10);
			Formation formation = Panel<Formation>();
			formation.OnClickRide();
			city.Frames(5);
			FormationRideCell wolf = Object.FindObjectsOfType<FormationRideCell>().First(c => c.transform.Find("txt_name").GetComponent<Text>().text == "Grey wolf");
			// Before the change the wolf's row offers btnUpRide; after the reply it offers
			// btnDownRide.
			Assert.True(wolf.transform.Find("btnUpRide").gameObject.activeSelf);

			wolf.OnClickUpRide();
			city.Until(() => city.LastCommand("Formation.SetRideFormation") != null, "the mount at the server");
			// The arena's line is named by keystr "equipLadder", and the wolf goes as rid "101".
			Assert.Equal("101", city.LastCommand("Formation.SetRideFormation")["rid"].ToString());
			Assert.Equal("equipLadder", city.LastCommand("Formation.SetRideFormation")["keystr"].ToString());
			city.Until(() => DataPort.ride.GetUserRides(true).First(r => r.rid == 101).equipLadder, "the reply's mount");
			city.Frames(5);
			// The row is looked up again after the reply rather than reusing the earlier
			// reference.
			wolf = Object.FindObjectsOfType<FormationRideCell>().First(c => c.transform.Find("txt_name").GetComponent<Text>().text == "Grey wolf");
			Assert.True(wolf.transform.Find("btnDownRide").gameObject.activeSelf);
		}
	}

	[Fact]
	public void DressBuy_TheOutfitsDetailBuysItForSpar_TheRowIsThenOwned()
	{
		using (MainCity city = new MainCity("rookie2"))
		{
			city.OpenUI("DressUp");
			Panel<DressUpController>().ChangePage(1);
			city.Frames(5);
			DressSuitListCell armour = Object.FindObjectsOfType<DressSuitListCell>().First(c => c.transform.Find("txtName") != null && c.transform.Find("txtName").GetComponent<Text>().text == "Gold armour");
			// The one-key equip on the row opens the outfit's detail, where the buy starts.
			armour.OnClickOneKeyEquip();
			city.Frames(2);
			Panel<DressDetailController>().OnClickBuyDress();
			city.Until(() => Panel<TipBuy>() != null, "the buy dialog");
			Panel<TipBuy>().OnEnter();
			// The outfit is owned as dress 302, while the buy sent the item id 9301; spar ends at
			// 200.
			city.Until(() => DataPort.dress.IsContainDressId(302), "the armour owned");
			Assert.Equal(9301, (int)city.LastCommand("Item.BuyItem")["iid"]);
			Assert.Equal(200, DataPort.user.data.spar);
			city.Frames(5);
			Assert.Null(Panel<DressDetailController>());
		}
	}

	[Fact]
	public void ShopTimedRestock_WhenTheRestockTimePassesTheShopAsksForTheNewStockItself()
	{
		using (MainCity city = new MainCity("rookie2"))
		{
			city.OpenUI("Exchange");
			Panel<Exchange>().ListChoose("silver");
			city.Until(() => city.Screen().Contains("itemName \"Gold box\""), "the silver stock");
			// The first stock request goes with refresh "0"; the later one, sent with no action
			// once the restock time passes, carries "2".
			Assert.Equal("0", city.LastCommand("Exchange.GetInitData")["refresh"].ToString());

			city.Until(() => city.Screen().Contains("itemName \"Exp bottle\""), "the restocked silver shop");
			Assert.Equal("2", city.LastCommand("Exchange.GetInitData")["refresh"].ToString());
			Assert.Contains("txtContent \"The shop has restocked\"", city.Screen());
		}
	}

	[Fact]
	public void EventListModes_TheMonsterCardsEntryOpensTheCollection_TheLadderEntryTheArena()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("CopyActivPanel");
			// Each entry is opened from a fresh CopyActivPanel. The cards' entry must also bring
			// the collection's Monster.open.
			Panel<Cell_ActivMonster>().onClick();
			city.Until(() => Panel<MonsterCardMain>() != null, "the card collection");
			city.Until(() => city.LastCommand("Monster.open") != null, "Monster.open");

			city.OpenUI("CopyActivPanel");
			Panel<Cell_ActivLadder>().onClick();
			city.Until(() => Panel<LadderController>() != null, "the arena");
		}
	}
}
