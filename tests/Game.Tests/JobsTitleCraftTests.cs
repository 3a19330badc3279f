/*
 * Runs three checks. The ranger account's two unseen titles are shown one tip after another, the
 * new-server prize table lists each ranking with its prize rows, and the recommended boots are
 * crafted from a worn piece's list. Each test has its own MainCity, disposed when the test ends,
 * and reads labels through MainCity.Text.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The title-obtained tip (as the account ranger, who holds two titles it has not yet seen, and 12 Wind
/// boots shards); the new-server rankings' prize table; crafting the recommended gear from a worn piece's list.
/// </summary>
[Collection("engine")]
public class JobsTitleCraftTests
{
	[Fact]
	public void TitlePopup_UnseenTitles_ShowOneAfterAnother()
	{
		using (MainCity city = new MainCity("ranger"))
		{
			// The first title's tip shows without any click. Closing it brings up the next title's
			// tip.
			city.Until(() => city.Screen().Contains("text_title \"Valiant\""), "the first title's tip");
			Object.FindObjectOfType<TitleReceiveController>().OnClickClose();
			city.Until(() => city.Screen().Contains("text_title \"Treasure king\""), "the next title's tip");
			// After one tip is closed, two of the account's titles still have isGet 0.
			Assert.Equal(2, DataPort.title.user_title_manager.ListUserTitleData.FindAll(t => t.isGet == 0).Count);
		}
	}

	[Fact]
	public void RankAwards_ThePrizeTable_ListsEachRankingsPrizesAndTheSettlingTime()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("RankListAwardInfo");
			RankListAwardInfoController panel = MainCity.Panel<RankListAwardInfoController>();
			Assert.Equal("Rankings settle daily at 22:00:00", MainCity.Text(panel, "txt_time"));
			// a row per ranking, each with a prize row per rank of base_newrank_award
			RankListAwardInfoCell[] rows = panel.transform.Find("tableView").GetComponentsInChildren<RankListAwardInfoCell>();
			Assert.Equal(new[] { "战力排行", "等级排行", "竞技场排行" }, System.Array.ConvertAll(rows, r => MainCity.Text(r, "txt_title")));
			// The prize-row counts follow the rankings in order: 2, 2 and 1.
			Assert.Equal(new[] { 2, 2, 1 }, System.Array.ConvertAll(rows, r => r.transform.Find("container").childCount));
		}
	}

	[Fact]
	public void CraftRecommended_TheBootsListOffersTheWindBoots_TheirButtonCraftsThem()
	{
		using (MainCity city = new MainCity("ranger"))
		{
			city.OpenUI("Hero");
			HeroController hero = Object.FindObjectOfType<HeroController>();
			// The click on slot 3's cell opens its upgrade view, and its change button lists the
			// gear for that slot.
			hero.transform.Find("equipsTrans3").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Frames(10);
			Object.FindObjectOfType<EquipUpgradeController>().OnChangeClick();
			// The wait is for a cloned list cell named prefabCell(Clone).
			city.Until(() => Object.FindObjectsOfType<EquipListCell>().Any(c => c.name == "prefabCell(Clone)"), "the boots' list");
			EquipListCell cell = Object.FindObjectsOfType<EquipListCell>().First(c => c.name == "prefabCell(Clone)");
			Assert.Equal(95001, ((Base_equip)cell.Data).id);
			// 12 shards against the 10 needed, so the boots can be crafted.
			Assert.Equal("Shards：12/10", MainCity.Text(cell, "txtEquipHero"));
			cell.OnEquipClick();
			city.Until(() => city.LastCommand("Composite.SynthesisEquip") != null, "Composite.SynthesisEquip");
			// The craft sends iid 95002 at position 1. The listed cell's own id was 95001.
			Assert.Equal(95002, (int)city.LastCommand("Composite.SynthesisEquip")["iid"]);
			Assert.Equal(1, (int)city.LastCommand("Composite.SynthesisEquip")["position"]);
			city.Until(() => city.Screen().Contains("txtName \"Wind boots x1\""), "the reward tip");
		}
	}
}
