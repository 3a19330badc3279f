/*
 * Each test opens a MainCity, reaches an activity panel and calls its handlers directly. It then
 * waits with Until for the command sent and the screen text that follows. The gem mine tests
 * switch the account to miner and raise the level before opening CopyActivPanel. They also wait
 * until listCopy holds 16 tiles before touching any of them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The boar stages and the gem mine of the activity stages: a three-star boar stage is swept from its list,
/// the rewards shown in the bag tip and the attempts left taken from the reply; the gem mine's board comes
/// from the server and a refresh, asked first while tiles are unfinished, deals a new one; a dug tile's reward
/// is claimed and an undug tile dug.
/// </summary>
[Collection("engine")]
public class JobsMineTests
{
	[Fact]
	public void BoarSweep_AThreeStarStage_ShowsTheRewardsAndTheAttemptsLeft()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("CopyActivList_boar");
			// Single throws unless exactly one cloned cell is titled "Wild boar".
			Cell_CopyActivInfoItem_boar cell = Object.FindObjectsOfType<Cell_CopyActivInfoItem_boar>()
				.Single(c => c.name == "cellRes(Clone)" && c.transform.Find("title").GetComponent<LanguageLabel>().text == "Wild boar");
			cell.OnClickClean();
			city.Until(() => city.LastCommand("CopyActivity.sweep_boar") != null, "CopyActivity.sweep_boar");
			// The sweep names stage 79001 at its three stars.
			Assert.Equal(79001, (int)city.LastCommand("CopyActivity.sweep_boar")["cid"]);
			Assert.Equal(3, (int)city.LastCommand("CopyActivity.sweep_boar")["star"]);
			city.Until(() => Object.FindObjectOfType<TipInBag>() != null, "the bag tip");
			city.Frames(5);
			Assert.Contains("txtNum \"300\"", city.Screen());
			// Single asserts that the bag tip holds exactly one reward cell.
			Assert.Single(Object.FindObjectOfType<TipInBag>().GetComponentsInChildren<CommonCell>());
			// The attempts left are read from the list's own text after the reply updates it.
			Assert.Contains("2", Panel_CopyActivList_boar.single.transform.Find("txt_num").GetComponent<LanguageLabel>().text);
		}
	}

	/// <summary>
	/// As the account miner (level 25, past the mine's level 20).
	/// </summary>
	[Fact]
	public void GemMine_OpensItsBoardFromTheServer_ARefreshAsksFirstThenDealsANewBoard()
	{
		using (MainCity city = new MainCity())
		{
			// Account and level are set before OpenUI so the mine, which needs level 20, opens as
			// miner at level 25.
			UserVO.openid = "miner";
			DataPort.user.GetUser().lv = 25;
			city.OpenUI("CopyActivPanel");
			Object.FindObjectsOfType<Cell_ActivDig>().Single().onClick();
			city.Until(() => Panel_CopyActiv_dig.single != null && Panel_CopyActiv_dig.single.listCopy.Count == 16, "the mine's board");
			Panel_CopyActiv_dig panel = Panel_CopyActiv_dig.single;
			Assert.Contains("txt_title \"Ruby mine\"", city.Screen());
			// These two tiles with txt1 showing are the unfinished ones that make the refresh ask
			// first.
			Assert.Equal(2, panel.listCopy.Count(c => c.transform.Find("txt1").gameObject.activeSelf));
			panel.OnClickRefresh();
			city.Until(() => city.Screen().Contains("txtContent \"Some tiles are not finished. Refresh anyway?\""), "the refresh question");
			// Before the dialog is confirmed, no refresh command may have been sent.
			Assert.Null(city.LastCommand("CopyActivityDig.RefreshCopyActivity"));
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("CopyActivityDig.RefreshCopyActivity") != null, "CopyActivityDig.RefreshCopyActivity");
			Assert.Equal(79001, (int)city.LastCommand("CopyActivityDig.RefreshCopyActivity")["copyID"]);
			// On the new board every tile shows noDigBG, meaning none is dug.
			city.Until(() => panel.listCopy.All(c => c.transform.Find("noDigBG").gameObject.activeSelf), "the new board");
			city.Until(() => city.Screen().Contains("txtNum \"150\""), "the unclaimed rewards");
		}
	}

	[Fact]
	public void GemMine_ClaimADugTilesReward_ThenDigAnotherThatShowsItsRewardAfterTheAnimation()
	{
		using (MainCity city = new MainCity())
		{
			UserVO.openid = "miner";
			DataPort.user.GetUser().lv = 25;
			city.OpenUI("CopyActivPanel");
			Object.FindObjectsOfType<Cell_ActivDig>().Single().onClick();
			city.Until(() => Panel_CopyActiv_dig.single != null && Panel_CopyActiv_dig.single.listCopy.Count == 16, "the mine's board");
			// The command's index matches the tile's position in listCopy: tiles[1] sends index 1.
			var tiles = Panel_CopyActiv_dig.single.listCopy;
			tiles[1].onClickDig();
			city.Until(() => city.LastCommand("CopyActivityDig.getCopyPrize") != null, "CopyActivityDig.getCopyPrize");
			Assert.Equal(1, (int)city.LastCommand("CopyActivityDig.getCopyPrize")["index"]);
			city.Until(() => city.Screen().Contains("txtNum \"150\""), "the claimed reward");
			Assert.False(tiles[1].transform.Find("txt1").gameObject.activeSelf);
			// tiles[3] shows no txt1, so it is undug. Tapping it sends goFight rather than a prize
			// claim.
			Assert.False(tiles[3].transform.Find("txt1").gameObject.activeSelf);
			tiles[3].onClickDig();
			city.Until(() => city.LastCommand("CopyActivityDig.goFight") != null, "CopyActivityDig.goFight");
			Assert.Equal(79001, (int)city.LastCommand("CopyActivityDig.goFight")["copyID"]);
			Assert.Equal(3, (int)city.LastCommand("CopyActivityDig.goFight")["index"]);
			// txt1 appears only once the dig has finished, and then reads "Claim".
			city.Until(() => tiles[3].transform.Find("txt1").gameObject.activeSelf, "the dug tile's reward");
			Assert.Equal("Claim", tiles[3].transform.Find("txt1").GetComponent<UnityEngine.UI.Text>().text);
		}
	}
}
