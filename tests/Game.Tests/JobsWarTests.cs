using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static MainCity;

/// <summary>
/// Ladder purchases and sweeps, the maid's outings and raids, the guild war's fights and likes.
/// The ladder's and the maid raids' jobs play stored accounts, whose replies the game server keeps in
/// "Main.test.replies" (arena: no ladder challenges left; raider: rivals' maids, a raid
/// log) and whose players in "Main.test.accounts" (raider: its role in the maid's line-up; looter: its raids
/// used). None has a VIP level: the tests of what one buys (a sweep, raids, likes) give it themselves.
/// </summary>
[Collection("engine")]
public class JobsWarTests
{
	static string Tip()
	{
		return Player.Find("UIViewManager/TipDialog/txtContent").GetComponent<Text>().text;
	}

	/// <summary>The main city as the account arena: its calls carry its name.</summary>
	static void AsArena()
	{
		UserVO.openid = "arena";
	}

	/// <summary>The game server's player of that account at that VIP level: the test's own, as no stored account has one.</summary>
	static Action<Servers.GameServer> Vip(string account, int vip)
	{
		return game => game.Pay(account, "{\"user\": {\"vip\": " + vip + "}}");
	}

	/// <summary>The main city as the account raider, whose player is as its Main.test gives it.</summary>
	static void AsRaider()
	{
		UserVO.openid = "raider";
		DataPort.pet.GetUserPetPID(DataPort.user.data.roleId).positionMaid = 1;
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
			AsArena();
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
	public void LadderBuy_ASparBalanceOfExactlyThePriceIsEnough()
	{
		// the player's spar just the price of the buy (20): this test's own
		using (MainCity city = new MainCity("arena", game => game.Pay("arena", "{\"user\": {\"spar\": 20}}")))
		{
			AsArena();
			city.OpenUI("Ladder");
			Assert.Equal(20, DataPort.user.GetUser().spar);
			Panel<LadderController>().OnClickBtnAddChangeChallenge();
			city.Frames(5);
			Assert.Equal("Buy 5 challenges for 20 spar? (3 buys left today)", Tip());
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("Ladder.BuyCount") != null, "Ladder.BuyCount");
			city.Until(() => DataPort.ladder.userLadder.count == 5, "the purchase");
		}
	}

	[Fact]
	public void LadderSweep_TheLowerRankedOpponentIsSweptForItsReward_NotWithNoChallengesLeft()
	{
		// from VIP 1 the last slot's lower-ranked opponent is a sweep target
		using (MainCity city = new MainCity("arena", Vip("arena", 1)))
		{
			AsArena();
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
			city.Until(() => city.Screen().Contains("txt_travel \"Outing stage: 2/6\""), "the outing under way");
			Assert.Null(city.LastCommand("Maid.OneTimeAward"));
			// the tab looks once a second; at the stage's end, whether or not its look fell on that second, as when a value it shows changes
			city.Until(() => Singleton.Instance.curServerTime == 1700000040, "the stage's end");
			Panel<PanelMaidOut>().updataUI();
			city.Until(() => DataPort.maid.GetDataAllTravel().Count == 3, "the stage's reward");
			Assert.NotNull(city.LastCommand("Maid.OneTimeAward"));
			// past the stage's end: a look within its second claims it again
			city.Until(() => Singleton.Instance.curServerTime > 1700000041, "the stage's end gone by");

			Panel<PanelMaidOut>().onClickGet();
			city.Until(() => Panel<Maid.MaidTipOutGet>() != null && city.Screen().Contains("txt_gold \"300\""), "the rewards tip");
			Panel<Maid.MaidTipOutGet>().onClickOpenAll();
			city.Until(() => city.Screen().Contains("btnGetTxt \"btn_close\""), "the rewards collected");

			Assert.NotNull(city.LastCommand("Maid.GetAward"));
			Assert.Empty(DataPort.maid.GetDataAllTravel());
			Assert.Equal(5300, DataPort.user.GetUser().gold);
		}
	}

	[Fact]
	public void MaidRaidTargets_TheTabShowsOtherPlayersMaidsOut_ARefreshRightAfterAnotherIsRefused()
	{
		// VIP 4: three raids a day
		using (MainCity city = new MainCity("raider", Vip("raider", 4)))
		{
			AsRaider();
			OutingsTab(city);
			city.Until(() => city.Screen().Contains("txt_name \"Duelist\""), "the rivals' maids");
			Assert.Equal(1, (int)city.LastCommand("Maid.RefreshMaid")["type"]);
			Assert.Contains("txt_snatch \"Raids left: 3/3\"", city.Screen());

			Panel<PanelMaidOut>().onClickRefresh();
			city.Until(() => (int)city.LastCommand("Maid.RefreshMaid")["type"] == 0, "the refresh");
			string sent = city.LastCommand("Maid.RefreshMaid")["sig"].ToString();
			Panel<PanelMaidOut>().onClickRefresh();
			city.Frames(5);

			Assert.Contains("txtContent \"Refreshing too often, try again shortly\"", city.Screen());
			Assert.Equal(sent, city.LastCommand("Maid.RefreshMaid")["sig"].ToString());
			Assert.Equal(2, Object.FindObjectsOfType<MaidOutModel>().Length);
		}
	}

	[Fact]
	public void MaidRaid_APreviewOfTheRivalThenTheRaidsFightToItsEnd_NotOnAMaidBeingRaided()
	{
		// VIP 4: three raids a day
		using (MainCity city = new MainCity("raider", Vip("raider", 4)))
		{
			AsRaider();
			OutingsTab(city);
			city.Until(() => city.Screen().Contains("txt_name \"Duelist\""), "the rivals' maids");
			MaidOutModel[] rivals = Object.FindObjectsOfType<MaidOutModel>().OrderBy(m => m.transform.parent.name).ToArray();
			rivals[1].onClickModule();
			city.Frames(5);
			Assert.Contains("txtContent \"This maid is being raided\"", city.Screen());
			Assert.Null(city.LastCommand("Maid.SnatchMaid"));

			rivals[0].onClickModule();
			city.Until(() => city.Screen().Contains("txt_name \"Player：Challenger\""), "the raid's preview");
			Assert.Equal(20002, (int)city.LastCommand("Maid.SnatchMaid")["ouid"]);
			Panel<Maid.MaidTipKill>().onClickFight();
			city.FightNow();
			city.Until(() => GameInfo.isStartFight, "the fight");
			Assert.Equal(20002, (int)city.LastCommand("Maid.MaidFightStart")["ouid"]);
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			float end = Time.time + 200;
			while (city.LastCommand("Maid.MaidFightEnd") == null && Time.time < end)
				city.Frames(1);
			Assert.Equal("20002", city.LastCommand("Maid.MaidFightEnd")["ouid"].ToString());
			Assert.Equal("3", city.LastCommand("Maid.MaidFightEnd")["num"].ToString());
			city.Until(() => city.Screen().Contains("FightResult"), "the result");
		}
	}

	[Fact]
	public void MaidRaidsBuy_WithTheRaidsUsedThePlusBuysOneForTheDaysPrice()
	{
		// looter at VIP 4 (three raids a day, two buys)
		using (MainCity city = new MainCity("looter", Vip("looter", 4)))
		{
			// its three raids used, none bought yet
			UserVO.openid = "looter";
			DataPort.user.GetUser().headoffNum = 3;
			OutingsTab(city);
			city.Until(() => city.Screen().Contains("txt_snatch \"Raids left: 0/3\""), "the raids used");

			Panel<PanelMaidOut>().onClickAdd();
			city.Frames(5);
			Assert.Equal("Spend 20 spar for 1 more raids?\nBuys left today: 2/2", Tip());
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txt_snatch \"Raids left: 1/3\""), "the raid bought");

			Assert.NotNull(city.LastCommand("Maid.BuyHeadOff"));
			Assert.Equal(1, DataPort.user.data.buyHeadoff);
			Assert.Equal(180, DataPort.user.data.spar);
		}
	}

	[Fact]
	public void MaidRaidLog_ListsWhoRaidedTheMaidAndWhatWasTaken()
	{
		using (MainCity city = new MainCity())
		{
			AsRaider();
			OutingsTab(city);
			Panel<PanelMaidOut>().onClickLog();
			city.Until(() => city.Screen().Contains("txt_gold \"-200\""), "the raid log");

			Assert.NotNull(city.LastCommand("Maid.SnatchLog"));
			Assert.Contains("txt_name \"Duelist raided your maid(", city.Screen());
			Assert.Contains("txt_gift \"-2\"", city.Screen());
			Assert.Single(DataPort.maid.GetDataAllLog());
		}
	}

	/// <summary>
	/// As the account veteran, whose guild's war is over (its GuildFight.open in "Main.test.replies":
	/// the result phase): Dawn joined from the guild list, its activities' war board.
	/// </summary>
	static void WarResult(MainCity city)
	{
		UserVO.openid = "veteran";
		JobsGuildMainTests.WarBoard(city);
		city.Until(() => city.Screen().Contains("txtName \"Challenger\"\n            txtFightNum \"6/3/0\""), "the war's result");
	}

	[Fact]
	public void GuildWarRanking_TheOverWarsResultListsTheMembersScores_ItsRankingButtonTheGuildsRanks()
	{
		using (MainCity city = new MainCity())
		{
			WarResult(city);
			Assert.Equal(3, DataPort.guildFight.statusType);

			Panel<GuildFightUI.GuildFightPanelEnd>().onClickRank();
			city.Until(() => city.Screen().Contains("txtWin \"5\""), "the ranking");

			Assert.NotNull(city.LastCommand("GuildFight.ranking"));
			Assert.Contains("txtRank \"1\"\n", city.Screen());
			Assert.Equal(3, Object.FindObjectsOfType<GuildFightUI.GuildFightRankCell>().Length);
		}
	}

	[Fact]
	public void GuildWarLike_AMembersLikeButtonSendsTheLike_NotOnThePlayersOwnRow()
	{
		// VIP 4: three likes a day
		using (MainCity city = new MainCity("veteran", Vip("veteran", 4)))
		{
			WarResult(city);
			Assert.Contains("txtGoodTip \"Likes left 3/3\"", city.Screen());
			GuildFightUI.GuildFightMenberShowCell[] rows = Object.FindObjectsOfType<GuildFightUI.GuildFightMenberShowCell>()
				.Where(r => r.transform.parent.name == "tabViewBlue").OrderBy(r => r.transform.GetSiblingIndex()).ToArray();
			rows[0].onClickGood();
			city.Frames(5);
			Assert.Contains("txtContent \"You cannot like yourself\"", city.Screen());
			Assert.Null(city.LastCommand("GuildFight.thumbs"));

			string opened = city.LastCommand("GuildFight.open")["sig"].ToString();
			rows[1].onClickGood();
			city.Until(() => city.Screen().Contains("txtContent \"Liked\""), "the like");

			Assert.Equal(20001, (int)city.LastCommand("GuildFight.thumbs")["eid"]);
			city.Until(() => city.LastCommand("GuildFight.open")["sig"].ToString() != opened, "the board asked again");
		}
	}

	[Fact]
	public void GuildWarLikesReceived_TheMyLikesButtonListsWhoLikedThePlayer()
	{
		using (MainCity city = new MainCity())
		{
			WarResult(city);
			Panel<GuildFightUI.GuildFightPanelEnd>().onClickMyGood();
			city.Until(() => Panel<GuildFightGood>() != null && city.Screen().Contains("txtNum \"x2\""), "the likes received");

			Assert.NotNull(city.LastCommand("GuildFight.getThumb"));
			Assert.Contains("txtTip \"Members who liked you\"", city.Screen());
			Assert.Equal("Knight", Panel<GuildFightUI.GuidlFightGoodCell>().transform.Find("txtName").GetComponent<Text>().text);
		}
	}
}
