/*
 * Runs the reward-claiming screens as the player's buttons drive them. These cover first recharge,
 * the GM tool, seven-day tasks, an operations top-up plan, daily activity chests, campaign chapter
 * chests and the new-server weekly sign-in. Each test opens its panel and waits for text that
 * proves the server's data has arrived. It then checks that an unmet condition sends nothing, and
 * that a met one sends one command. That command's fields are asserted along with the reward tip
 * and the row's claimed mark. Two tests build their own account by passing extra server data to
 * Pay through MainCity's second argument.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class JobsRewardsTests
{
	[Fact]
	public void FirstRecharge_AToppedUpPlayerClaimsTheGift_TheRewardTipListsIt()
	{
		// a player who has topped up 60 spar: this test's own, as no stored account has topped up
		using (MainCity city = new MainCity("payer", game => game.Pay("payer", "{\"user\": {\"totalCharge\": 60}}")))
		{
			city.OpenUI("FirstRecharge");
			city.Until(() => city.Screen().Contains("txt_btnName \"Claim\""), "the first-recharge panel");

			// After the claim, the reward tip lists both gold and exp bottles, and the user data
			// records getFirst as true.
			UnityEngine.Object.FindObjectOfType<FirstRecharge>().OnClickRecharge();
			city.Until(() => city.LastCommand("Recharge.GetFirstChargeAwards") != null, "Recharge.GetFirstChargeAwards");
			city.Until(() => city.Screen().Contains("txtName \"Gold x10000\""), "the reward tip");
			Assert.Contains("txtName \"Exp bottle x5\"", city.Screen());
			Assert.True(DataPort.user.data.getFirst);
		}
	}
	[Fact]
	public void GmTools_WithNoCommandChosenSendingIsRefused_AParameterEnteredIsKept()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("GM_Manage");
			city.Until(() => city.Screen().Contains("txt_content \"Add gold\""), "the GM list");
			// Sending with no command picked is refused on the client with a tip, within two
			// frames.
			UnityEngine.Object.FindObjectOfType<GM_Manage>().OnClickSend();
			city.Frames(2);
			Assert.Contains("txtContent \"选项不能为空\"", city.Screen());

			Cell_GM_Manage gold = UnityEngine.Object.FindObjectsOfType<Cell_GM_Manage>().First(c => c.transform.Find("txt_content").GetComponent<UnityEngine.UI.Text>().text == "Add gold");
			gold.OnClickOpen();
			city.Until(() => city.Screen().Contains("txt_name \"gold：\""), "the parameter panel");
			Cell_GM_Params param = UnityEngine.Object.FindObjectsOfType<Cell_GM_Params>().First(c => c.transform.Find("txt_name").GetComponent<UnityEngine.UI.Text>().text == "gold：");
			// The value is written straight into txt_value's text, and OnChangeValue is then
			// called so the cell picks it up.
			param.transform.Find("txt_value").GetComponent<UnityEngine.UI.Text>().text = "1000";
			param.OnChangeValue();
			// Confirming keeps the entered text, read back as 1000 through
			// DataPort.GM.getBaseDataFirst(1).
			UnityEngine.Object.FindObjectOfType<GM_Params>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txtContent \"参数设置成功\""), "the parameters-set tip");
			Assert.Equal("1000", DataPort.GM.getBaseDataFirst(1).value);
		}
	}
	[Fact]
	public void SevenDay_TheDoneTaskIsClaimedOfTheServer_TheRewardTipShowsItAndTheRowShowsClaimed()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ActivityCrazy");
			city.Until(() => UnityEngine.Object.FindObjectOfType<ActivityCrazyController>() != null, "the seven-day panel");
			city.Until(() => city.Screen().Contains("txtTitle \"Log in once\""), "day 1's tasks");
			// SevenAct.open is sent when the panel opens, and day 1's login task already shows
			// 1/1.
			Assert.NotNull(city.LastCommand("SevenAct.open"));
			Assert.Contains("txtNum \"Progress: 1/1\"", city.Screen());

			// The cell to claim is the one whose btnGet is active. Cells without that child are
			// skipped instead of throwing.
			ActivityCrazyCell cell = UnityEngine.Object.FindObjectsOfType<ActivityCrazyCell>().First(c => c.transform.Find("btnGet") != null && c.transform.Find("btnGet").gameObject.activeSelf);
			// Claiming sends SevenAct.getAward with id 9101 and index 0, and the row's completeImg
			// turns on.
			cell.OnClickBtn(3);
			city.Until(() => city.LastCommand("SevenAct.getAward") != null, "SevenAct.getAward");
			city.Until(() => city.Screen().Contains("txtName \"Gold x5000\""), "the reward tip");
			Assert.Equal(9101, (int)city.LastCommand("SevenAct.getAward")["id"]);
			Assert.Equal(0, (int)city.LastCommand("SevenAct.getAward")["index"]);
			Assert.True(cell.transform.Find("completeImg").gameObject.activeSelf);
		}
	}
	[Fact]
	public void Operations_ATierNotReachedSendsNothing_TheReachedOnesPrizeIsClaimedOfTheServer()
	{
		// a player who has topped up 60 spar in the event (its top-up plan's first tier reached): this test's own
		string plan = "{\"Plan.get\": {\"user_plan\": [{\"id\": 1, \"uid\": 10001, \"pid\": 9201, \"gets\": \"1,0\", \"sum\": 60, \"ET\": 1700600000, \"typeName\": \"recharge\", "
			+ "\"sumNote\": \"Topped up: 60 spar\", \"property\": \"60#gold:3000#Top up 60 spar\\n300#spar:50#Top up 300 spar\", \"info\": \"Top up during the event for rewards\"}], \"total\": 0}}";
		using (MainCity city = new MainCity("payer", game => game.Pay("payer", "{\"user\": {\"totalCharge\": 60}}", plan)))
		{
			city.OpenUI("ActivityYY");
			city.Until(() => UnityEngine.Object.FindObjectOfType<ActivityYYController>() != null, "the operations panel");
			city.Until(() => city.Screen().Contains("txtTitle \"Top-up rewards\""), "the plan list");
			UnityEngine.Object.FindObjectOfType<ActivityYYCell>().OnClickPanel();
			city.Until(() => city.Screen().Contains("txt_title \"Top up 300 spar\""), "the plan's tiers");
			Assert.Equal(9201, (int)city.LastCommand("Plan.get")["pid"]);

			// Only (Clone) cells are real tiers. The array is captured once, and the tier helper
			// looks titles up in it.
			ActivityYYPanelSumCell[] tiers = UnityEngine.Object.FindObjectsOfType<ActivityYYPanelSumCell>().Where(c => c.name.EndsWith("(Clone)")).ToArray();
			Func<string, ActivityYYPanelSumCell> tier = title => tiers.First(c => c.transform.Find("txt_title").GetComponent<UnityEngine.UI.Text>().text == title);
			// The 300 tier is not reached, so its button sends nothing within five frames.
			tier("Top up 300 spar").OnClickGetPrize();
			city.Frames(5);
			Assert.Null(city.LastCommand("Plan.getPrize"));

			// The 60 tier's claim sends lid 1, the same value as the injected user_plan row's id,
			// and its completeImg turns on.
			tier("Top up 60 spar").OnClickGetPrize();
			city.Until(() => city.Screen().Contains("txtName \"Gold x3000\""), "the reward tip");
			Assert.Equal(1, (int)city.LastCommand("Plan.getPrize")["lid"]);
			Assert.True(tier("Top up 60 spar").transform.Find("completeImg").gameObject.activeSelf);
		}
	}
	[Fact]
	public void DailyChests_AChestNotReachedOnlyShowsItsRewards_AReachedOneIsOpenedOfTheServer()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Mission");
			city.Until(() => city.Screen().Contains("txtRefreshTime \"Refreshes daily at 5:00\""), "the daily activity bar");
			// Sorting by name gives the chests a fixed index order, since FindObjectsOfType
			// returns objects in no guaranteed order.
			DayMissionBox[] boxes = UnityEngine.Object.FindObjectsOfType<DayMissionBox>().OrderBy(b => b.name).ToArray();

			// Chest 1 shows a need of 60 activity while the player has 40. Clicking it only shows
			// its rewards and the gauge, and sends no Mission.GetLivelyAward.
			boxes[1].onClickBox(1);
			city.Until(() => city.Screen().Contains("txtTitle \"Chest rewards\\nActivity now: <color=#ff0000>40</color>/60\""), "the chest's rewards");
			Assert.Null(city.LastCommand("Mission.GetLivelyAward"));

			// Chest 0 is reached, so its click claims at once and sends sort 1 for index 0.
			boxes[0].onClickBox(0);
			city.Until(() => city.LastCommand("Mission.GetLivelyAward") != null, "Mission.GetLivelyAward");
			city.Until(() => city.Screen().Contains("txtName \"Gold x2000\""), "the reward tip");
			Assert.Equal(1, (int)city.LastCommand("Mission.GetLivelyAward")["sort"]);
			// The NotNull check comes first, so a missing boxIsGet fails with a clear assertion
			// instead of a null dereference.
			Assert.NotNull(boxes[0].transform.Find("boxIsGet"));
			Assert.True(boxes[0].transform.Find("boxIsGet").gameObject.activeSelf);
		}
	}
	[Fact]
	public void CampaignChest_AChestBeyondTheStarsCannotBeClaimed_OneWithinIsClaimedOfTheServer()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenChapter1();
			// Chapter 1's chest panel starts on the first chest, which needs 3 stars.
			city.Until(() => city.Screen().Contains("txt_star1 \"Stars needed: 3\""), "chapter 1's chests");
			CopyBox chests = Player.Find("UIViewManager/Panel_CopyList/copyBox").GetComponent<CopyBox>();
			UnityEngine.UI.Button claim = chests.transform.Find("btn").GetComponent<UnityEngine.UI.Button>();

			// Selecting chest 1 shows its 6-star need and disables the claim button, since the
			// player's stars fall short.
			chests.OnClickBox(1);
			city.Frames(2);
			Assert.Contains("txt_star1 \"Stars needed: 6\"", city.Screen());
			Assert.False(claim.interactable);

			// Selecting chest 0 re-enables the button at once, with no frame waited. Claiming then
			// sends index 1 and chapter 1, and the chest reads Claimed.
			chests.OnClickBox(0);
			Assert.True(claim.interactable);
			chests.OnClickGetPrize();
			city.Until(() => city.Screen().Contains("txtName \"Gold x3000\""), "the reward tip");
			Assert.Equal(1, (int)city.LastCommand("Copy.GetBoxPrize")["index"]);
			Assert.Equal(1, (int)city.LastCommand("Copy.GetBoxPrize")["chapter"]);
			Assert.Contains("txt \"Claimed\"", city.Screen());
		}
	}
	[Fact]
	public void NewServerActivity_OpensOnLandingWithTheWeeklySignIn_TheDueDayIsSignedOfTheServer()
	{
		using (MainCity city = new MainCity())
		{
			// No panel is opened here: the new-server activity is already on screen after landing,
			// on its weekly sign-in tab.
			city.Until(() => city.Screen().Contains("txt_title \"Day 2\""), "the weekly sign-in tab");
			Assert.Contains("txt_endTime \"7 days left\"", city.Screen());
			// Days are sorted by sibling index, so days[0] is first in the layout. Only its Enter
			// button is active; the second day's is not.
			ActivCellSign[] days = UnityEngine.Object.FindObjectsOfType<ActivCellSign>().Where(c => c.name.EndsWith("(Clone)")).OrderBy(c => c.transform.GetSiblingIndex()).ToArray();
			Assert.True(days[0].transform.Find("btnEnter").gameObject.activeSelf);
			Assert.False(days[1].transform.Find("btnEnter").gameObject.activeSelf);

			// Signing the due day sends Sign.signWeek, shows its gold and marks the day complete.
			days[0].OnClickBtn();
			city.Until(() => city.LastCommand("Sign.signWeek") != null, "Sign.signWeek");
			city.Until(() => city.Screen().Contains("txtName \"Gold x1000\""), "the reward tip");
			Assert.True(days[0].transform.Find("imgComplete").gameObject.activeSelf);
		}
	}
}
