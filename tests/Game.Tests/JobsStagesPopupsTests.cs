/*
 * Six scenarios, each in a fresh MainCity that is disposed when the test ends: a maid stroke, a
 * boar stage fight, a source stage reached from a bag item, the gem warning in the forge, the
 * turntable's prize list, and a mission claim that unlocks a feature. Each test reaches its panel
 * in one of three ways: opening it by name, typing console commands ("call", "touch") at scene
 * paths, or calling a panel's handler directly. It then waits with Until for screen text, game
 * state or a command to appear in LastCommand, and asserts on that command's fields. Sharing the
 * "engine" collection keeps these tests from running in parallel with the other engine tests.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static MainCity;
using Object = UnityEngine.Object;

/// <summary>
/// The maid's head stroked, the boar stage's own fight, a source stage reached from an item's sources, the
/// warning before gear holding a gem is used, the turntable's prize list and the feature-unlocked popup of a
/// claimed mission, from the main city.
/// </summary>
[Collection("engine")]
public class JobsStagesPopupsTests
{
	/// <summary>
	/// The touch goes to a path under maid_1(Clone), so the test first waits for the model clone to
	/// exist. A touch sent earlier would find no head to stroke.
	/// </summary>
	[Fact]
	public void MaidStroke_AFingerDrawnOverTheHeadFillsTheMeter_MaidAddGoodWillType0_ThenTheStrokesLeft()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MaidLive2D");
			city.Until(() => city.Screen().Contains("maid_1(Clone)"), "the maid's model");
			city.Type("touch MainController/m_ContainerNormal/MaidLive2D/maid/live2dCont/maid_1(Clone)/head 0 -120 2");
			// The stroke's effect is checked on the command's fields, type 0 and mid 1. The
			// strokes-left and meter texts are checked only after that command has been seen.
			city.Until(() => city.LastCommand("Maid.AddGoodWill") != null, "Maid.AddGoodWill");
			Assert.Equal(0, (int)city.LastCommand("Maid.AddGoodWill")["type"]);
			Assert.Equal(1, (int)city.LastCommand("Maid.AddGoodWill")["mid"]);
			// This tip text changes only after the stroke is handled, so it is waited for. The
			// meter text is then read once, with no wait.
			city.Until(() => city.Screen().Contains("txt_tipTop \"Strokes left today: 2/3\""), "the strokes left");
			Assert.Contains("txt_slide \"10/100\"", city.Screen());
		}
	}

	[Fact]
	public void BoarFight_FightNow_CopyActivityGoFight_OnAutoToAWin_TheResultShowsTheExpAndGold()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("CopyActivList_boar");
			// The [1] index picks the second cloned cell in the activity list, and its OnClickOpen
			// opens the boar stage's fight preparation. The wait that follows confirms it by the
			// attempts text.
			city.Type("call MainController/m_ContainerTop/CopyActivList_boar/view/cellRes(Clone)[1] Cell_CopyActivInfoItem_boar.OnClickOpen");
			city.Until(() => city.Screen().Contains("txt_sweep \"Attempts left today: 3\""), "the boar stage's fight preparation");
			Panel<Panel_ReadyFightAct_boar>().OnClickFight();
			city.FightNow();
			// The goFight command's cid is checked only once the fight has started.
			city.Until(() => GameInfo.isStartFight, "the fight");
			Assert.Equal(79001, (int)city.LastCommand("CopyActivity.goFight")["cid"]);
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			// FightToItsEnd returns the data of the endFight command sent when the fight ends.
			JsonData sent = city.FightToItsEnd("CopyActivity.endFight", 200);
			// cid and win are compared through ToString, so the checks hold whether the JSON
			// carries them as numbers or as strings.
			Assert.Equal("79001", sent["cid"].ToString());
			Assert.Equal("1", sent["win"].ToString());
			city.Until(() => city.Screen().Contains("txtExpGet \"60\""), "the result's exp");
			Assert.Contains("FRTipWin", city.Screen());
		}
	}

	[Fact]
	public void ItemSourceStage_ANotReachedStageSaysSo_AnOpenOneOpensItsFightPreparation()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Bag");
			// Two commands run in order: the first switches the bag to its material tab, and the
			// second clicks the first item cell there, which opens the item's tip.
			city.Type("call MainController/m_ContainerTop/Bag Panel_Bag.OnClickMaterial",
				"call MainController/m_ContainerTop/Bag/tbView/cellResources(Clone)/conts1/cont/CommonCell(Clone) CommonCell.OnPointerClick MainController/m_ContainerTop/Bag/tbView/cellResources(Clone)/conts1/cont/CommonCell(Clone)");
			city.Until(() => Panel<TipUseGet>() != null, "the rise stone's tip");
			Panel<TipUseGet>().ClickGet();
			// Only objects whose names end in "(Clone)" are counted, so the wait ends when exactly
			// the two listed stages exist. Any other GetWayCellToCopyBtn is not counted.
			city.Until(() => Object.FindObjectsOfType<GetWayCellToCopyBtn>().Count(c => c.name.EndsWith("(Clone)")) == 2, "the stages it drops from");

			GetWayCellToCopyBtn[] stages = Object.FindObjectsOfType<GetWayCellToCopyBtn>().Where(c => c.name.EndsWith("(Clone)")).ToArray();
			GetWayCellToCopyBtn hill = stages.First(c => Text(c, "txt_name") == "Hill road-Normal");
			// Hill road is not reached yet. Its click shows the not-open tip and opens no stage,
			// so Copy.single stays null.
			hill.onClickTo();
			city.Frames(2);
			Assert.Contains("txtContent \"This stage is not open yet\"", city.Screen());
			Assert.Null(Copy.single);

			stages.First(c => Text(c, "txt_name") == "Forest edge-Normal").onClickTo();
			// Forest edge is open, so its click creates Copy.single and opens the fight
			// preparation titled with the stage's name. After that, the sources list closes.
			city.Until(() => Panel_ReadyFight.single != null && city.Screen().Contains("txt_title \"Forest edge\""), "the stage's fight preparation");
			Assert.NotNull(Copy.single);
			city.Until(() => !city.Screen().Contains("cellToCopyRes(Clone)"), "the sources to close");
		}
	}

	[Fact]
	public void ForgeGemWarning_TheDecomposeOfGearHoldingASapphireWarnsFirst_ItsConfirmSendsCompositeDecomposite()
	{
		using (MainCity city = new MainCity("jeweler"))
		{
			// as the top bar's silver button opens it, on the decompose page; the view's state events call the controller
			city.OpenUI("Forge", ForgeOpen.DECOMPOSE);
			Panel<ForgeController>().CallBeforeEnterState();
			Panel<ForgeController>().CallAfterEnterState();
			// The 30 frames let the decompose page fill its list before the one-click add picks
			// the gear to decompose.
			city.Frames(30);
			Panel<ForgeDecomposeController>().OnClickOneAdd();
			Panel<ForgeDecomposeController>().OnClickOpenConfirmUI();
			city.Until(() => Panel<TipForgeDecomposeConfirmController>() != null, "the decompose question");
			city.Frames(30);
			Panel<TipForgeDecomposeConfirmController>().OnClickConfirm();
			// Confirming the decompose question does not send the decompose at once. The piece
			// holding gem 9901 brings up the gem warning first, which is why no
			// Composite.Decomposite has been sent yet.
			city.Until(() => Panel<TipStoneConfirmController>() != null, "the gem warning");

			Assert.Equal(9901, Panel<TipStoneConfirmController>().Data.gemData.Single().gid);
			Assert.Null(city.LastCommand("Composite.Decomposite"));

			Panel<TipStoneConfirmController>().OnClickConfirm();
			city.Until(() => city.LastCommand("Composite.Decomposite") != null, "Composite.Decomposite");
			// The warning's confirm is what sends the command. Its "sub" field names both selected
			// pieces.
			Assert.Equal("ue_1:1,ue_2:1", (string)city.LastCommand("Composite.Decomposite")["sub"]);
			city.Until(() => city.Screen().Contains("txtName \"Refine dust x4\""), "the dust it gives");
		}
	}

	[Fact]
	public void TurntablePrizes_TheListGroupsThePrizesByQuality_TheHighestFirst()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ActivityYY");
			city.Type("call MainController/m_ContainerNormal/ActivityYY/tbView/prefabCell(Clone)[4] ActivityYYCell.OnClickPanel");
			// Both the panel and the Plan.initBetting command are waited for, and five more frames
			// pass before the prize list is opened.
			city.Until(() => Panel<ActivTurnDisc>() != null && city.LastCommand("Plan.initBetting") != null, "the turntable");
			city.Frames(5);
			Panel<ActivTurnDisc>().onClickAwardList();
			city.Until(() => city.Screen().Contains("txt_name \"Exp bottle\""), "the prize list");

			string screen = city.Screen();
			// The order is checked through string positions. For example, with the blue header at
			// 100 and the green one at 400, a Rise stone at 250 falls in the blue group, and Gold
			// must come after 400. A missing text gives -1, which fails every check, since blue
			// must be at least 0.
			int blue = screen.IndexOf("txt_title \"蓝 quality\"");
			int green = screen.IndexOf("txt_title \"绿 quality\"");
			Assert.True(blue >= 0 && green > blue, screen);
			Assert.True(screen.IndexOf("txt_name \"Rise stone\"") > blue && screen.IndexOf("txt_name \"Rise stone\"") < green, screen);
			Assert.True(screen.IndexOf("txt_name \"Gold\"") > green, screen);
		}
	}

	[Fact]
	public void MissionClaimFeature_TheClaimRecordedShowsTheFeatureItOpens_ItsCloseWalksOnToTheNextMission()
	{
		using (MainCity city = new MainCity("pioneer"))
		{
			city.Type("call MainController MainController.OnClickMainMission MainController/btnMission");
			city.Until(() => Panel<NpcTalkV2>() != null, "the mission's talk");
			// Two Next clicks step through the talk, and the end cell's button claims the mission.
			city.Type("call MainController/m_ContainerTop/NpcTalkV2 NpcTalkV2.OnClickNext",
				"call MainController/m_ContainerTop/NpcTalkV2 NpcTalkV2.OnClickNext",
				"call MainController/m_ContainerTop/NpcTalkV2/endCell NpcTalkEndCell.onClickBtn");
			city.Until(() => Panel<TipOpenFunc>() != null && city.Screen().Contains("txt_name \"Limited summon\""), "the feature-unlocked popup");
			Assert.Equal(9201, (int)city.LastCommand("Mission.GetMissionAward")["mid"]);
			Assert.True(OpenFunc.IsOpen(BtnFuncCellType.z限时召唤));

			// animPlayComp is called first, as the end of the popup's animation would call it, and
			// only then Close. Closing walks on to the next mission's talk.
			Panel<TipOpenFunc>().animPlayComp();
			Panel<TipOpenFunc>().OnClickClose();
			city.Until(() => city.Screen().Contains("txtTalk \"Well met, Player. The guard needs more hands on patrol.\""), "the next mission's talk");
		}
	}
}
