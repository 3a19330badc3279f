/*
 * Runs the main city's activity screens against the test game server: achievements, daily sign-in,
 * recharge tiers, snatch tickets, seven-day points and the first-recharge card. Each test opens a
 * window and finds its cloned cells in sibling order. It calls the handler a tap would call, then
 * waits with Until for the command the client sent (LastCommand) and for the reward tip. Finally
 * it checks the DataPort state and the button. Tests that need a special player pass a JSON patch
 * through game.Pay before the city starts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The engine collection keeps these tests from running alongside others that touch the shared
/// scene and DataPort state.
/// </summary>
[Collection("engine")]
public class JobsActTests
{
	[Fact]
	public void Achievement_AReachedOneIsClaimedOfTheServer_TheRowShowsClaimed()
	{
		using (MainCity city = new MainCity())
		{
			// No OpenUI call is made here: the test waits for the activity window to appear and
			// then switches to tab 7.
			city.Until(() => Activity.instance != null, "the activity window");
			Activity.instance.GetComponentInChildren<TabController>().OnSwitchTab(7);
			city.Until(() => city.Screen().Contains("txt_title \"Reach level 20\""), "the achievements tab");
			// Only the cloned cells are rows, because the template without "(Clone)" is skipped.
			// Sibling index gives the row order on screen.
			ActivCellAchieve[] rows = UnityEngine.Object.FindObjectsOfType<ActivCellAchieve>().Where(c => c.name.EndsWith("(Clone)")).OrderBy(c => c.transform.GetSiblingIndex()).ToArray();
			// The first achievement is reached, so its claim button shows. The second is not
			// reached.
			Assert.True(rows[0].transform.Find("btnEnter").gameObject.activeSelf);
			Assert.False(rows[1].transform.Find("btnEnter").gameObject.activeSelf);

			rows[0].OnClickBtn();
			city.Until(() => city.LastCommand("Achieve.getAwards") != null, "Achieve.getAwards");
			Assert.Equal(1, (int)city.LastCommand("Achieve.getAwards")["id"]);
			city.Until(() => city.Screen().Contains("txtName \"Gold x2000\""), "the reward tip");
			// Status 2 marks the achievement as claimed, and the claim button then hides.
			Assert.Equal(2, DataPort.achieve.GetUserAchieve(1).status);
			Assert.False(rows[0].transform.Find("btnEnter").gameObject.activeSelf);
		}
	}
	[Fact]
	public void DailySign_TheDueDayIsSignedOfTheServer_ASecondSignTheSameDayIsOff()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("SignMthPanel");
			ActivityPanelSignMth panel = UnityEngine.Object.FindObjectsOfType<ActivityPanelSignMth>().First(p => p.name.EndsWith("(Clone)"));
			UnityEngine.UI.Button sign = panel.transform.Find("btnSign").GetComponent<UnityEngine.UI.Button>();
			Assert.True(sign.interactable);

			panel.OnClickSign();
			city.Until(() => city.LastCommand("Sign.signDays") != null, "Sign.signDays");
			// The month's first sign sends day 1, and the month's sign count becomes 1.
			Assert.Equal(1, (int)city.LastCommand("Sign.signDays")["day"]);
			city.Until(() => city.Screen().Contains("txtName \"Gold x500\""), "the reward tip");
			Assert.Equal(1, DataPort.sign.data.mthSignNum);
			// The button is off after signing, so a second sign on the same day cannot be sent.
			Assert.False(sign.interactable);
		}
	}
	[Fact]
	public void RechargeTier_AReachedTierIsClaimedOfTheServer_AHigherOneStaysOff()
	{
		// a player who has topped up 60 spar (the 60 tier reached, the 300 not): this test's own
		string tiers60 = "{\"user\": {\"totalCharge\": 60}, \"user_achieve\": [{\"id\": 3, \"uid\": 10001, \"aid\": 71003, \"type\": 1, \"progress\": 60, \"status\": 1}, "
			+ "{\"id\": 4, \"uid\": 10001, \"aid\": 71004, \"type\": 1, \"progress\": 60, \"status\": 0}]}";
		// game.Pay applies the patch before the city loads. Tier 3 (status 1, reached) can then be
		// claimed and tier 4 (status 0) cannot.
		using (MainCity city = new MainCity("payer", game => game.Pay("payer", tiers60)))
		{
			city.Until(() => Activity.instance != null, "the activity window");
			Activity.instance.GetComponentInChildren<TabController>().OnSwitchTab(0);
			city.Until(() => city.Screen().Contains("txt_title \"Top up 300 in all\""), "the accumulated recharge tab");
			ActivCellRecharge[] tiers = UnityEngine.Object.FindObjectsOfType<ActivCellRecharge>().Where(c => c.name.EndsWith("(Clone)")).OrderBy(c => c.transform.GetSiblingIndex()).ToArray();
			Assert.True(tiers[0].transform.Find("btnEnter").GetComponent<UnityEngine.UI.Button>().interactable);
			Assert.False(tiers[1].transform.Find("btnEnter").GetComponent<UnityEngine.UI.Button>().interactable);

			tiers[0].OnClickBtn();
			city.Until(() => city.LastCommand("Achieve.getAwards") != null, "Achieve.getAwards");
			// The claim sends the user achievement's own id 3, not its aid 71003.
			Assert.Equal(3, (int)city.LastCommand("Achieve.getAwards")["id"]);
			city.Until(() => city.Screen().Contains("txtName \"Gold x3000\""), "the reward tip");
			Assert.Equal(2, DataPort.achieve.GetUserAchieve(3).status);
			Assert.False(tiers[0].transform.Find("btnEnter").GetComponent<UnityEngine.UI.Button>().interactable);
		}
	}
	[Fact]
	public void Snatch_ATicketIsBoughtOfTheServer_ADearOneOffersToTopUp()
	{
		using (MainCity city = new MainCity())
		{
			city.Until(() => Activity.instance != null, "the activity window");
			Activity.instance.GetComponentInChildren<TabController>().OnSwitchTab(5);
			city.Until(() => city.Screen().Contains("txt_title \"Exp vat\""), "the snatch tab");
			ActivCellSnatch[] prizes = UnityEngine.Object.FindObjectsOfType<ActivCellSnatch>().Where(c => c.name.EndsWith("(Clone)")).OrderBy(c => c.transform.GetSiblingIndex()).ToArray();

			// The second prize costs more than the player holds. The client shows a tip and sends
			// no Buy command.
			prizes[1].OnClickBuy();
			city.Frames(2);
			Assert.Contains("txtContent \"Not enough diamonds\"", city.Screen());
			Assert.Null(city.LastCommand("Activity_snatch.Buy"));

			prizes[0].OnClickBuy();
			city.Until(() => city.LastCommand("Activity_snatch.Buy") != null, "Activity_snatch.Buy");
			Assert.Equal(71001, (int)city.LastCommand("Activity_snatch.Buy")["snid"]);
			city.Until(() => city.Screen().Contains("txtContent \"Bought\""), "the bought tip");
			// After the purchase of the first prize, its buy count is 31 and the player holds 100
			// spar.
			Assert.Equal(31, DataPort.activitySnatch.GetDataBuyID(71001).num);
			Assert.Equal(100, DataPort.user.data.spar);
		}
	}
	[Fact]
	public void Snatch_ARoundWithNoRecordYetIsBoughtOfTheServer_ByAVip3Player()
	{
		// a VIP 3 player (the lucky paper's round, 71003, opens from VIP 3) with no snatch records yet: this test's own
		string vip3 = "{\"user\": {\"vip\": 3}, \"user_activity_snatch\": []}";
		// VIP 3 with an empty snatch list, so the lucky paper's round is open and has no record.
		using (MainCity city = new MainCity("payer", game => game.Pay("payer", vip3)))
		{
			city.Until(() => Activity.instance != null, "the activity window");
			Activity.instance.GetComponentInChildren<TabController>().OnSwitchTab(5);
			city.Until(() => city.Screen().Contains("txt_title \"Lucky paper\""), "the snatch tab");
			ActivCellSnatch[] prizes = UnityEngine.Object.FindObjectsOfType<ActivCellSnatch>().Where(c => c.name.EndsWith("(Clone)")).OrderBy(c => c.transform.GetSiblingIndex()).ToArray();
			// No buy record exists yet for round 71003, so the purchase must start from a null
			// record.
			Assert.Null(DataPort.activitySnatch.GetDataBuyID(71003));

			// The third cell holds round 71003, as the sent snid confirms.
			prizes[2].OnClickBuy();
			city.Until(() => city.LastCommand("Activity_snatch.Buy") != null, "Activity_snatch.Buy");
			Assert.Equal(71003, (int)city.LastCommand("Activity_snatch.Buy")["snid"]);
			city.Until(() => city.Screen().Contains("txtContent \"Bought\""), "the bought tip");
		}
	}
	[Fact]
	public void SevenDayPoints_TheTaskPointsOpenTheFirstChest_ItIsClaimedOfTheServer()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ActivityCrazy");
			city.Until(() => city.Screen().Contains("txtTitle \"Log in once\""), "day 1's tasks");
			SliderBoxsCell[] chests = UnityEngine.Object.FindObjectsOfType<SliderBoxsCell>().Where(c => c.name.EndsWith("(Clone)")).OrderBy(c => c.transform.GetSiblingIndex()).ToArray();
			Assert.False(chests[0].transform.Find("fxOpens").gameObject.activeSelf);

			// Claims the first task whose btnGet is showing. Its points raise flock to 20, which
			// lights the first chest's effect.
			UnityEngine.Object.FindObjectsOfType<ActivityCrazyCell>().First(c => c.transform.Find("btnGet") != null && c.transform.Find("btnGet").gameObject.activeSelf).OnClickBtn(3);
			city.Until(() => DataPort.user.data.flock == 20, "the task's points");
			Assert.True(chests[0].transform.Find("fxOpens").gameObject.activeSelf);

			chests[0].OnClick();
			city.Until(() => city.LastCommand("SevenAct.getFlockAward") != null, "SevenAct.getFlockAward");
			// Chests are claimed by zero-based index, so the first chest sends 0.
			Assert.Equal(0, (int)city.LastCommand("SevenAct.getFlockAward")["index"]);
			city.Until(() => city.Screen().Contains("txtName \"Gold x1000\""), "the reward tip");
			Assert.False(chests[0].transform.Find("fxOpens").gameObject.activeSelf);
		}
	}
	[Fact]
	public void SparCard_TheFirstRechargeCardIsAskedOfTheServer_UnpaidNoSparComes()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("FirstRecharge");
			city.Until(() => city.Screen().Contains("txt_basic \"60 spar\""), "the first-recharge panel");

			// RechargeSixCard sends RechargeRMB with id 1. With no payment made, spar stays at 200
			// in both the data and the top bar ten frames later.
			UnityEngine.Object.FindObjectOfType<FirstRecharge>().RechargeSixCard();
			city.Until(() => city.LastCommand("Recharge.RechargeRMB") != null, "Recharge.RechargeRMB");
			Assert.Equal(1, (int)city.LastCommand("Recharge.RechargeRMB")["id"]);
			city.Frames(10);
			Assert.Equal(200, DataPort.user.data.spar);
			Assert.Contains("txt_sparS \"200\"", city.Screen());
		}
	}
}
