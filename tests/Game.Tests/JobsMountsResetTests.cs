/*
 * Runs several jobs in one MainCity shared through xUnit's class fixture: opening all of an item,
 * buying and evolving mounts, filling the forge's material slots, resetting a hero and the tower's
 * checkpoint reward. City builds the MainCity once for the class, and the constructor gives each
 * test instance that same city. Because state carries over, each test closes the screens it opened
 * and lets frames pass before it ends. Row finds a mount row by its name label, and Text reads a
 * child label by path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs in one main city: hero reset, buying and evolving mounts, the tower's
/// checkpoint reward, using all of an item, picking materials. Each opens as the game opens it and its handler (what its button's
/// Inspector listener calls) sends its command to the game server. The tests share the city: a
/// later one reads the state an earlier one left (the Fox's shards after its recruiting).
/// </summary>
[Collection("engine")]
public class JobsMountsResetTests : IClassFixture<JobsMountsResetTests.City>
{
	/// <summary>
	/// xUnit creates this fixture once for the class and disposes it after the last test, so the
	/// one MainCity outlives every test.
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

	public JobsMountsResetTests(City shared)
	{
		// Each test instance keeps the shared city, and nothing is rebuilt between tests.
		city = shared.city;
	}

	[Fact]
	public void ItemUse_AllTheGoldBoxesAreOpenedAtOnce()
	{
		// The user's item with iid 1101 among type 1 items; Find returns null if the account has
		// none.
		User_item box = DataPort.item.GetAllUserByType(new[] { 1 }).Find(x => x.iid == 1101);
		city.OpenUI("TipUseGet", box);
		TipUseGet tip = UnityEngine.Object.FindObjectOfType<TipUseGet>();
		Assert.True(tip.transform.Find("btn_OneKeyUse").gameObject.activeSelf);

		tip.ClickOneKeyUse();
		city.Until(() => city.Screen().Contains("txtName \"Gold x300\""), "the awards popup");
		// Item.UseMax goes out with id 2, the box's num drops to 0 and the tip closes.
		Assert.Equal(2, (int)city.LastCommand("Item.UseMax")["id"]);
		Assert.Equal(0, box.num);
		Assert.Null(UIViewManager.FindPanel("TipUseGet"));
	}

	[Fact]
	public void MountBuy_TheGoldLionCostsMoreSparThanThePlayerHas_TheSandCatIsBought()
	{
		city.OpenUI("RideDressUp");
		city.Until(() => RideController.Instance != null && Row("Gold lion") != null, "the mounts");
		// OnClickBtnYellow opens the buy tip for that row's mount.
		Row("Gold lion").OnClickBtnYellow();
		city.Frames(5);
		UnityEngine.Object.FindObjectOfType<TipRideBuyController>().OnClickBtnBuyRide();
		city.Frames(2);
		Assert.Contains("txtContent \"Not enough spar to buy this mount\"", city.Screen());
		Assert.Null(city.LastCommand("Ride.Buy"));

		// Thirty frames pass before the next row is pressed.
		city.Frames(30);
		Row("Sand cat").OnClickBtnYellow();
		city.Frames(5);
		UnityEngine.Object.FindObjectOfType<TipRideBuyController>().OnClickBtnBuyRide();
		// The mount with rid 301 counts as owned once DataPort holds it.
		city.Until(() => DataPort.ride.GetUserRideId(301) != null, "the bought mount");
		city.Frames(5);
		Assert.Equal(301, (int)city.LastCommand("Ride.Buy")["rid"]);
		// The top bar shows 50 spar left after the buy.
		Assert.Equal("50", Player.Find("MainTop/txt_sparS").GetComponent<Text>().text);
		Assert.Equal("Equip", Text(Row("Sand cat"), "txtBtnEquip"));
		// The screen is closed and frames run so the next test starts from the main city.
		MainController.CloseUI("RideDressUp");
		city.Frames(10);
	}

	[Fact]
	public void MountEvolve_TheOwlLacksStonesAndOffersThem_TheRedFoxBecomesTheFireFox()
	{
		city.OpenUI("RideDressUp");
		city.Until(() => RideController.Instance != null && Row("Snow owl") != null, "the mounts");
		RideDetailController detail = RideController.Instance.GetComponentInChildren<RideDetailController>(true);
		// Invoking the row's Button.onClick selects it as a tap would, filling the detail pane,
		// which was found with includeInactive true.
		Row("Snow owl").GetComponent<Button>().onClick.Invoke();
		// One stone held of three needed, with the 1 in red.
		Assert.Equal("<color=red>1</color>/3", Text(detail, "txtStone"));
		detail.OnClickBtnUpgrade();
		city.Frames(2);
		Assert.Contains("txtContent \"Not enough evolve stones\"", city.Screen());
		// Short of stones, a TipBuy offers them; cancelling it leaves no Ride.GrowUp sent.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<TipBuy>());
		Assert.Null(city.LastCommand("Ride.GrowUp"));
		UnityEngine.Object.FindObjectOfType<TipBuy>().OnCancel();
		city.Frames(30);

		Row("Red fox").GetComponent<Button>().onClick.Invoke();
		// The red fox is at L1/1 before it evolves; afterwards it reads L1/10 with the fire fox's
		// text.
		Assert.Equal("L1/1", Text(detail, "txtLv"));
		detail.OnClickBtnUpgrade();
		city.Until(() => Text(detail, "txtLv") == "L1/10", "the evolved mount");
		Assert.Equal(201, (int)city.LastCommand("Ride.GrowUp")["rid"]);
		Assert.Equal("A fire fox", Text(detail, "rideInfo/txtRideInfo"));
		Assert.NotNull(UIViewManager.FindPanel("TipGetRide"));
		MainController.CloseUI("RideDressUp");
		city.Frames(10);
	}

	[Fact]
	public void Materials_FourOfTheFoxsShardsFillTheComposeSlots_AFifthIsRefused()
	{
		city.OpenUI("Forge");
		// CallAfterEnterState is called by hand so the compose view is set up before it is read.
		UnityEngine.Object.FindObjectOfType<ForgeController>().CallAfterEnterState();
		city.Frames(10);
		ForgeComposeController compose = UnityEngine.Object.FindObjectOfType<ForgeComposeController>();
		compose.OnClickAddMat();
		city.Frames(10);
		TipMaterial picker = UnityEngine.Object.FindObjectOfType<TipMaterial>();
		TipMaterialCell shards = picker.transform.Find("tbView").GetComponentInChildren<TipMaterialCell>();
		// The shard cell's count starts at the Fox's card count in DataPort.
		Assert.Equal(DataPort.pet.GetUserPetPID(2001).card.ToString(), Text(shards.GetComponentInChildren<CommonCell>(), "txtNum"));
		// Five taps on the shard cell, but only four slots exist, so the picked count shown reads
		// 4.
		for (int i = 0; i < 5; i++)
			shards.GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
		Assert.Equal("4", Text(shards, "txtNum"));

		picker.OnConfirmClick();
		city.Frames(10);
		// Four materials fill all four slots, and the cost shows 5,000 with a thousands separator.
		Assert.Equal("Materials: 4/4", Text(compose, "txtMatNum"));
		Assert.Equal("5,000", Text(compose, "txtCoin"));
		for (int i = 0; i < 4; i++)
			Assert.NotNull(compose.transform.Find("consComCell" + i).GetComponentInChildren<CommonCell>());
		// With the slots full, the add button only shows a tip and opens no picker.
		compose.OnClickAddMat();
		city.Frames(2);
		Assert.Contains("txtContent \"The material slots are full\"", city.Screen());
		Assert.Null(UIViewManager.FindPanel("TipMaterial"));
		MainController.CloseUI("Forge");
		city.Frames(10);
	}

	[Fact]
	public void HeroReset_NoHeroIsRefused_TheRecruitedFoxRefundsItsExpAndRuneForSpar()
	{
		city.OpenUI("ResetHero");
		ResetHero panel = UnityEngine.Object.FindObjectOfType<ResetHero>();
		// With no hero chosen, the reset is refused.
		panel.onClickReset();
		city.Frames(2);
		Assert.Contains("txtContent \"Choose a hero of a high enough level to reset\"", city.Screen());
		MainController.CloseUI("ResetHero");
		city.Frames(10);

		// the Fox, recruited from its shards on the heroes' screen, is the hero the reset takes
		city.OpenUI("HeroPet");
		HeroPetController heroes = UnityEngine.Object.FindObjectOfType<HeroPetController>();
		heroes.OnBeforeShowN();
		city.Frames(2);
		// The first card belongs to the Fox, which is recruited here; the wait needs it at level 1
		// and the reveal effect on screen.
		heroes.tbView.GetComponentInChildren<HeroPetCard>().OnClickCard();
		city.Until(() => DataPort.pet.GetUserPetPID(2001).lv == 1 && UnityEngine.Object.FindObjectOfType<CardAnimHeroEff>() != null, "the recruited hero");
		city.Frames(5);
		// the player leaves the reveal
		UnityEngine.Object.FindObjectOfType<CardAnimHeroEff>().onClickBack();
		city.Frames(5);
		MainController.CloseUI("HeroPet");
		city.Frames(10);

		// ResetHero is opened with the Fox's pet data as its argument, which chooses the hero to
		// reset.
		city.OpenUI("ResetHero", DataPort.pet.GetUserPetPID(2001));
		panel = UnityEngine.Object.FindObjectOfType<ResetHero>();
		Assert.Equal("2", Text(panel, "txtMoney"));
		Assert.Contains("txtNum \"2\"", city.Screen());
		// taps within two seconds of the last are ignored
		Player.Run(2f);
		panel.onClickReset();
		city.Frames(2);
		Assert.Contains("txtContent \"Spend 2 spar to reset this hero?\"", city.Screen());
		UnityEngine.Object.FindObjectOfType<TipDialog>().OnClickEnter();
		// After confirming, txtMoney turns to X0, and the reset went out as Revive.petRevive with
		// pid 2001 and type 0.
		city.Until(() => Text(panel, "txtMoney") == "X0", "the reset's refund");
		Assert.Equal(2001, (int)city.LastCommand("Revive.petRevive")["pid"]);
		Assert.Equal(0, (int)city.LastCommand("Revive.petRevive")["type"]);
		Assert.NotNull(TipManage.Instance);
		MainController.CloseUI("ResetHero");
		city.Frames(10);
	}

	[Fact]
	public void TowerPass_TheCheckpointsRewardShows_ClosingItReportsThePass()
	{
		city.OpenUI("TowerPanel");
		// Opening the tower shows the checkpoint reward at once, and Tower.ShowPass is not sent
		// while the reward is open.
		city.Until(() => UnityEngine.Object.FindObjectOfType<TipInBag>() != null, "the checkpoint's reward");
		TipInBag reward = UnityEngine.Object.FindObjectOfType<TipInBag>();
		Assert.Equal("Layer 5 cleared: your reward", Text(reward, "txtTitle"));
		Assert.Equal("1,000", Text(reward.GetComponentInChildren<CommonCell>(), "txtNum"));
		Assert.Null(city.LastCommand("Tower.ShowPass"));

		// Closing the reward reports the pass: isPass clears and Tower.ShowPass is recorded.
		reward.OnClose();
		city.Until(() => !DataPort.tower.GetMainTower().isPass, "the pass reported");
		Assert.NotNull(city.LastCommand("Tower.ShowPass"));
		Assert.Null(UIViewManager.FindPanel("TipInBag"));
		MainController.CloseUI("TowerPanel");
		city.Frames(10);
	}

	// the mount screen's row of that mount
	static RideGroupListCell Row(string mount)
	{
		// includeInactive true also searches rows that are not active; Array.Find returns null
		// when no name matches, which the mount tests' waits depend on.
		return Array.Find(RideController.Instance.tbView.GetComponentsInChildren<RideGroupListCell>(true), c => Text(c, "txtName") == mount);
	}

	static string Text(Component panel, string child)
	{
		// A wrong path makes Find return null and the GetComponent call then throws, so a missing
		// label fails the test.
		return panel.transform.Find(child).GetComponent<Text>().text;
	}
}
