/*
 * Plays three kinds of fight from the panel that starts them through to the command that ends
 * them. Each test calls the handlers a player's taps would call, waits for GameInfo.isStartFight,
 * then lets FightToItsEnd run the fight and hand back the body sent under the named end command.
 * The asserts check that body's fields first, then the result panel's text in city.Screen(), then
 * the client stores the server's reply has updated.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static MainCity;

/// <summary>
/// Fights played to their end: the ladder challenge (a PvP fight, fought on auto), an event stage and a tower layer; the
/// end each sends the server and the result panel filled from its reply.
/// </summary>
[Collection("engine")]
public class JobsFightEndTests
{
	[Fact]
	public void LadderChallenge_ThePvpFightIsFoughtOnAuto_TheWinGoesToTheServer_TheResultShowsTheNewRank()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			// Cells whose Vo is still null hold no opponent, so the first cell with data is
			// challenged; First throws if no cell has data yet.
			Object.FindObjectsOfType<LadderPlayerChallenge>().First(c => c.Vo != null).challenge();
			city.FightNow();
			city.Until(() => GameInfo.isStartFight, "the ladder fight");
			// The fight type is checked before the fight runs, so a wrong kind of fight fails here
			// and not later as a missing Ladder.fightEnd.
			Assert.True(GameInfo.fightSType.isLadder);

			// no auto button to press: a PvP fight's is locked on
			JsonData sent = city.FightToItsEnd("Ladder.fightEnd", 120);
			Assert.Equal("20001", sent["puid"].ToString());
			Assert.Equal(1, (int)sent["isWin"]);
			// The whole rank string must match, colour tag included: the rank 110 with its rise of
			// 10, next to a best rank of 100.
			city.Until(() => city.Screen().Contains("txtCurRank \"Arena rank: 110(<color=red>↑10</color>)\""), "the result panel");
			Assert.Contains("FRTipWin(Clone)", city.Screen());
			Assert.Contains("txtBestRank \"Best rank: 100\"", city.Screen());
		}
	}

	[Fact]
	public void EventStage_TheThievesAreBeaten_CopyActivityEndFight_TheResultShowsTheRepliesExperience()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("CopyActivPanel");
			Object.FindObjectsOfType<Cell_ActivNormal>().First().onClick();
			city.Until(() => Panel<Cell_CopyActivInfoItem>() != null && city.Screen().Contains("txt_title \"Goblin thief\""), "the thieves' stage list");
			// Only an info cell active in the hierarchy is opened; inactive cells of the same type
			// are skipped.
			Object.FindObjectsOfType<Cell_CopyActivInfoItem>().First(c => c.gameObject.activeInHierarchy).OnClickOpen();
			city.Until(() => Panel<Panel_ReadyFightAct>() != null && city.Screen().Contains("txt_action \"6\""), "the stage's fight preparation");
			Panel<Panel_ReadyFightAct>().OnClickFight();
			city.Until(() => GameInfo.isStartFight, "the fight");
			// Unlike the ladder fight, this fight needs auto switched on before FightToItsEnd can
			// play it out.
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			JsonData sent = city.FightToItsEnd("CopyActivity.endFight", 120);
			Assert.Equal("3011", sent["cid"].ToString());
			// win is compared as text through ToString, while the ladder's isWin was read as an
			// int.
			Assert.Equal("1", sent["win"].ToString());
			// The event stage ends only through CopyActivity.endFight, so the ordinary stage's
			// Copy.endFight must never have been sent.
			Assert.Null(city.LastCommand("Copy.endFight"));
			city.Until(() => city.Screen().Contains("txtExpGet \"40\""), "the result panel");
			Assert.Contains("FRTipWin(Clone)", city.Screen());
			Assert.Equal(5300, DataPort.user.data.gold);
		}
	}

	[Fact]
	public void TowerFight_TheLayerIsWon_TowerEndFightWithTheTeamsHealth_TheResultCountsDownToTheNextLayer()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("TowerPanel");
			city.Until(() => TowerPanel.instance != null && city.LastCommand("Tower.Open") != null, "the tower");
			city.Frames(10);
			TowerPanel.instance.OnClickFight();
			// The picker is ready once exactly three hero cells exist; each of them is then put
			// into the formation.
			city.Until(() => Object.FindObjectsOfType<TowerUI.TowerCellPet>().Length == 3, "the team's picker");
			foreach (TowerUI.TowerCellPet cell in Object.FindObjectsOfType<TowerUI.TowerCellPet>())
				cell.onClickUpFormat();
			city.Frames(2);
			Object.FindObjectOfType<TowerUI.TowerFormation>().onClickFight();
			city.Until(() => GameInfo.isStartFight, "the tower's fight");
			Camera.main.GetComponent<FightEntrance>().OnClickAuto();

			JsonData sent = city.FightToItsEnd("Tower.EndFight", 120);
			Assert.True((bool)sent["isWin"]);
			Assert.Equal(7, (int)sent["towerid"]);
			// The three pid fields are read and sorted before comparing, so 1001, 9501 and 9502
			// pass in whatever slots the team was placed.
			Assert.Equal(new[] { 1001, 9501, 9502 }, new[] { "pid1", "pid2", "pid3" }.Select(p => (int)sent[p]).OrderBy(p => p));
			// the next layer on its own (the tower panel's toggle, on unless turned off): the result counts down to it
			city.Until(() => city.Screen().Contains("txtTip \"Next layer in "), "the result's countdown");
			Assert.Contains("txtExpGet \"30\"", city.Screen());
			// Winning towerid 7 moves the current layer on to 8.
			Assert.Equal(8, DataPort.tower.getCurrLayer().layer);
		}
	}
}
