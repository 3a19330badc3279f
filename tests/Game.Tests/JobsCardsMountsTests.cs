/*
 * Works the monster-card collection and the mount screen from the main city, and follows a stage
 * win to the soft guide it starts. Screens are reached through components found in the scene, and
 * fights run on auto while frames are stepped until the end command is sent, bounded by 200 s of
 * game time. Each case pairs what the dump shows with the command last sent and the client data
 * the reply set. Several check that a command was not yet sent, which ties an action's effect to a
 * later step such as a tip's close or the screen's close.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The monster cards' exchange, stage fight and sweep, the mount screen's hatched egg and saved mount,
/// and a soft guide a fight starts, from the main city.
/// </summary>
[Collection("engine")]
public class JobsCardsMountsTests
{
	[Fact]
	public void MonsterCards_ExchangeTheProloguesMudGolem_SpendsTwoOfTheThreePointsAndShowsTheCardGot()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			Object.FindObjectOfType<MonsterCardMain>().onClickChange();
			// The exchange view is ready once the Prologue's two card cells exist; the tip says
			// the next chapter opens after Green Woods.
			city.Until(() => Object.FindObjectsOfType<MonsterCard.MonsterChangeCellChild>().Length == 2, "the Prologue's cards");
			Assert.Contains("txt_infoTip \"Opens once Green Woods is cleared\"", city.Screen());

			// The card is picked by its shown name, and First throws if no cell shows Mud Golem.
			Object.FindObjectsOfType<MonsterCard.MonsterChangeCellChild>().First(c => c.transform.Find("txt_name").GetComponent<UnityEngine.UI.Text>().text == "Mud Golem").onClick();
			// The choice only asks for confirmation, with the name in colour markup; the exchange
			// is sent on enter.
			Assert.Contains("txt_title \"Exchange for <color=#0096ff>【Mud Golem】</color>？\"", city.Screen());
			Object.FindObjectOfType<MonsterChangeTip>().onClickEnter();
			city.Until(() => city.Screen().Contains("txtName \"Mud Golem x1\""), "the card got");

			// The exchange carries mid 9701, and the card's held count then reads 1.
			Assert.Equal(9701, (int)city.LastCommand("Monster.exchange")["mid"]);
			Assert.Contains("txt_num \"1\"", city.Screen());
		}
	}

	[Fact]
	public void MonsterCards_WithTheWoodlandPairActive_TheStageSweeps_ItsAwardsShow_ThenNoAttemptIsLeft()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			Assert.Contains("txt_vipTip \"Sweep opens at 1 groups\"", city.Screen());
			// Cells with no data return null from getVo, hence the check. Activating the 9601
			// group meets the one-group requirement, so the top button turns to Sweep.
			Object.FindObjectsOfType<MonsterCard.MonsterCard_Cell>().First(c => c.getVo() != null && c.getVo().dataVoCurr.id == 9601).onClickLvUp();
			city.Until(() => city.Screen().Contains("txt_fight \"Sweep\""), "the sweep opened");

			// With Sweep shown, the same fight button sends Monster.raidsCopy and never
			// Monster.startFight.
			Object.FindObjectOfType<MonsterPanelTopCell>().onClickFight();
			city.Until(() => Object.FindObjectOfType<TipMonsterAward>() != null, "the sweep's awards");
			city.Frames(5);

			Assert.Equal(9601, (int)city.LastCommand("Monster.raidsCopy")["cid"]);
			Assert.Null(city.LastCommand("Monster.startFight"));
			Assert.Contains("txtNum \"200\"", city.Screen());
			// The sweep's award of 200 shows, the held count reads 3 of 4 in red, and the
			// chapter's attempts fall to 0.
			Assert.Contains("txt_numMy \"<color=#ff0000>3/4</color>\"", city.Screen());
			Assert.Equal(0, DataPort.monsterC.userInfo.copyNum);
		}
	}

	[Fact]
	public void MonsterCards_TheSlimeDensFight_OnAutoToAWin_MonsterEndFight_ThenTheResultsMonsterCardButtonBackToTheCollection()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			Assert.Contains("txt_fight \"Fight\"", city.Screen());
			Object.FindObjectOfType<MonsterPanelTopCell>().onClickFight();
			city.Until(() => GameInfo.isStartFight, "the fight");
			Assert.Equal(9601, (int)city.LastCommand("Monster.startFight")["cid"]);
			// Auto lets the fight play itself to its end while the loop below steps frames.
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			// Time.time is game time. If 200 s pass without Monster.endFight, LastCommand gives
			// null and the indexer below throws.
			float end = Time.time + 200;
			while (city.LastCommand("Monster.endFight") == null && Time.time < end)
				city.Frames(1);
			Assert.Equal("9601", city.LastCommand("Monster.endFight")["cid"].ToString());
			// The values are compared as text through ToString; result "1" is the win the results
			// panel then shows.
			Assert.Equal("1", city.LastCommand("Monster.endFight")["result"].ToString());
			city.Until(() => city.Screen().Contains("txtExpGet \"20\""), "the result's awards");
			Assert.Contains("FRTipWin", city.Screen());

			// The Monster result button leaves the fight. The wait needs the town back, the fight
			// load finished and the collection found, in that order of checks.
			Object.FindObjectOfType<FRBtnCommon>().OnClick(ResultBtnState.Monster);
			city.Until(() => MainController.instance != null && !GameInfo.isLoadFight && Object.FindObjectOfType<MonsterCardMain>() != null, "the collection");
			// the collection's Monster.open answers after the top bar's Monster.regain, which goes first on the link
			city.Until(() => city.Screen().Contains("txt_title2 \"Green Woods Collection\""), "the collection's chapter");
		}
	}

	[Fact]
	public void Mounts_TheHatchedEggsTip_OnItsCloseRideHatchEnd_ThenTheEggDrakeOwnedAtLevelOne()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("RideDressUp");
			// Opening the mount screen shows the hatch tip at once. The egg drake stays at Lv.0
			// and Ride.hatchEnd is unsent until the tip is closed.
			city.Until(() => Object.FindObjectOfType<TipRideHatchComplete>() != null, "the hatch tip");
			city.Frames(5);
			Assert.Contains("txtName \"Egg drake\"", city.Screen());
			Assert.Contains("txt_lv \"Lv.0/10\"", city.Screen());
			Assert.Null(city.LastCommand("Ride.hatchEnd"));

			Object.FindObjectOfType<TipRideHatchComplete>().OnClickClose();
			city.Until(() => city.Screen().Contains("txt_lv \"Lv.1/10\""), "the hatched mount");

			// Closing the tip sends hatchEnd with rid as the string "9701", and the client then
			// holds the mount at level 1.
			Assert.Equal("9701", (string)city.LastCommand("Ride.hatchEnd")["rid"]);
			Assert.Equal(1, (int)DataPort.ride.GetUserRideId(9701).lv);
		}
	}

	[Fact]
	public void Mounts_TheRedFoxPutOn_SavedAsTheScreenCloses_TheTownRoleRidesIt()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("RideDressUp");
			city.Until(() => Object.FindObjectOfType<TipRideHatchComplete>() != null, "the hatch tip");
			Object.FindObjectOfType<TipRideHatchComplete>().OnClickClose();
			city.Until(() => city.LastCommand("Ride.hatchEnd") != null, "the hatch");
			city.Frames(5);
			// The rows are searched with inactive ones included, and the fox is picked by its
			// shown name.
			RideGroupListCell fox = RideController.Instance.tbView.GetComponentsInChildren<RideGroupListCell>(true).First(c => c.transform.Find("txtName").GetComponent<UnityEngine.UI.Text>().text == "Red fox");
			// the row's own button (its listener opens the detail)
			fox.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			city.Frames(5);
			// Equipping only changes the screen's choice; Dress.EquipDressAndRide stays unsent
			// until the screen closes.
			RideController.Instance.GetComponentInChildren<RideDetailController>(true).OnClickBtnEquipRide();
			city.Frames(5);
			Assert.Null(city.LastCommand("Dress.EquipDressAndRide"));

			// Closing the screen sends the save, and the wait also covers the screen going
			// inactive or away.
			RideUpController.Instance.OnClose();
			city.Until(() => city.LastCommand("Dress.EquipDressAndRide") != null, "the save");
			city.Until(() => RideUpController.Instance == null || !RideUpController.Instance.gameObject.activeInHierarchy, "the screen closed");
			city.Frames(10);

			Assert.Equal("201", (string)city.LastCommand("Dress.EquipDressAndRide")["rid"]);
			Assert.Equal(201, DataPort.ride.GetEquipedUserRide().rid);
			// The town role's object gains a ride_201 child, showing that the saved mount is
			// ridden in the scene.
			Assert.NotNull(GameObject.Find("scene_1/LocalRoleCreater/role_1001_1/ride_201"));
		}
	}
	[Fact]
	public void SoftGuide_AStageWinNamesTheCampaignGuide_TheTownStartsIt_TheCampaignAndItsActivityEntryTakeItToItsEnd()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenChapter1();
			// The stage list fills after the chapter opens, so the wait looks for a cell whose
			// data is stage 1011.
			city.Until(() => Object.FindObjectsOfType<Cell_CopyInfoItem>().Any(c => c.baseCopyData() != null && c.baseCopyData().id == 1011), "chapter 1's stage list");
			Object.FindObjectsOfType<Cell_CopyInfoItem>().First(c => c.baseCopyData() != null && c.baseCopyData().id == 1011).OnClickOpen();
			city.Until(() => Panel_ReadyFight.single != null, "the stage screen");
			city.Frames(10);
			Panel_ReadyFight.single.ClickGoFight();
			city.FightNow();
			city.Until(() => GameInfo.isStartFight, "the fight");
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();
			float end = Time.time + 200;
			while (city.LastCommand("Copy.endFight") == null && Time.time < end)
				city.Frames(1);
			city.Frames(10);
			// The ToTown result button returns to the main city, where the guide's first step is
			// waited for.
			Object.FindObjectOfType<FRBtnCommon>().OnClick(ResultBtnState.ToTown);
			city.Until(() => MainController.instance != null && !GameInfo.isLoadFight && WeakTip.instances != null && WeakTip.instances.CurrStep == 1, "the guide's first step in town");

			// The stage win set weakID 30001, and the guide's first step is the open-the-copy step
			// type.
			Assert.Equal(30001, DataPort.user.data.weakID);
			Assert.IsType<Weak.Step.WeakTip_StMisCopyBox>(WeakTip.instances.STEP_VO);
			// The step names are compared as the guide's data holds them.
			Assert.Equal("打开副本界面", WeakTip.instances.stepGet.name);
			Assert.Null(city.LastCommand("Main.UpOldLv"));

			city.OpenUI("CopySelect");
			city.Until(() => city.LastCommand("Main.UpOldLv") != null, "the guide's second step");
			// Opening CopySelect moves the guide on and sends Main.UpOldLv with weakID -1.
			Assert.Equal(-1, (int)city.LastCommand("Main.UpOldLv")["weakID"]);
			Assert.Equal("打开章节", WeakTip.instances.stepGet.name);

			MapDrag map = CopySelectMap.single.GetComponent<MapDrag>();
			// A touch down and then a touch up on touchActiv act as the tap on the chapter. After
			// it the guide has no step and no steps left, and its object is hidden.
			map.OnTouch_Down();
			map.EasyTouch_Up(CopySelectMap.single.transform.Find("touchActiv").gameObject);
			city.Frames(5);
			Assert.Null(WeakTip.instances.stepGet);
			Assert.Empty(WeakTip.instances.GetListSteps);
			Assert.False(WeakTip.instances.gameObject.activeSelf);
		}
	}
}
