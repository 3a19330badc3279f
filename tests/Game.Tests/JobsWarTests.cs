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
}
