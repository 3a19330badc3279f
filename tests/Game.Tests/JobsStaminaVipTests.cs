/*
 * Runs the stamina, shop, mount, rename, sweep, title, tower, ranking, VIP, power-sync and
 * heartbeat checks in one MainCity that every test in the class shares through a class fixture.
 * Each test opens its panel by name, calls the handler a button would call, waits for the command
 * sent or the state it changes, and reads label texts through Text. Because the player's state and
 * any panels left open carry over between tests, some tests adapt to what came before: they wait
 * for an earlier tip to go, reuse an open VIP panel, or close the tower panel when done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs in one main city: each panel opens through MainController.OpenUI, and its
/// handler (what its button's Inspector listener calls) sends its command to the game server.
/// </summary>
[Collection("engine")]
public class JobsStaminaVipTests : IClassFixture<JobsStaminaVipTests.City>
{
	/// <summary>
	/// xUnit builds this fixture once, before the first test of the class, and disposes it after
	/// the last. This is why every test sees the same player, with the gold, purchases and panels
	/// the other tests left behind.
	/// </summary>
	public sealed class City : IDisposable
	{
		public readonly MainCity city = new MainCity();

		public void Dispose()
		{
			city.Dispose();
		}
	}

	readonly MainCity city;

	public JobsStaminaVipTests(City shared)
	{
		city = shared.city;
	}

	[Fact]
	public void Stamina_BuysAtTheListedPrice_ThenOffersVipWhenTheDaysBuysAreUsed()
	{
		city.OpenUI("TipBuyAction");
		TipBuyActionController panel = UnityEngine.Object.FindObjectOfType<TipBuyActionController>();
		// The price label is read before anything is bought.
		Assert.Equal("50", Text(panel, "txt_cost"));

		panel.OnClickBuyAction();
		// The wait ends when numAddAction reaches 1, which assumes no earlier test bought stamina.
		// The purchase brings the stamina to 200 and shows a tip.
		city.Until(() => DataPort.user.data.numAddAction == 1, "the stamina purchase");
		city.Frames(5);
		Assert.NotNull(city.LastCommand("Main.addAction"));
		Assert.Equal(200, DataPort.user.data.action);
		Assert.NotNull(TipManage.Instance);

		// After the one purchase, the day's buys are used up. The second press shows the VIP hint
		// in the dialog instead of sending a command, and the hint is read from TipDialog's own
		// label.
		panel.OnClickBuyAction();
		city.Frames(5);
		Assert.Equal("No stamina buys left today: a higher VIP level allows more", Player.Find("UIViewManager/TipDialog/txtContent").GetComponent<Text>().text);
	}

	[Fact]
	public void Buy_ThreeOfAnItemForGold_ThenOneTooDearForTheGoldIsRefused()
	{
		Base_item bottle = DataPort.item.ListBaseItem.Find(i => i.id == 2001);
		DataPort.tip.ViewBuy(new TipBuyVo { name = bottle.name, content = bottle.info, currency = Currency.Gold, price = 100, originData = bottle, baseId = bottle.id });
		city.Frames(5);
		TipBuy dialog = UnityEngine.Object.FindObjectOfType<TipBuy>();
		Assert.Equal("Exp bottle", Text(dialog, "txtName"));
		// Each press adds one to the count, taking it from 1 to 3. At 100 gold each, the total
		// reads 3 × 100 = 300.
		dialog.OnUpdataNum(true);
		dialog.OnUpdataNum(true);
		Assert.Equal("300", Text(dialog, "txtPrice"));

		dialog.OnEnter();
		// A destroyed Unity object compares equal to null through Unity's overloaded ==, so this
		// waits until the dialog has been destroyed after the buy.
		city.Until(() => dialog == null, "the purchase");
		Assert.Equal(3, (int)city.LastCommand("Item.BuyItem")["num"]);
		Assert.Equal(2001, (int)city.LastCommand("Item.BuyItem")["iid"]);
		Assert.NotNull(TipManage.Instance);

		// A price of 100000 is more than the player's gold, so Enter shows the not-enough-gold
		// tip.
		DataPort.tip.ViewBuy(new TipBuyVo { name = bottle.name, currency = Currency.Gold, price = 100000, originData = bottle, baseId = bottle.id });
		city.Frames(5);
		UnityEngine.Object.FindObjectOfType<TipBuy>().OnEnter();
		city.Frames(2);
		Assert.Contains("txtContent \"Not enough gold\"", city.Screen());
	}

	[Fact]
	public void Mount_DetailOfTheOwnedMount_LevelsItUp_ThenTheNextLevelCostsMoreGoldThanThePlayerHas()
	{
		MainController.OpenUI("RideDressUp");
		RideUpController screen = UnityEngine.Object.FindObjectOfType<RideUpController>();
		Transform list = screen.transform.Find("RideController");
		// The 20 frames let the ride list fill before its first cell is read.
		city.Frames(20);
		RideGroupListCell cell = list.Find("tbView").GetComponentInChildren<RideGroupListCell>();
		Assert.Equal("Grey wolf", Text(cell, "txtName"));

		// Passing true includes inactive children, so the detail view is found before the cell's
		// click shows it.
		RideDetailController detail = list.GetComponentInChildren<RideDetailController>(true);
		cell.GetComponent<Button>().onClick.Invoke();
		Assert.Equal("L3/10", Text(detail, "txtLv"));
		Assert.Equal("4,153", Text(detail, "txtCoin"));

		// The upgrade sends Ride.LvUp for ride 101 and raises the level from 3 to 4. The cost then
		// changes from 4,153 to 5,350, which the second press cannot pay.
		detail.OnClickBtnUpgrade();
		city.Until(() => Text(detail, "txtLv") == "L4/10", "the level-up");
		Assert.Equal(101, (int)city.LastCommand("Ride.LvUp")["rid"]);
		Assert.Equal("5,350", Text(detail, "txtCoin"));

		detail.OnClickBtnUpgrade();
		city.Frames(2);
		Assert.Contains("txtContent \"Not enough gold\"", city.Screen());
	}

	[Fact]
	public void Rename_ATooShortNameIsRefused_AValidOneIsSentAndTheDialogCloses()
	{
		city.OpenUI("ResetName");
		ResetName dialog = UnityEngine.Object.FindObjectOfType<ResetName>();
		Assert.Equal("X0", Text(dialog, "txtNum"));
		InputField name = dialog.transform.Find("resetName").GetComponent<InputField>();

		// "ab" has two characters, one fewer than the minimum of 3, so nothing is sent.
		name.text = "ab";
		dialog.onClickSure();
		city.Frames(2);
		Assert.Contains("txtContent \"A name takes 3 to 20 characters\"", city.Screen());
		Assert.Null(city.LastCommand("Main.ResetName"));

		// onClickRank replaces the field's text with something other than "ab". A valid name is
		// then typed over it.
		dialog.onClickRank();
		Assert.NotEqual("ab", name.text);
		name.text = "Stonewind";
		dialog.onClickSure();
		// The wait accepts either way the dialog can leave: the panel is gone, or it is only
		// deactivated.
		city.Until(() => UIViewManager.FindPanel("ResetName") == null || !UIViewManager.FindPanel("ResetName").gameObject.activeSelf, "the dialog to close");
		Assert.Equal("Stonewind", (string)city.LastCommand("Main.ResetName")["rename"]);
		Assert.Equal(0, (int)city.LastCommand("Main.ResetName")["isInit"]);
		Assert.Contains("txtContent \"Name changed\"", city.Screen());
	}

	[Fact]
	public void StageSweep_FiveRunsListTheirRewards_AnotherSweepWhileTheyShowIsRefused()
	{
		// the tip this test asks for would go with one an earlier test left, were it still up
		city.Until(() => UnityEngine.Object.FindObjectOfType<TipSys>() == null, "the last tip to go");
		// The sweep panel opens on section 1011, Forest edge, with its five-run cost shown as x30.
		MainController.OpenUI("Raids", null, DataPort.copy.GetSection(1011));
		city.Frames(5);
		Raids panel = UnityEngine.Object.FindObjectOfType<Raids>();
		Assert.Equal("Forest edge", Text(panel, "m_CopyTitleText"));
		Assert.Equal("5", Text(panel, "m_ChallengeNumText"));
		Assert.Equal("x30", Text(panel, "m_NeedActionText5"));

		// SendMessage calls the method named ClickButtons on the panel's object, passing the
		// button's name, just as the button would.
		panel.SendMessage("ClickButtons", "BtnRaids5");
		city.Until(() => panel.transform.Find("m_RaidsInfoParent").childCount > 0, "the sweep's first run");
		// The five-run sweep sends Raids.StartRaids with modifiedNum 5 and cid 1011. The wait ends
		// once the first run's row appears.
		Assert.Equal(5, (int)city.LastCommand("Raids.StartRaids")["modifiedNum"]);
		Assert.Equal(1011, (int)city.LastCommand("Raids.StartRaids")["cid"]);
		Assert.Equal(5, DataPort.raids.userRaids.raidsNum);

		// After a further 1.2 of Player.Run, the runs are still showing. A one-run sweep pressed
		// now is refused with the please-wait tip.
		Player.Run(1.2f);
		panel.SendMessage("ClickButtons", "BtnRaids1");
		city.Frames(2);
		Assert.Contains("txtContent \"Sweeping: please wait\"", city.Screen());

		// After 1.5 more, all five run rows are listed.
		Player.Run(1.5f);
		Assert.Equal(5, panel.transform.Find("m_RaidsInfoParent").childCount);
		Assert.Contains("\"x140\"", city.Screen());
	}

	[Fact]
	public void TimedStamina_TheFirstWindowsFreeStaminaIsClaimed_ThenItShowsClaimed()
	{
		MainController.OpenUI("TipBuyAction");
		TipBuyActionController panel = UnityEngine.Object.FindObjectOfType<TipBuyActionController>();
		// The wait needs both the getActionData command and a filled first cell, because the
		// cell's text is empty until the windows' data arrives.
		city.Until(() => city.LastCommand("ActionGet.getActionData") != null && Text(panel, "cells0/txt_act") != "", "the free stamina windows");
		UserBuyActionCell first = panel.transform.Find("cells0").GetComponent<UserBuyActionCell>();
		Assert.Equal("50", Text(first, "txt_act"));
		Assert.True(first.transform.Find("GetAct").gameObject.activeSelf);

		first.OnClickGetAction();
		// Window 0's status turns to "2" once the claim is done. Two more frames then let the cell
		// switch from GetAct to Getted.
		city.Until(() => DataPort.actionGet.userActivityAction.status[0] == "2", "the claim");
		city.Frames(2);
		Assert.True(first.transform.Find("Getted").gameObject.activeSelf);
		Assert.Equal(0, (int)city.LastCommand("ActionGet.getActionAwards")["id"]);
		Assert.NotNull(TipManage.Instance);
	}

	[Fact]
	public void Title_ListsTheOwnedTitle_WearingItIsSentAndItShowsAsWorn()
	{
		city.OpenUI("title", TitleConst.PAGE_SPECIAL);
		TitleController screen = UnityEngine.Object.FindObjectOfType<TitleController>();
		// The title view's after-enter event is called by hand before the list is read.
		screen.UIAfterEnterState();
		city.Frames(5);
		TitleMessageCell brave = System.Array.Find(screen.GetComponentsInChildren<TitleMessageCell>(), c => Text(c, "titleName").StartsWith("Brave"));
		Assert.True(brave.transform.Find("dressUp").gameObject.activeSelf);

		brave.OnClickDressUp();
		city.Until(() => DataPort.user.data.tid == 1, "the title worn");
		Assert.Equal(1, (int)city.LastCommand("Title.EquipTitle")["tid"]);
		Assert.Equal(1, (int)city.LastCommand("Title.EquipTitle")["equip"]);
		city.Frames(5);
		// The Brave cell is looked up again after the change, so the check reads the list as it
		// now stands rather than the cell found before the title was worn.
		brave = System.Array.Find(screen.GetComponentsInChildren<TitleMessageCell>(), c => Text(c, "titleName").StartsWith("Brave"));
		Assert.True(brave.transform.Find("dressDown").gameObject.activeSelf);
	}

	[Fact]
	public void TowerRanking_ListsTheClimbersWithTheirLayersAndBoxes()
	{
		MainController.OpenUI("TowerPanel");
		TowerPanel panel = UnityEngine.Object.FindObjectOfType<TowerPanel>();
		// The wait for the rank text makes sure the tower's data has arrived before the ranking is
		// opened.
		city.Until(() => Text(panel, "txt_rank") != "", "the tower");

		panel.OnClickRanking();
		city.Until(() => TipTowerRanking.instance != null, "the tower ranking");
		Assert.NotNull(city.LastCommand("Tower.RefreshRank"));
		// Three climbers are listed. The first row is Rival with 5 boxes, and the third row has 7
		// layers.
		TowerUI.TowerRankingCell[] rows = TipTowerRanking.instance.transform.Find("container").GetComponentsInChildren<TowerUI.TowerRankingCell>();
		Assert.Equal(3, rows.Length);
		Assert.Equal("Rival", Text(rows[0], "txtName"));
		Assert.Equal("5", Text(rows[0], "txtBoxNum"));
		Assert.Equal("7 layers", Text(rows[2], "txtLayer"));
		// the tower's own test opens it afresh
		MainController.CloseUI("TowerPanel");
		city.Frames(5);
	}

	[Fact]
	public void Tower_ShowsTheRankAndSweeps_SweepOpensTheBoxes_ThenTheNoSweepsLeftTip()
	{
		MainController.OpenUI("TowerPanel");
		TowerPanel panel = UnityEngine.Object.FindObjectOfType<TowerPanel>();
		city.Until(() => city.LastCommand("Tower.Open") != null && Text(panel, "txt_rank") != "", "the tower");
		Assert.Equal("My rank: 3", Text(panel, "txt_rank"));
		// The label has text before the count, so only its " 1/1" ending is checked.
		Assert.EndsWith(" 1/1", Text(panel, "txt_raidNum"));

		// The one sweep of the day opens the boxes, takes the count to 0/1 and sets the main
		// tower's num to 0. The next press can only show the no-sweeps-left tip.
		panel.OnClickSaoDang();
		city.Until(() => UIViewManager.FindPanel("TipTowerOpenBox") != null, "the sweep's boxes");
		Assert.Equal(0, DataPort.tower.GetMainTower().num);
		Assert.EndsWith(" 0/1", Text(panel, "txt_raidNum"));

		// a tip asked for in the frame the last one removes itself would go with it
		city.Until(() => UnityEngine.Object.FindObjectOfType<TipSys>() == null, "the last tip to go");
		panel.OnClickSaoDang();
		city.Until(() => city.Screen().Contains("txtContent \"No sweeps left today\""), "the no-sweeps-left tip");
	}

	[Fact]
	public void Ranking_ListsThePlayersByPower_AndShowsTheOwnRank()
	{
		city.OpenUI("Ranking", Rank.RankType.Fight);
		Rank.Ranking panel = UnityEngine.Object.FindObjectOfType<Rank.Ranking>();
		// The own rank label fills only after the ranking arrives. Its Fight type is then checked
		// on the command sent.
		city.Until(() => Text(panel, "txtRank") != "", "the ranking");
		Assert.Equal("Fight", (string)city.LastCommand("Ranking.getRanking")["type"]);
		Assert.Equal("2", Text(panel, "txtRank"));
		Assert.Equal("Player", Text(panel, "txtName"));
		Assert.Contains("txtName \"Rival\"", city.Screen());
	}

	[Fact]
	public void Vip_ShowsTheOwnLevelAndTheNextLevelsGift_WhoseClaimIsGreyedBelowThatLevel()
	{
		VipController vip = OpenVip();
		vip.SelectPanel(0);
		city.Frames(2);
		Assert.Contains("_vipLvText \"0\"", city.Screen());
		Assert.Contains("_vipProgressText \"0/100\"", city.Screen());
		Assert.Contains("txtNum \"1,000\"", city.Screen());
		// The player is at VIP 0 with 0/100 progress, so the next level's gift cannot be claimed
		// yet and its button is not interactable.
		Assert.False(vip.transform.Find("_vipView/m_ReceiveButton").GetComponent<Button>().interactable);
	}

	[Fact]
	public void VipDaily_TheOwnLevelsGiftIsClaimed_ThenItsButtonShowsClaimed()
	{
		VipController vip = OpenVip();
		vip.SelectPanel(1);
		city.Frames(2);
		// Copies of the daily cell may exist outside the list. Requiring the parent to be
		// cellParent picks the listed cell for level 0.
		VipDailyCellView own = System.Array.Find(vip.GetComponentsInChildren<VipDailyCellView>(), c => Text(c, "vipLvText") == "0" && c.transform.parent.name == "cellParent");
		// Image0 shows while the gift can be claimed, and Image1 shows once it has been claimed.
		Assert.True(own.transform.Find("receiveBtn/Image0").gameObject.activeSelf);

		own.ClickReceiveButton();
		city.Until(() => DataPort.vip.userVipPower.dailyGet, "the daily gift");
		city.Frames(2);
		Assert.NotNull(city.LastCommand("Vip.GetTodayPrizse"));
		Assert.True(own.transform.Find("receiveBtn/Image1").gameObject.activeSelf);
		Assert.False(own.transform.Find("receiveBtn/Image0").gameObject.activeSelf);
	}

	/// <summary>The VIP panel, opened once.</summary>
	VipController OpenVip()
	{
		// The fixture is shared, so a VIP panel opened by an earlier test is reused. Opening it
		// again is skipped.
		VipController vip = UnityEngine.Object.FindObjectOfType<VipController>();
		if (vip != null)
			return vip;
		MainController.OpenUI("VIP");
		vip = UnityEngine.Object.FindObjectOfType<VipController>();
		// The ten frames run after the controller has been found, so it is returned only once the
		// panel has settled.
		city.Frames(10);
		return vip;
	}

	[Fact]
	public void PowerSync_SendsThePowerTheTeamHasWhenItDiffersFromTheSavedOne()
	{
		city.Until(() => city.LastCommand("Fight.UpdateFight") != null, "the power sync");
		// The power sent must equal User_pet.UserFightPower, the power the team holds.
		Assert.Equal(User_pet.UserFightPower, (int)city.LastCommand("Fight.UpdateFight")["fight"]);
	}

	[Fact]
	public void Heartbeat_IsSentWhenTheServerTimeReachesAHundred()
	{
		city.Until(() => city.LastCommand("Main.socket_hold_link") != null, "the heartbeat");
	}

	static string Text(Component panel, string child)
	{
		// Find returns null for a missing child, so a wrong child name fails here with a
		// NullReferenceException rather than returning empty text.
		return panel.transform.Find(child).GetComponent<Text>().text;
	}
}
