/*
 * Opens the monster-card collection and checks three jobs that change its counts: activating a
 * card group, a free refresh of the chapter's stage and breaking down a held card. Each case waits
 * for the collection's data, acts through the component's handler, and then checks the command's
 * arguments and the rows the reply redraws.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The monster-card collection from the main city: the panel opens through MainController.OpenUI
/// and asks Monster.open; a card group's button sends Monster.upGroup.
/// </summary>
[Collection("engine")]
public class JobsCardsTests
{
	[Fact]
	public void MonsterCards_ShowTheChaptersGroupsAndHeldCards_ThenActivateTheGroupThePlayerHoldsEnoughCardsFor()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			// The groups are drawn from the Monster.open reply, so that command is waited for
			// before the counts are read.
			city.Until(() => city.LastCommand("Monster.open") != null, "Monster.open");
			city.Until(() => city.Screen().Contains("txt_currActiv \"Active 0/2\""), "the chapter's groups");
			Assert.Contains("txt_title2 \"Green Woods Collection\"", city.Screen());
			Assert.Contains("txt_numMy \"<color=#ff0000>1/5</color>\"", city.Screen());

			// Cells with no data return null from getVo, so they are skipped before matching group
			// 9601.
			MonsterCard.MonsterCard_Cell pair = Object.FindObjectsOfType<MonsterCard.MonsterCard_Cell>().First(c => c.getVo() != null && c.getVo().dataVoCurr.id == 9601);
			pair.onClickLvUp();
			city.Until(() => city.Screen().Contains("txtContent \"Activate succeeded\""), "the activation");

			Assert.Equal(9601, (int)city.LastCommand("Monster.upGroup")["groupid"]);
			Assert.Contains("txt_currActiv \"Active 1/2\"", city.Screen());
			// The expected text follows the dump's layout: the next property's line comes right
			// after with that indentation, so the match depends on the order of the two texts.
			Assert.Contains("txt_currProperty \"Woodland Pair Lv.1\"\n          txt_nextProperty \"Next level Hero attack +20\"", city.Screen());
		}
	}

	[Fact]
	public void MonsterCards_AFreeRefreshOfTheChaptersStage_ShowsTheNewStageAndOneFreeRefreshFewer()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			city.Until(() => city.Screen().Contains("txt_refreshFree \"Free refreshes 5/5\""), "the chapter's stage");

			Object.FindObjectOfType<MonsterPanelTopCell>().onClickRefresh();
			city.Until(() => city.Screen().Contains("txt_refreshFree \"Free refreshes 4/5\""), "the refresh");

			Assert.Equal(1, (int)city.LastCommand("Monster.refreshCopy")["chapter"]);
			Assert.Contains("txt_title \"Bat Roost <color=#ffeb8d>Elite</color>\"", city.Screen());
		}
	}

	[Fact]
	public void MonsterCards_BreakDownAHeldCard_TheGroupsRowThenShowsOneSlimeFewer()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MonsterCard");
			city.Until(() => city.Screen().Contains("txt_numMy \"<color=#00ff00>2/2</color>\""), "the held cards");
			// The info panel is opened directly in the front-top container with the base monster
			// 9601.
			MainController.OpenUI("MonsterInfo", MainController.ContainerFrontTop, DataPort.monsterC.listBaseMonster.Find(m => m.id == 9601), true);
			city.Until(() => city.Screen().Contains("txt_num \"Owned: 2\""), "the Slime's info");
			Object.FindObjectOfType<MonsterInfo>().onClickDisassembly();
			city.Until(() => Object.FindObjectOfType<MonsterDisassembly>() != null, "the break-down panel");
			city.Frames(5);

			Object.FindObjectOfType<MonsterDisassembly>().onClickDisassembly();
			// Breaking down one card turns the row from green 2/2 to red 1/2, and the panel shows
			// +2 gained.
			city.Until(() => city.Screen().Contains("txt_numMy \"<color=#ff0000>1/2</color>\""), "the break-down");

			Assert.Equal(9601, (int)city.LastCommand("Monster.decompose")["mid"]);
			Assert.Equal(1, (int)city.LastCommand("Monster.decompose")["num"]);
			Assert.Contains("txt_DisaNum \"+2\"", city.Screen());
		}
	}
}
