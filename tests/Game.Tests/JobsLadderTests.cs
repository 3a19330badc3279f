/*
 * Ladder, shop and stage jobs, each in a fresh MainCity: the ladder's records, rules, opponent
 * card and challenge, the silver and arena shops, an event stage and a campaign chapter's stages.
 * Each test opens a screen by name with OpenUI and finds its panel with Panel<T> or
 * FindObjectsOfType. It then calls the handler a button would call, waits on the dump from
 * Screen() and checks the command LastCommand recorded under its name. Where an expected text
 * spans lines, the string holds the dump's newlines and indentation, so it also fixes which labels
 * sit next to each other.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static MainCity;

[Collection("engine")]
public class JobsLadderTests
{
	[Fact]
	public void LadderRecords_TheRecordsButtonListsThePastLadderFights()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			Panel<LadderController>().OnClickBtnBattleRecord();
			// The records button sends Ladder.getRecord, and the record rows are awaited after it.
			city.Until(() => city.LastCommand("Ladder.getRecord") != null, "Ladder.getRecord");
			city.Until(() => city.Screen().Contains("playerName \"Slayer\""), "the records");

			// Only cells holding a vo count, since cells without one show no record.
			Assert.Equal(2, Object.FindObjectsOfType<LadderFightRecord>().Count(r => r.vo != null));
			// The newline and spaces follow the dump's indentation, which ties the rival's level
			// and fight power to the same row.
			Assert.Contains("playerName \"Rival\"\n          lvText \"Lv.11\"\n          fight \"900\"", city.Screen());
		}
	}

	[Fact]
	public void LadderPlayerCard_TappingAnOpponentShowsThatPlayersCard()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			// The first challenge cell that holds an opponent; empty cells have no Vo.
			LadderPlayerChallenge rival = Object.FindObjectsOfType<LadderPlayerChallenge>().First(c => c.Vo != null);
			CommonCell portrait = rival.GetComponentInChildren<CommonCell>();
			// A PointerEventData built with no event system is enough for the portrait's click
			// handler.
			portrait.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Until(() => Panel<TipUserInfo>() != null, "the player's card");
			city.Frames(5);

			Assert.Equal("20001", city.LastCommand("Chat.GetChatPlayerData")["ouid"].ToString());
			Assert.Contains("TipUserInfo\n    pets0", city.Screen());
			Assert.Contains("txtLv \"L10\"", city.Screen());
			Assert.Contains("txtName \"Rival\"\n    txtFight \"900\"", city.Screen());
		}
	}

	[Fact]
	public void LadderChallenge_ChallengingAnOpponentGoesIntoTheLadderFight()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			Object.FindObjectsOfType<LadderPlayerChallenge>().First(c => c.Vo != null).challenge();
			city.FightNow();
			city.Until(() => Player.Find("FightUI") != null, "the fight scene");
			city.Frames(5);

			// The puid sent in Ladder.ReadyFight is the same opponent id that the card test
			// fetches.
			Assert.Equal("20001", city.LastCommand("Ladder.ReadyFight")["puid"].ToString());
			Assert.Contains("topLadder", city.Screen());
		}
	}

	[Fact]
	public void SilverShop_ItsStockComesFromTheServer_ARestockBeyondTheSparIsRefused()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Exchange");
			Exchange shop = Panel<Exchange>();
			shop.ListChoose("silver");
			city.Until(() => city.Screen().Contains("silverCell(Clone)"), "the silver shop's stock");
			// The stock comes from Exchange.GetInitData sent with type silver.
			Assert.Equal("silver", city.LastCommand("Exchange.GetInitData")["type"].ToString());
			Assert.Contains("itemName \"Gold box\"", city.Screen());

			// A restock the player cannot pay for is refused on the client, so the last
			// GetInitData is still the plain fetch with refresh 0.
			shop.Refresh("silver");
			city.Frames(2);
			Assert.Contains("txtContent \"Not enough diamonds to restock\"", city.Screen());
			Assert.Equal("0", city.LastCommand("Exchange.GetInitData")["refresh"].ToString());
		}
	}

	[Fact]
	public void ArenaShop_OpensFromTheLadder_ARestockAsksTheServerForNewStock()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			Panel<LadderController>().OnClickBtnShop();
			city.Until(() => city.Screen().Contains("ladderCell(Clone)"), "the arena shop's stock");
			Assert.Equal("ladder", city.LastCommand("Exchange.GetInitData")["type"].ToString());

			// Here the restock goes through, and the last GetInitData carries refresh 1.
			Panel<Exchange>().Refresh("ladder");
			city.Until(() => city.Screen().Contains("txtContent \"Restocked\""), "the restocked tip");
			Assert.Equal("1", city.LastCommand("Exchange.GetInitData")["refresh"].ToString());
		}
	}

	[Fact]
	public void EventStages_TheThievesEntryListsItsStage_ASweepIsRefused_TheFightGoesToTheServer()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("CopyActivPanel");
			Object.FindObjectsOfType<Cell_ActivNormal>().First().onClick();
			city.Until(() => Panel<Cell_CopyActivInfoItem>() != null && city.Screen().Contains("txt_title \"Goblin thief\""), "the thieves' stage list");

			// First picks the first item active in the hierarchy, which passes over hidden list
			// cells.
			Object.FindObjectsOfType<Cell_CopyActivInfoItem>().First(c => c.gameObject.activeInHierarchy).OnClickOpen();
			city.Until(() => Panel<Panel_ReadyFightAct>() != null && city.Screen().Contains("txt_action \"6\""), "the stage's fight preparation");
			// Sweeping an event stage is refused with a tip, and the fight button is pressed next.
			Panel<Panel_ReadyFightAct>().ClickSweep();
			city.Frames(2);
			Assert.Contains("txtContent \"Event stages cannot be swept\"", city.Screen());

			Panel<Panel_ReadyFightAct>().OnClickFight();
			city.Until(() => Player.Find("FightUI") != null, "the fight scene");
			Assert.Equal(3011, (int)city.LastCommand("CopyActivity.goFight")["cid"]);
		}
	}

	[Fact]
	public void LadderRules_ShowTheRewardTheRankKeepsAndEachRangesReward()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Ladder");
			Panel<LadderController>().OnClickBtnRule();
			city.Until(() => Panel<LadderInstructionCell>() != null, "the rules");
			city.Frames(5);

			// One string spans four labels and their indentation, so the daily reward and the best
			// rank must appear in this order in the dump.
			Assert.Contains("textKeepRank \"Keep a rank from 101 to 500 to get daily:\"\n          textHonor \"X30\"\n          textSpar \"X20\"\n          textHistroyRank \"Best rank: 100\"", city.Screen());
			Assert.Contains("rank \"Ranks 2-100\"\n              sparNum \"x100\"", city.Screen());
		}
	}

	[Fact]
	public void CampaignStages_AChaptersListRefusesItsEmptyEliteTab_AStageOpensItsScreen()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenChapter1();
			city.Until(() => city.Screen().Contains("txt_star1 \"Stars needed: 3\""), "chapter 1's stages");

			// Panel_CopyList is reached by its path under UIViewManager, not by type.
			Panel_CopyList stages = Player.Find("UIViewManager/Panel_CopyList").GetComponent<Panel_CopyList>();
			stages.OnClickElite();
			city.Frames(2);
			Assert.Contains("txtContent \"This chapter has no such stages yet\"", city.Screen());

			// baseCopyData is checked for null before its id is compared; First throws if no cell
			// holds stage 1011.
			stages.GetComponentsInChildren<Cell_CopyInfoItem>().First(c => c.baseCopyData() != null && c.baseCopyData().id == 1011).OnClickOpen();
			city.Until(() => Panel<Panel_ReadyFight>() != null, "the stage screen");
			city.Frames(5);
			Assert.Contains("txt_action \"6\"", city.Screen());
			Assert.Contains("missionTip\n            txt_title \"Forest edge\"", city.Screen());
		}
	}
}
