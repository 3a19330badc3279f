using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Hero view from the main city and the gear its hero wears: the view shows the main role on its slot
/// with its worn gear, and a worn piece's panel takes it off.
/// </summary>
[Collection("engine")]
public class JobsWearTests
{
	static string Slot(HeroController hero, int i)
	{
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
			Assert.Equal(new[] { "L30", null, "L40", "L3", null, null }, Enumerable.Range(0, 6).Select(i => Slot(hero, i)).ToArray());
			Assert.Contains("txtContent \"点击角色进行培养\"", city.Screen());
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
			Assert.Equal(4, (int)city.LastCommand("Equip.unEquip")["eid"]);
			city.Until(() => Slot(hero, 0) == null, "the shield's slot emptying");
			Assert.Equal("L40", Slot(hero, 2));
			Assert.Contains(DataPort.equip.GetUserEquipList(0), e => e.id == 4);
		}
	}
}
