/*
 * Three tests open the gem mine through OpenMine and drive its handlers as the miner or prospector
 * account. They check the commands sent, the board and the gold in the stores. The guard test
 * takes control through a whole fight and back: auto fight, the end-fight command, the result
 * panel's mine button, then the rebuilt board.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The gem mine past its board: switching to another mine from the mine list (asked first, then the
/// server deals the new mine's board), the chest the beaten guards open, and a guard's fight.
/// </summary>
[Collection("engine")]
public class JobsGemMineTests
{
	static void OpenMine(MainCity city)
	{
		city.OpenUI("CopyActivPanel");
		// Single requires exactly one dig cell on the activity panel.
		Object.FindObjectsOfType<Cell_ActivDig>().Single().onClick();
		// The board counts as open once its 16 tiles are listed.
		city.Until(() => Panel_CopyActiv_dig.single != null && Panel_CopyActiv_dig.single.listCopy.Count == 16, "the mine's board");
	}

	/// <summary>
	/// As the account miner (level 25, 5,000 gold, digging the Ruby mine).
	/// </summary>
	[Fact]
	public void GemMineSwitch_ToTheSapphireMine_AsksFirstThenOpensItsNewBoard()
	{
		using (MainCity city = new MainCity("miner"))
		{
			OpenMine(city);
			Panel_CopyActiv_dig.single.OnClickChange();
			// The mine list counts as shown once its five resource cells exist.
			city.Until(() => Object.FindObjectsOfType<Cell_CopyActivInfoItem_dig>().Count(c => c.name == "cellRes(Clone)") == 5, "the mine list");
			Cell_CopyActivInfoItem_dig sapphire = Object.FindObjectsOfType<Cell_CopyActivInfoItem_dig>()
				.Single(c => c.name == "cellRes(Clone)" && c.transform.Find("txt_title").GetComponent<Text>().text == "Sapphire mine");
			sapphire.OnClickOpen();
			city.Until(() => city.Screen().Contains("txtContent \"Switching clears the progress of the current mine. Switch?\""), "the switch question");
			// Choosing a mine only asks the question; nothing is sent before the player confirms.
			Assert.Null(city.LastCommand("CopyActivityDig.ChangeCopyActivity"));
			Object.FindObjectOfType<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("CopyActivityDig.ChangeCopyActivity") != null, "CopyActivityDig.ChangeCopyActivity");
			Assert.Equal(79002, (int)city.LastCommand("CopyActivityDig.ChangeCopyActivity")["copyID"]);
			// The new board counts as shown once its title reads the Sapphire mine and the list
			// panel is gone.
			city.Until(() => city.Screen().Contains("txt_title \"Sapphire mine\"") && Object.FindObjectOfType<Panel_CopyActivList_dig>() == null, "the Sapphire mine's board");
			Assert.Contains("txt_times \"0/15\"", city.Screen());
			// The switch costs 400 gold: the miner's 5,000 goes down to 4,600.
			Assert.Equal(4600, DataPort.user.data.gold);
		}
	}

	/// <summary>
	/// As the account prospector, who has beaten the 15 guards and not opened the chest.
	/// </summary>
	[Fact]
	public void GemMineChest_AfterFifteenGuards_OpensShowsItsPrizeAndStaysOpened()
	{
		using (MainCity city = new MainCity("prospector"))
		{
			OpenMine(city);
			Button prize = Panel_CopyActiv_dig.single.transform.Find("btn_prize").GetComponent<Button>();
			// The chest button is live before opening and is checked again after, to show it stays
			// opened.
			Assert.True(prize.interactable);
			Panel_CopyActiv_dig.single.OnClickBoxPrize();
			city.Until(() => city.LastCommand("CopyActivityDig.GetBoxPrize") != null, "CopyActivityDig.GetBoxPrize");
			Assert.Equal(79001, (int)city.LastCommand("CopyActivityDig.GetBoxPrize")["copyID"]);
			city.Until(() => city.Screen().Contains("txtName \"Gold x1000\""), "the chest's prize");
			Assert.False(prize.interactable);
			Assert.Equal(1, DataPort.copyDig.userVo.isBox);
			Assert.Equal(6000, DataPort.user.data.gold);
		}
	}

	/// <summary>
	/// As the account prospector, whose board holds a dug tile (5) with a mine guard on it.
	/// </summary>
	[Fact]
	public void GemMineGuard_TheGuardsFightOnAutoToAWin_EndFight_ThenBackToTheMineWithItsRewardToClaim()
	{
		using (MainCity city = new MainCity("prospector"))
		{
			OpenMine(city);
			// Tile 5 holds the guard, and digging it starts the fight.
			Panel_CopyActiv_dig.single.listCopy[5].onClickDig();
			city.Until(() => GameInfo.isStartFight, "the guard's fight");
			// No goFight command is sent for the guard's fight.
			Assert.Null(city.LastCommand("CopyActivityDig.goFight"));
			Assert.True(GameInfo.fightSType.isMine);
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			float end = Time.time + 200;
			// The loop runs frames until the fight's end reaches the server or 200 s of game time
			// pass.
			while (city.LastCommand("CopyActivityDig.endFight") == null && Time.time < end)
				city.Frames(1);
			Assert.Equal(79001, (int)city.LastCommand("CopyActivityDig.endFight")["copyID"]);
			Assert.Equal(5, (int)city.LastCommand("CopyActivityDig.endFight")["index"]);
			Assert.Equal(1, (int)city.LastCommand("CopyActivityDig.endFight")["isWin"]);
			// The condition waits for the win and the mine button's label to both be on the result
			// panel.
			city.Until(() => city.Screen().Contains("FRTipWin") && city.Screen().Contains("txt \"挖矿\""), "the result and its mine button");

			Object.FindObjectOfType<FRBtnCommon>().OnClick(ResultBtnState.Mine);
			city.Until(() => MainController.instance != null && !GameInfo.isLoadFight && Panel_CopyActiv_dig.single != null
				&& Panel_CopyActiv_dig.single.listCopy != null && Panel_CopyActiv_dig.single.listCopy.Count == 16, "the mine");
			// The tile is taken from the board rebuilt after the return, since the earlier board's
			// objects don't carry over.
			Transform guard = Panel_CopyActiv_dig.single.listCopy[5].transform;
			city.Until(() => guard.Find("txt1").gameObject.activeSelf, "the guard's reward");
			Assert.Equal("Claim", guard.Find("txt1").GetComponent<Text>().text);
		}
	}
}
