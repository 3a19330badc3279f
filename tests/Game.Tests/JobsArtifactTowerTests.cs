/*
 * Drives the artifact, tower, stamina, stage-attempt and sweep-ticket panels in the main city
 * against the test server. Each test starts MainCity, then sets DataPort fields directly or
 * patches the account through game.Pay. It opens a panel, calls its button handlers, and waits
 * with Until for the command the client sent and for the screen text. The statically imported Text
 * reads a child Text of a component by path. The helpers set up the shared data or find the cells
 * a test acts on, so they must run after the city has started.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Artifact tiers and soul, tower revives, stamina, extra attempts, boar and mine stages, buy-backs and
/// assists from the main city: each panel opens as its main-city button opens it, and what its buttons
/// call sends the command and shows the result.
/// </summary>
[Collection("engine")]
public class JobsArtifactTowerTests
{
	/// <summary>
	/// What the stored account player4 (player4's) holds beyond the stored player: the Sun disk's and the
	/// Moon blade's eight stars lit, two Sun shards and one Moon shard, 150 soul and 100 stored.
	/// </summary>
	static void AllStarsLit()
	{
		// Both artifact rows have all eight spec entries at 2. The soul tab accepts an injection
		// only after this load, as the soul test shows.
		DataPort.artifact.Load(JsonMapper.ToObject("[{\"id\":1,\"uid\":10001,\"aid\":1,\"lv\":1,\"spec\":\"2,2,2,2,2,2,2,2\",\"soul\":0,\"slv\":0,\"luck\":0},"
			+ "{\"id\":2,\"uid\":10001,\"aid\":2,\"lv\":1,\"spec\":\"2,2,2,2,2,2,2,2\",\"soul\":0,\"slv\":0,\"luck\":0}]"));
		// Shard items: two of 77001 and one of 77002. The upgrade test refuses the Moon blade with
		// its one shard and upgrades the Sun disk with its two.
		DataPort.item.Load(JsonMapper.ToObject("[{\"id\":77001,\"uid\":10001,\"iid\":77001,\"num\":2},{\"id\":77002,\"uid\":10001,\"iid\":77002,\"num\":1}]"));
		// The soul tests start from these numbers: 150 soul to inject and 100 stored.
		DataPort.user.data.soul = 150;
		DataPort.user.data.saveSoul = 100;
	}

	static void Tap(Component button)
	{
		// PointDownUp reacts to a press and a release, so a tap sends both events, down then up.
		button.GetComponent<PointDownUp>().OnPointerDown(new PointerEventData(null));
		button.GetComponent<PointDownUp>().OnPointerUp(new PointerEventData(null));
	}

	[Fact]
	public void ArtifactUpgrade_TooFewShardsIsRefused_TheSunDiskRisesATier()
	{
		using (MainCity city = new MainCity())
		{
			AllStarsLit();
			city.OpenUI("SuperEquip");
			SuperEquipController screen = Object.FindObjectOfType<SuperEquipController>();
			// Moves to the Moon blade, whose upgrade is refused. OnClickBtnLeft below returns to
			// the Sun disk.
			screen.OnClickBtnRight();
			screen.OnClickSelectTab(2);
			SuperEquipDisk disk = Object.FindObjectsOfType<SuperEquipDisk>().First(d => d.name.EndsWith("(Clone)"));
			disk.OnClickArtUpgrade();
			city.Frames(2);
			Assert.Contains("txtContent \"Not enough materials\"", city.Screen());
			Assert.Null(city.LastCommand("Artifact.artifact_star_upgrade"));

			screen.OnClickBtnLeft();
			// a second tap within two seconds of server time is dropped
			int at = Singleton.Instance.curServerTime;
			// The wait counts server time, not frames, so the repeat-tap guard has passed before
			// the second upgrade.
			city.Until(() => Singleton.Instance.curServerTime - at >= 2, "two seconds");
			disk.OnClickArtUpgrade();
			city.Until(() => Object.FindObjectOfType<SuperEquipUpgradeSucceed>() != null, "the success view");
			Assert.Equal(1, (int)city.LastCommand("Artifact.artifact_star_upgrade")["aid"]);
			// the artifact screen redraws once the success view has come in
			city.Until(() => Text(screen, "txtName") == "Sun disk+1", "the new tier");
			// The success view shows the stat gained by the new tier.
			Assert.Equal("+200", Text(Object.FindObjectOfType<SuperEquipUpgradeSucceed>(), "propRole/languageLabel4"));
		}
	}

	[Fact]
	public void ArtifactSoul_RefusedBeforeAllStarsAreLit_ATapInjectsOneStepOfSoul()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("SuperEquip");
			Object.FindObjectOfType<SuperEquipController>().OnClickSelectTab(3);
			SuperEquipSoul soul = Object.FindObjectsOfType<SuperEquipSoul>().First(s => s.name.EndsWith("(Clone)"));
			// The tap before AllStarsLit is refused with a tip and sends no command.
			Tap(soul.transform.Find("pointDownUp"));
			city.Frames(2);
			Assert.Contains("txtContent \"Light all eight stars before injecting soul\"", city.Screen());

			AllStarsLit();
			Tap(soul.transform.Find("pointDownUp"));
			city.Until(() => city.LastCommand("Artifact.update_soul") != null, "Artifact.update_soul");
			// One tap sends one step (number 1) for the Sun disk (aid 1).
			Assert.Equal(1, (int)city.LastCommand("Artifact.update_soul")["number"]);
			Assert.Equal(1, (int)city.LastCommand("Artifact.update_soul")["aid"]);
			city.Frames(30);
			// The player's soul falls from 150 to 130, so one step injects 20. The artifact then
			// holds 20 of the 100 it needs.
			Assert.Equal("20/100", Text(soul, "txtNeedSoul"));
			Assert.Equal("Soul: 130/200", Text(soul, "txtSoul"));
		}
	}

	[Fact]
	public void ArtifactStoredSoul_ThePriceFollowsTheStore_RecoveringItEmptiesTheStore()
	{
		using (MainCity city = new MainCity())
		{
			AllStarsLit();
			city.OpenUI("SuperEquip");
			SuperEquipSoul soul = Object.FindObjectsOfType<SuperEquipSoul>().First(s => s.name.EndsWith("(Clone)"));
			soul.OnClickAdd();
			SuperEquipGetSoul store = soul.GetComponentInChildren<SuperEquipGetSoul>();
			// 100 stored against a cap of 400, and the recovery price shown is 5.
			Assert.Equal("Stored soul: 100/400", Text(store, "txtSoul"));
			Assert.Equal("5", Text(store, "txtGetPrice"));

			store.OnClickGet();
			city.Until(() => city.Screen().Contains("txtContent \"Stored soul recovered\""), "the recovery");
			Assert.NotNull(city.LastCommand("Artifact.buyback_soul"));
			Assert.Equal(0, DataPort.user.data.saveSoul);
			// Recovery spends the shown price, 200 less 5 leaving 195 spar, and empties the store.
			Assert.Equal(195, DataPort.user.data.spar);
			Assert.Equal("Stored soul: 0/400", Text(store, "txtSoul"));
		}
	}

	[Fact]
	public void TowerWeeklyAward_TheCountdownRunsOut_TheNextWeeksAwardTimeIsAsked()
	{
		using (MainCity city = new MainCity())
		{
			// the clock of the stored account player4: twenty seconds before the tower's weekly award (Tower.Open's awardTime)
			city.OpenUI("TowerPanel");
			TowerPanel panel = Object.FindObjectOfType<TowerPanel>();
			// The clock is moved only after Tower.Open has answered and the countdown has been
			// drawn, so the award time is known.
			city.Until(() => city.LastCommand("Tower.Open") != null && Text(panel, "txt_time") != "", "the tower's countdown");
			// Seventy frames after the clock moves, the countdown still reads under a minute and
			// no reset has been asked.
			Singleton.Instance.curServerTime = 1700299980;
			city.Frames(70);
			Assert.StartsWith("Weekly award in 00", Text(panel, "txt_time"));
			Assert.Null(city.LastCommand("Tower.ResetAward"));

			// When the countdown runs out, the client asks Tower.ResetAward itself, and the next
			// countdown starts just under seven days away.
			city.Until(() => city.LastCommand("Tower.ResetAward") != null, "Tower.ResetAward");
			city.Until(() => Text(panel, "txt_time").StartsWith("Weekly award in 6天23小时59分"), "the next week's countdown");
		}
	}

	[Fact]
	public void TowerRevive_AHeroWithNoRevivesLeftIsRefused_TheWolfAndTheMountAreRevivedForTheirPrice()
	{
		using (MainCity city = new MainCity())
		{
			// the stored account player4's tower: the Wolf and the Owl fell (one revive left for the Wolf), the Red fox used up
			User_pet wolf = DataPort.pet.GetUserPetPID(9501), owl = DataPort.pet.GetUserPetPID(9502);
			// A blood of 0 marks a hero as fallen, and revival holds the revives left.
			wolf.blood = 0;
			wolf.revival = 1;
			owl.blood = 0;
			owl.revival = 0;
			// The Red fox is marked used, with one revive left.
			DataPort.ride.GetUserRideId(201).isUsed = true;
			DataPort.ride.GetUserRideId(201).revival = 1;
			city.OpenUI("TowerPanel");
			city.Until(() => TowerPanel.instance != null && city.LastCommand("Tower.Open") != null, "the tower");
			// The ten frames let the tower panel finish drawing before Fight is clicked.
			city.Frames(10);
			TowerPanel.instance.OnClickFight();
			// The picker is ready once exactly three pet cells exist.
			city.Until(() => Object.FindObjectsOfType<TowerUI.TowerCellPet>().Length == 3, "the team's picker");
			// The Owl has no revives left, so tapping it gives the refusal tip and sends nothing.
			TowerCell<TowerUI.TowerCellPet>("Owl").OnClickDisable();
			city.Frames(2);
			Assert.Contains("txtContent \"No revives left today\"", city.Screen());

			TowerCell<TowerUI.TowerCellPet>("Wolf").OnClickAddHP_Revive();
			city.Frames(2);
			Assert.Contains("txtContent \"Revive the hero for 50 spar?\"", city.Screen());
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			// A revive costs 50 spar, taking 200 down to 150, and the Wolf comes back with 100
			// blood.
			city.Until(() => city.LastCommand("Tower.RivivalPet") != null && DataPort.user.data.spar == 150, "the revive");
			Assert.Equal(9501, (int)city.LastCommand("Tower.RivivalPet")["pid"]);
			Assert.Equal(100, DataPort.pet.GetUserPetPID(9501).blood);

			// Waits for the hero's dialog to close, so the TipDialog found for the mount is the
			// new one.
			city.Until(() => !city.Screen().Contains("Revive the hero"), "the dialog gone");
			Object.FindObjectOfType<TowerUI.TowerLoadHeroTW>().onClickRide();
			city.Until(() => Object.FindObjectsOfType<TowerUI.TowerCellRide>().Any(c => c.name.EndsWith("(Clone)")), "the mount picker");
			TowerCell<TowerUI.TowerCellRide>("Red fox").onClickAgain();
			city.Until(() => city.Screen().Contains("txtContent \"Revive the mount for 50 spar?\""), "the mount's price");
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			// The mount's revive costs another 50 spar, taking 150 down to 100.
			city.Until(() => city.LastCommand("Tower.RivivalRide") != null && DataPort.user.data.spar == 100, "the mount's revive");
			Assert.Equal(201, (int)city.LastCommand("Tower.RivivalRide")["rid"]);
		}
	}

	static T TowerCell<T>(string name) where T : Component
	{
		// Picks the first cell of type T that has a child Text equal to the name. First throws if
		// no cell matches.
		return Object.FindObjectsOfType<T>().First(c => c.GetComponentsInChildren<Text>().Any(t => t.text == name));
	}

	[Fact]
	public void StaminaReclaim_TooLittleSparIsRefused_TheMissedWindowIsClaimedForItsPrice()
	{
		using (MainCity city = new MainCity())
		{
			// both of the day's windows missed, as the stored account player5 has them (Main.test's 22:13)
			DataPort.actionGet.userActivityAction.Load("1,1", DataPort.user.data.actGetTime);
			DataPort.user.data.spar = 10;
			MainController.OpenUI("TipBuyAction");
			TipBuyActionController panel = Object.FindObjectOfType<TipBuyActionController>();
			city.Until(() => city.LastCommand("ActionGet.getActionData") != null && Text(panel, "cells0/txt_act") != "", "the free stamina windows");
			UserBuyActionCell first = panel.transform.Find("cells0").GetComponent<UserBuyActionCell>();
			// A missed window costs 20 spar, so with 10 spar the first try gets the refusal tip.
			Assert.Equal("20", Text(first, "txt_cost"));
			first.OnClickReSign();
			city.Frames(2);
			Assert.Contains("txtContent \"Not enough spar\"", city.Screen());

			DataPort.user.data.spar = 200;
			first.OnClickReSign();
			city.Until(() => city.Screen().Contains("txtContent \"Spend 20 spar to claim 50 stamina?\""), "the price");
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			// Status "2" in slot 0 marks the first window as re-claimed.
			city.Until(() => city.LastCommand("ActionGet.repick") != null && DataPort.actionGet.userActivityAction.status[0] == "2", "the re-claim");
			Assert.Equal(0, (int)city.LastCommand("ActionGet.repick")["id"]);
			// A re-claim goes through repick only. getActionAwards is never sent.
			Assert.Null(city.LastCommand("ActionGet.getActionAwards"));
			city.Frames(2);
			Assert.True(first.transform.Find("Getted").gameObject.activeSelf);
			// 200 less the 20 price leaves 180, and the cell shows Getted.
			Assert.Equal(180, DataPort.user.data.spar);
		}
	}

	[Fact]
	public void StaminaRenew_PastTheIntervalBelowTheCap_ThePointIsAskedAndShown()
	{
		using (MainCity city = new MainCity())
		{
			// No renew has been sent at start, so the renew awaited below comes from the changed
			// actionTime.
			Assert.Null(city.LastCommand("Action.Renew"));
			// the last point 365 s ago, as the stored account player4 has it (Base_init.renewActionTime 360, checked 10 s late)
			DataPort.user.data.actionTime = Singleton.Instance.curServerTime - 365;
			city.Until(() => city.LastCommand("Action.Renew") != null, "Action.Renew");
			// The new point shows in the top bar as 81/100.
			city.Until(() => city.Screen().Contains("txt_actionS \"81/100\""), "the point shown");
		}
	}

	static void OpenStage(MainCity city, int id)
	{
		// Opens chapter 1 and waits until the stage's cell has its data. It then opens that stage
		// and gives the ready screen ten frames to draw.
		city.OpenChapter1();
		city.Until(() => Object.FindObjectsOfType<Cell_CopyInfoItem>().Any(c => c.baseCopyData() != null && c.baseCopyData().id == id), "chapter 1's stage list");
		Object.FindObjectsOfType<Cell_CopyInfoItem>().First(c => c.baseCopyData() != null && c.baseCopyData().id == id).OnClickOpen();
		city.Until(() => Panel_ReadyFight.single != null, "the stage screen");
		city.Frames(10);
	}

	[Fact]
	public void StageAttempts_NoneLeftToBuyAtVip0_AtVip1OneIsBoughtForItsPrice()
	{
		using (MainCity city = new MainCity())
		{
			// stage 1012: no attempts left today
			OpenStage(city, 1012);
			Panel_ReadyFight.single.ClickAddChallenge();
			// At VIP 0 the offer reads 0 left to buy, and confirming it gives the refusal instead
			// of a purchase.
			city.Until(() => city.Screen().Contains("txtContent \"Buy an attempt for 20 spar? (0 left to buy today)\""), "the price");
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txtContent \"No more attempts to buy today\""), "the refusal");
		}
		// VIP 1: one purchase a day; this test's own, as no stored account has a VIP level
		using (MainCity city = new MainCity("player3", game => game.Pay("player3", "{\"user\": {\"vip\": 1}}")))
		{
			OpenStage(city, 1012);
			// Going to fight with no attempts left brings up the purchase offer, and no goFight is
			// sent.
			Panel_ReadyFight.single.ClickGoFight();
			city.FightNow();
			city.Until(() => city.Screen().Contains("txtContent \"Buy an attempt for 20 spar? (1 left to buy today)\""), "the offer");
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			// The purchase sets the stage's attempts to 5 and costs 20 spar, leaving 180.
			city.Until(() => city.LastCommand("Copy.AddChallengeNum") != null && DataPort.copy.GetSection(1012).num == 5, "the attempts bought");
			Assert.Equal(1012, (int)city.LastCommand("Copy.AddChallengeNum")["cid"]);
			Assert.Null(city.LastCommand("Copy.goFight"));
			Assert.Equal(180, DataPort.user.data.spar);
		}
	}

	[Fact]
	public void SweepTickets_TheDueTicketIsAsked_MoreAreRefusedWithoutTheSpar_ThenBought()
	{
		// player3 at VIP 1 (one ticket regained at a time): this test's own, as no stored account has a VIP level
		using (MainCity city = new MainCity("player3", game => game.Pay("player3", "{\"user\": {\"vip\": 1}}")))
		{
			// its tickets: none held, the next due now
			DataPort.raids.Load(JsonMapper.ToObject("{\"id\":1,\"uid\":10001,\"raidsNum\":0,\"recoveryET\":" + Singleton.Instance.curServerTime + ",\"addRaidsNum\":0,\"todayLogin\":1700000000}"));
			MainController.OpenUI("Raids", null, DataPort.copy.GetSection(1011));
			Raids panel = Object.FindObjectOfType<Raids>();
			// The client asks RecoveryRaids by itself and the count goes from 0 to 1. The
			// countdown to the next ticket then starts with "30:".
			city.Until(() => city.LastCommand("Raids.RecoveryRaids") != null && DataPort.raids.userRaids.raidsNum == 1, "the ticket regained");
			city.Until(() => Text(panel, "m_CountDownText").StartsWith("Next sweep ticket (30:"), "the next ticket's countdown");

			// two sweeps with one ticket, 10 spar
			DataPort.user.data.spar = 10;
			// Calls ClickButtons by name, passing the add button's identifier.
			panel.SendMessage("ClickButtons", "!AddButton");
			city.Until(() => city.Screen().Contains("txtContent \"Buy sweep tickets for 20 spar (5 of them)?\""), "the offer");
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			// With 10 spar, confirming the 20-spar offer leads to the recharge prompt. Cancelling
			// it sends no AddRaidsNum.
			city.Until(() => city.Screen().Contains("txtContent \"Not enough diamonds\""), "the recharge prompt");
			Object.FindObjectOfType<TipDialog>().OnClickCancel();
			Assert.Null(city.LastCommand("Raids.AddRaidsNum"));

			DataPort.user.data.spar = 200;
			panel.SendMessage("ClickButtons", "!AddButton");
			city.Until(() => city.Screen().Contains("txtContent \"Buy sweep tickets for 20 spar (5 of them)?\""), "the offer again");
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			// With 200 spar, the purchase adds five tickets to the one held, making 6, and leaves
			// 180 spar.
			city.Until(() => city.LastCommand("Raids.AddRaidsNum") != null && DataPort.raids.userRaids.raidsNum == 6, "the tickets bought");
			Assert.Equal(180, DataPort.user.data.spar);
		}
	}
}
