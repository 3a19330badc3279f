/*
 * Checks the draws reached from the ChouCardV2 screen, along with the draw-points shop, the
 * mission tab, buying skill points and the treasure bay's chest rain. Each test opens a MainCity
 * and either presses handlers directly or replays scripted calls and waits through Type. It then
 * waits for a command in LastCommand, a panel or a screen text. Every refusal is checked twice, by
 * the tip text and by the command's absence, so a refused action is proven never to reach the
 * server. The wanderer account holds enough spar for ten-draws, and two tests raise it to VIP 2
 * through the setup callback passed to MainCity.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The draws beside the hero draw: equipment, ten at once, the friendship draw, the draw-points shop.</summary>
[Collection("engine")]
public class JobsDrawTests
{
	[Fact]
	public void DrawEquip_TenWithoutTheSparOffersTheStore_OnePieceIsRevealedAndTheSparSpent()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ChouCardV2");
			// UnityEngine.Object is written in full because using System and using UnityEngine
			// together make a bare Object ambiguous.
			DrawHeroCardV2 draw = UnityEngine.Object.FindObjectOfType<DrawHeroCardV2>();
			draw.ClickTenEquipButton();
			// Five frames are enough here because a refusal needs no server round trip. The test
			// then requires that no ten-draw command was sent and that the diamonds tip is shown.
			city.Frames(5);
			Assert.Null(city.LastCommand("Box.getTenEquipBox"));
			Assert.Contains("txtContent \"Not enough diamonds\"", city.Screen());

			draw.ClickOneEquipButton();
			city.Until(() => city.LastCommand("Box.getEquipBox") != null, "Box.getEquipBox");
			city.Until(() => UnityEngine.Object.FindObjectOfType<CardAnimEquipEff>() != null, "the piece's reveal");
			city.Frames(10);
			UnityEngine.Object.FindObjectOfType<CardAnimEquipEff>().onClickSkip();
			city.Frames(5);
			CommonCell cell = GameObject.Find("UIController/ChouCardAnimEff(Clone)/cellOne").GetComponentInChildren<CommonCell>();
			Assert.Equal("Iron shield", cell.Data.name);
			// The single draw reveals Iron shield, and the default account holds no spar
			// afterwards.
			Assert.Equal(0, DataPort.user.data.spar);
		}
	}

	[Fact]
	public void DrawTen_AsWanderer_TenHeroesShownTogether_TenPiecesInTheirSlots()
	{
		using (MainCity city = new MainCity("wanderer"))
		{
			// The screen is opened through the same OnClickOpenUI call the main city's button
			// makes, then two seconds are waited.
			city.Type("call MainController MainController.OnClickOpenUI ChouCardV2", "wait 2");
			DrawHeroCardV2 draw = UnityEngine.Object.FindObjectOfType<DrawHeroCardV2>();
			draw.ClickTenHeroButton();
			city.Until(() => UnityEngine.Object.FindObjectOfType<CardAnimHeroEff>() != null, "the heroes' reveal");
			city.Type("wait 1");
			UnityEngine.Object.FindObjectOfType<CardAnimHeroEff>().onClickSkip();
			city.Type("wait 0.5");
			Assert.Equal(9, GameObject.Find("UIController/ChouCardAnimEff(Clone)/cardTenShow/container").transform.childCount);
			// Ten heroes leave 2480 spar. The ten pieces drawn below take it to 680, which is 1800
			// spar, the same as each ten in JobsDrawShopTests.
			Assert.Equal(2480, DataPort.user.data.spar);
			// a second skip lays the ten out again: they stay shown
			UnityEngine.Object.FindObjectOfType<CardAnimHeroEff>().onClickSkip();
			city.Type("wait 0.5");
			// This time the nine normal hero cards are counted in the screen dump, and hero 1002
			// must now be owned.
			Assert.Equal(9, city.Screen().Split("heroCardNormalRes(Clone)").Length - 1);
			Assert.NotNull(DataPort.pet.GetUserPetPID(1002));
			UnityEngine.Object.FindObjectOfType<CardAnimHeroEff>().onClickBack();
			city.Type("wait 1");

			draw.ClickTenEquipButton();
			city.Until(() => UnityEngine.Object.FindObjectOfType<CardAnimEquipEff>() != null, "the pieces' reveal");
			city.Type("wait 1");
			UnityEngine.Object.FindObjectOfType<CardAnimEquipEff>().onClickSkip();
			city.Type("wait 0.5");
			// cellparent (9) is the tenth slot, so it is filled only when all ten pieces are laid
			// out.
			CommonCell last = GameObject.Find("UIController/ChouCardAnimEff(Clone)/cellparent (9)").GetComponentInChildren<CommonCell>();
			Assert.NotNull(last);
			Assert.Equal(680, DataPort.user.data.spar);
			Assert.NotNull(city.LastCommand("Box.getTenEquipBox"));
		}
	}

	[Fact]
	public void FriendshipDraw_TenShortOfPointsIsRefused_OneRevealsAMonsterCard()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ChouCardV2");
			UnityEngine.Object.FindObjectOfType<DrawHeroCardV2>().OnClickCardDraw();
			city.Until(() => UnityEngine.Object.FindObjectOfType<CardDrawController>() != null, "the friendship draw");
			city.Frames(5);
			CardDrawController draw = UnityEngine.Object.FindObjectOfType<CardDrawController>();
			Assert.Contains("txt_friend \"100\"", city.Screen());
			// With 100 friendship points the ten is refused at once. One draw costs 50, which
			// leaves the 50 checked at the end.
			draw.OnClickBtnFriend(1);
			city.Frames(5);
			Assert.Null(city.LastCommand("Box.pokedexCard"));
			Assert.Contains("txtContent \"Not enough friendship points\"", city.Screen());

			// a second draw within the same server second is dropped
			city.Until(() => { city.Frames(10); return UnityEngine.Object.FindObjectOfType<TipSys>() == null; }, "the tip gone");
			draw.OnClickBtnFriend(0);
			city.Until(() => city.LastCommand("Box.pokedexCard") != null, "Box.pokedexCard");
			// Type 0 is the friendship one-draw; the spar ten in JobsDrawShopTests sends type 1.
			Assert.Equal(0, (int)city.LastCommand("Box.pokedexCard")["type"]);
			city.Until(() => GameObject.Find("UIController/canvasMain/prefAnimation(Clone)") != null, "the card's reveal");
			// The reveal is reached by its path under canvasMain, on the prefAnimation clone, and
			// its card must read Bat after the skip.
			CardDrawAnimationController reveal = GameObject.Find("UIController/canvasMain/prefAnimation(Clone)").GetComponent<CardDrawAnimationController>();
			reveal.OnClickBtnSkip();
			city.Frames(5);
			Assert.Equal("Bat", reveal.GetComponentInChildren<CommonCell>().Data.name);
			Assert.Contains("btn_again [Button]", city.Screen());
			Assert.Equal(50, DataPort.user.data.love);
		}
	}

	[Fact]
	public void DrawPointsShop_TooDearIsRefused_ABuyGoesToTheServerAndSpendsThePoints()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ChouCardV2");
			UnityEngine.Object.FindObjectOfType<DrawHeroCardV2>().onClickJumpShop();
			city.Until(() => city.Screen().Contains("txt_name \"Mage fragments\""), "the draw-points shop's goods");
			Assert.Contains("txtScore \"300\"", city.Screen());
			CardShopItemCell[] cells = UnityEngine.Object.FindObjectsOfType<CardShopItemCell>();
			// Item 78002 costs more than the 300 points held, so confirming only raises the tip
			// and sends no exchange. The dialog must be cancelled and gone before the next cell is
			// clicked.
			cells.First(c => c.Data.baseData.id == 78002).OnBtnClickCell();
			city.Until(() => UnityEngine.Object.FindObjectOfType<TipBuy>() != null, "the buy dialog");
			UnityEngine.Object.FindObjectOfType<TipBuy>().OnEnter();
			city.Frames(5);
			Assert.Null(city.LastCommand("BoxPump.exchange"));
			Assert.Contains("txtContent \"Not enough draw points\"", city.Screen());
			UnityEngine.Object.FindObjectOfType<TipBuy>().OnCancel();
			city.Until(() => UnityEngine.Object.FindObjectOfType<TipBuy>() == null, "the dialog closed");

			// The cells array read earlier is reused. Item 78001 costs 200 points, taking 300 down
			// to the 100 awaited below.
			cells.First(c => c.Data.baseData.id == 78001).OnBtnClickCell();
			city.Until(() => UnityEngine.Object.FindObjectOfType<TipBuy>() != null, "the buy dialog");
			UnityEngine.Object.FindObjectOfType<TipBuy>().OnEnter();
			city.Until(() => city.LastCommand("BoxPump.exchange") != null, "BoxPump.exchange");
			Assert.Equal(78001, (int)city.LastCommand("BoxPump.exchange")["id"]);
			city.Until(() => city.Screen().Contains("txtScore \"100\""), "the points spent");
		}
	}

	[Fact]
	public void MissionList_TheTabListsTheMainMissions_AnOpenOneJumpsToItsScreen_TheFinishedOneWalksToItsNpc()
	{
		using (MainCity city = new MainCity())
		{
			// The second floor tab of the main city opens the mission list.
			MainController.instance.OnClickFloorBtn(GameObject.Find("MainController/tabBtns1").GetComponent<UnityEngine.UI.Button>());
			city.Until(() => city.Screen().Contains("title \"Main missions\""), "the mission list");
			// Cells without a UserMission are skipped. The two missions are picked by mid with
			// Single, so a duplicate mid would fail the test.
			MissionCellViewPresenter[] cells = UnityEngine.Object.FindObjectsOfType<MissionCellViewPresenter>().Where(c => c.UserMission != null).ToArray();
			MissionCellViewPresenter done = cells.Single(c => c.UserMission.mid == 9201);
			MissionCellViewPresenter open = cells.Single(c => c.UserMission.mid == 9202);
			Assert.True(done.btn_y.activeSelf);
			// Finished mission 9201 shows btn_y, and open mission 9202 shows btn_r with 0 of 3
			// done.
			Assert.True(open.btn_r.activeSelf);
			Assert.Equal("Progress: 0/3", open.progress.text);

			// An open mission jumps to its own screen and closes the list, so the tab is pressed
			// again to bring the list back.
			open.OnClick();
			city.Until(() => city.Screen().Contains("titles0 \"Chapter 1\""), "the campaign map");
			Assert.Null(UIViewManager.FindPanel("Mission"));

			MainController.instance.OnClickFloorBtn(GameObject.Find("MainController/tabBtns1").GetComponent<UnityEngine.UI.Button>());
			city.Until(() => UnityEngine.Object.FindObjectsOfType<MissionCellViewPresenter>().Any(c => c.UserMission != null && c.UserMission.mid == 9201), "the mission list again");
			// The finished mission leads to the talk with its NPC instead of a screen.
			UnityEngine.Object.FindObjectsOfType<MissionCellViewPresenter>().First(c => c.UserMission != null && c.UserMission.mid == 9201).OnClick();
			city.Until(() => city.Screen().Contains("txtTalkName \"Smith Hu\""), "the end NPC's talk");
		}
	}

	[Fact]
	public void SkillPoints_AsWandererAtVip2_TheDialogOffersABuy_ItsBuySendsSkillBuyNum()
	{
		// wanderer at VIP 2: this test's own, as no stored account has a VIP level
		using (MainCity city = new MainCity("wanderer", game => game.Pay("wanderer", "{\"user\": {\"vip\": 2}}")))
		{
			// The script goes from the HeroPet screen to the first hero card and then its skill
			// tab at index 2, waiting after each call so the next panel exists.
			city.Type("call MainController MainController.OnClickOpenUI HeroPet", "wait 2",
				"call MainController/m_ContainerNormal/HeroPet HeroPetController.OnBeforeShowN", "wait 1",
				"call MainController/m_ContainerNormal/HeroPet/tbView/prefabCell(Clone)[0] HeroPetCard.OnClickCard", "wait 2",
				"call MainController/m_ContainerMiddle/HeroPetProperty HeroPetProperty.SelectTab 2", "wait 2");
			UnityEngine.Object.FindObjectOfType<HeroSkillController>().OnClickAddSkillStudyPoint();
			city.Until(() => UnityEngine.Object.FindObjectOfType<TipBuySkillDialog>() != null, "the buy dialog");
			city.Type("wait 0.5");
			// The dialog text is read from Player.Dump, with three buys left today before this
			// one.
			Assert.Contains("content \"Spend 100 spar for 10 skill points? Buys left today: 3/3\"", Player.Dump());
			Assert.Contains("buttonBuy", Player.Dump());

			UnityEngine.Object.FindObjectOfType<TipBuySkillDialog>().OnClickBuySkillNum();
			city.Until(() => city.LastCommand("Skill.BuyNum") != null, "Skill.BuyNum");
			city.Until(() => DataPort.user.data.skillCount == 10, "the skill points bought");
			Assert.Equal(4900, DataPort.user.data.spar);
			// One buy gives 10 skill points, takes 100 spar (4900 left) and counts 1 toward
			// today's buys.
			Assert.Equal(1, DataPort.user.data.buySkillTime);
		}
	}

	[Fact]
	public void GulfChestRain_AsWandererAtVip2_TheOfferShowsItsPrice_TheBuySendsChestRain()
	{
		// wanderer at VIP 2: this test's own, as no stored account has a VIP level
		using (MainCity city = new MainCity("wanderer", game => game.Pay("wanderer", "{\"user\": {\"vip\": 2}}")))
		{
			city.Type("call MainController MainController.OnClickOpenUI CopyActivPanel", "wait 2",
				"call MainController/m_ContainerTop/CopyActivPanel/Objs6 Cell_ActivGulf.onClick");
			city.Until(() => GulfTreasure.instance != null, "the treasure bay");
			city.Type("wait 1");
			GulfTreasure.instance.OnClickBigChest();
			city.Type("wait 0.5");
			Assert.NotNull(GameObject.Find("MainController/m_ContainerFarm/GulfTreasure/TipBuyChest"));
			// TipBuyChest asks 100 spar. After the buy it closes and 4900 spar remain, as in the
			// skill-point test.
			Assert.Contains("txtTipNeedSpar \"100\"", Player.Dump());

			GulfTreasure.instance.OnClickBuyBigChest();
			city.Until(() => city.LastCommand("Chest.Rain") != null, "Chest.Rain");
			city.Until(() => GameObject.Find("MainController/m_ContainerFarm/GulfTreasure/TipBuyChest") == null, "the offer closed");
			Assert.Equal(4900, DataPort.user.data.spar);
		}
	}
}
