using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Ladder purchases and sweeps, the maid's outings and raids, the guild war's fights and likes.
/// The ladder's jobs play the account player1 (openid 10001), whose ladder the game server keeps in
/// "Main.test.replies" (no challenges left today) and whose player is VIP 1 ("Main.test.accounts").
/// </summary>
[Collection("engine")]
public class JobsWarTests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	static string Tip()
	{
		return Player.Find("UIViewManager/TipDialog/txtContent").GetComponent<Text>().text;
	}

	/// <summary>The main city as player1: its calls carry its openid, and its player is VIP 1 as its Main.test gives it.</summary>
	static void AsPlayer1()
	{
		UserVO.openid = "10001";
		DataPort.user.GetUser().vip = 1;
	}

	/// <summary>The maid screen's outings tab, once the server's answer to the maid screen (Maid.RefreshAll) is in.</summary>
	static void OutingsTab(MainCity city)
	{
		city.OpenUI("MaidLive2D");
		city.Until(() => Panel<MaidMain>() != null && city.LastCommand("Maid.RefreshAll") != null, "the maid screen");
		city.Frames(5);
		Panel<MaidMain>().OnClickMaidOut();
		city.Until(() => Panel<PanelMaidOut>() != null, "the outings tab");
		city.Frames(5);
	}

	[Fact]
	public void LadderBuy_WithNoChallengesLeftThePlusBuysFiveForTheListedPrice()
	{
		using (MainCity city = new MainCity())
		{
			AsPlayer1();
			city.OpenUI("Ladder");
			Assert.Contains("myLastChallengeTimes \"0/10\"", city.Screen());

			Panel<LadderController>().OnClickBtnAddChangeChallenge();
			city.Frames(5);
			Assert.Equal("Buy 5 challenges for 20 spar? (3 buys left today)", Tip());
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => DataPort.ladder.userLadder.count == 5, "the purchase");
			city.Frames(2);

			Assert.NotNull(city.LastCommand("Ladder.BuyCount"));
			Assert.Contains("myLastChallengeTimes \"5/10\"", city.Screen());
			Assert.Equal(180, DataPort.user.GetUser().spar);
		}
	}

	[Fact]
	public void LadderSweep_TheLowerRankedOpponentIsSweptForItsReward_NotWithNoChallengesLeft()
	{
		using (MainCity city = new MainCity())
		{
			AsPlayer1();
			city.OpenUI("Ladder");
			LadderPlayerChallenge novice = Object.FindObjectsOfType<LadderPlayerChallenge>().Single(c => c.Vo != null && c.Vo.isLowChallenge);
			novice.sweep();
			city.Frames(5);
			Assert.Contains("txtContent \"No challenges left\"", city.Screen());
			Assert.Null(city.LastCommand("Ladder.fightEnd"));

			Panel<LadderController>().OnClickBtnAddChangeChallenge();
			city.Frames(5);
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => DataPort.ladder.userLadder.count == 5, "the purchase");
			novice.sweep();
			city.Until(() => city.Screen().Contains("txtName \"Gold x500\""), "the reward");

			Assert.Equal("20004", city.LastCommand("Ladder.fightEnd")["puid"].ToString());
			Assert.Equal(1, (int)city.LastCommand("Ladder.fightEnd")["isRaids"]);
			Assert.NotNull(TipManage.Instance);
		}
	}

	[Fact]
	public void MaidOutingSpeedUp_PayingForTheMinutesLeftEndsTheStage()
	{
		using (MainCity city = new MainCity())
		{
			OutingsTab(city);
			Panel<PanelMaidOut>().onClickOneKeyOut();
			city.Until(() => Panel<Maid.MaidTipOut>() != null, "the outing prompt");
			city.Frames(2);
			Panel<Maid.MaidTipOut>().onClickOut();
			city.Until(() => city.Screen().Contains("txt_travel \"Outing stage: 0/6\""), "the outing under way");

			Panel<PanelMaidOut>().onClickGetSpeed();
			city.Frames(5);
			Assert.StartsWith("Spend 11", Tip());
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txt_travel \"Outing stage: 1/6\""), "the stage ended");

			Assert.Equal(1, (int)city.LastCommand("Maid.EndOnceTravel")["mid"]);
			Assert.Equal(81, DataPort.user.GetUser().spar);
			Assert.Single(DataPort.maid.GetDataAllTravel());
		}
	}

	[Fact]
	public void MaidOutingRewards_AStagesEndClaimsItsReward_TheCollectTipCollectsThemAll()
	{
		using (MainCity city = new MainCity())
		{
			// player2's maid: out on stage 2 of 6, two stages' rewards waiting, stage 3 ending 40 s after the join
			UserVO.openid = "10002";
			OutingsTab(city);
			Assert.Contains("txt_travel \"Outing stage: 2/6\"", city.Screen());
			Assert.Null(city.LastCommand("Maid.OneTimeAward"));
			// the tab looks once a second; at the stage's end, whether or not its look fell on that second, as when a value it shows changes
			city.Until(() => Singleton.Instance.curServerTime == 1700000040, "the stage's end");
			Panel<PanelMaidOut>().updataUI();
			city.Until(() => DataPort.maid.GetDataAllTravel().Count == 3, "the stage's reward");
			Assert.NotNull(city.LastCommand("Maid.OneTimeAward"));

			Panel<PanelMaidOut>().onClickGet();
			city.Until(() => Panel<Maid.MaidTipOutGet>() != null && city.Screen().Contains("txt_gold \"300\""), "the rewards tip");
			Panel<Maid.MaidTipOutGet>().onClickOpenAll();
			city.Until(() => city.Screen().Contains("btnGetTxt \"btn_close\""), "the rewards collected");

			Assert.NotNull(city.LastCommand("Maid.GetAward"));
			Assert.Empty(DataPort.maid.GetDataAllTravel());
			Assert.Equal(5300, DataPort.user.GetUser().gold);
		}
	}
}
