/*
 * Opens the Hero view and works the gear in the main role's first slot. It checks which of the six
 * slots hold gear and at what level, swaps the worn piece for the one in the bag, and takes a
 * piece off. Slot reads a slot's level text, or null when the slot has no cell. Both gear tests
 * reach the worn piece's panel by clicking the first slot's cell.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Hero view from the main city and the gear its hero wears: the view shows the main role on its slot
/// with its worn gear; a worn piece's panel swaps it for one from the bag, or takes it off.
/// </summary>
[Collection("engine")]
public class JobsWearTests
{
	static string Slot(HeroController hero, int i)
	{
		// GetComponentInChildren gives null for an empty slot, and Slot turns that into null
		// instead of throwing.
		CommonCell cell = hero.transform.Find("equipsTrans" + i).GetComponentInChildren<CommonCell>();
		return cell == null ? null : cell.transform.Find("txtLv").GetComponent<Text>().text;
	}

	[Fact]
	public void HeroView_ShowsTheMainRoleOnItsSlotWithItsWornGear()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Hero");
			HeroController hero = Object.FindObjectOfType<HeroController>();
			Assert.NotNull(hero.transform.Find("followTargets0").GetComponentInChildren<HeroModel>());
			// Slots 0, 2 and 3 hold gear at levels 30, 40 and 3, and the others are empty.
			Assert.Equal(new[] { "L30", null, "L40", "L3", null, null }, Enumerable.Range(0, 6).Select(i => Slot(hero, i)).ToArray());
			Assert.Contains("txtContent \"点击角色进行培养\"", city.Screen());
		}
	}

	[Fact]
	public void Wear_TheBagShieldFromTheWornShieldsList_ThePanelShowsItWorn()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Hero");
			HeroController hero = Object.FindObjectOfType<HeroController>();
			// A PointerEventData with no EventSystem is enough to drive the cell's click handler
			// directly.
			hero.transform.Find("equipsTrans0").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Frames(10);
			EquipUpgradeController panel = Object.FindObjectOfType<EquipUpgradeController>();
			panel.OnChangeClick();
			city.Until(() => Object.FindObjectsOfType<EquipListCell>().Any(c => c.name == "prefabCell(Clone)"), "the shields' list");
			// the list's opening transition ends
			city.Frames(30);
			// Single proves the list offers exactly one piece.
			EquipListCell cell = Object.FindObjectsOfType<EquipListCell>().Single(c => c.name == "prefabCell(Clone)");
			Assert.Equal(2, ((User_equip)cell.Data).id);
			cell.OnEquipClick();
			city.Until(() => city.LastCommand("Equip.equip") != null, "Equip.equip");
			// The slot opened was equipsTrans0, yet the request sends position 1.
			Assert.Equal(1, (int)city.LastCommand("Equip.equip")["position"]);
			Assert.Equal(2, (int)city.LastCommand("Equip.equip")["eids"]);
			// The check is activeInHierarchy, so a list that is hidden rather than destroyed also
			// counts as closed.
			city.Until(() => Object.FindObjectsOfType<EquipListController>().All(c => !c.gameObject.activeInHierarchy), "the list closing");
			// The panel now shows the new piece's level 1 where the old piece showed 30.
			Assert.Equal("L1", panel.transform.Find("txtsLv0").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void TakeOff_TheWornShieldGoesBackToTheBag_ItsSlotEmpties()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Hero");
			HeroController hero = Object.FindObjectOfType<HeroController>();
			hero.transform.Find("equipsTrans0").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Frames(10);
			Object.FindObjectOfType<EquipUpgradeController>().OnUnequipClick();
			city.Until(() => city.LastCommand("Equip.unEquip") != null, "Equip.unEquip");
			// eid 4 is the piece worn in slot 0.
			Assert.Equal(4, (int)city.LastCommand("Equip.unEquip")["eid"]);
			city.Until(() => Slot(hero, 0) == null, "the shield's slot emptying");
			// The other worn pieces are untouched.
			Assert.Equal("L40", Slot(hero, 2));
			// The piece taken off, id 4, is back in the list that GetUserEquipList(0) returns.
			Assert.Contains(DataPort.equip.GetUserEquipList(0), e => e.id == 4);
		}
	}
}
