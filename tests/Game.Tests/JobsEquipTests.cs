/*
 * Each test opens a panel with MainCity.OpenUI and calls its handlers directly. It then reads the
 * last command sent with LastCommand, the data stores in DataPort, and the panel texts through the
 * Panel and Text helpers brought in by the static using. A refusal is checked two ways: a tip
 * appears on screen and no command is sent. Until waits for a reply to land, and Frames lets a
 * panel redraw.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Equipment, the new-server window's other tabs and artifact activation from the main city: each
/// panel opens as its main-city button opens it, and what its buttons call sends the command and
/// shows the result.
/// </summary>
[Collection("engine")]
public class JobsEquipTests
{
	[Fact]
	public void ArtifactActivation_AStarNotLitYetSendsNothing_ALitStarIsActivated()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("SuperEquip");
			// the activation panel made from its template
			SuperEquipActivity activity = Object.FindObjectsOfType<SuperEquipActivity>().First(a => a.name.EndsWith("(Clone)"));
			Transform stars = Panel<SuperEquipPoint>().transform;
			Assert.Equal("Activate", Text(activity, "txtActivity"));

			// the third star: nothing lights it yet
			stars.Find("points2").GetComponent<SuperEquipPointCell>().OnChangeToggle(true);
			activity.OnClickActivity();
			city.Frames(5);
			Assert.Equal("Not lit yet", Text(activity, "txtActivity"));
			// An unlit star is refused on the client: the label changes and no command goes out.
			Assert.Null(city.LastCommand("Artifact.add_artifact_spec"));

			stars.Find("points1").GetComponent<SuperEquipPointCell>().OnChangeToggle(true);
			activity.OnClickActivity();
			city.Until(() => city.LastCommand("Artifact.add_artifact_spec") != null, "Artifact.add_artifact_spec");
			// The first star goes out as num 1; once the reply lands, the store reports 2 for
			// GetActivityNum(1).
			Assert.Equal(1, (int)city.LastCommand("Artifact.add_artifact_spec")["num"]);
			city.Until(() => DataPort.artifact.GetActivityNum(1) == 2, "the star's activation");
			// The star is toggled again so the panel reads the updated store and relabels.
			stars.Find("points1").GetComponent<SuperEquipPointCell>().OnChangeToggle(true);
			Assert.Equal("Activated", Text(activity, "txtActivity"));
		}
	}
	[Fact]
	public void EquipStrengthen_NothingToFeedIsRefused_TheChosenGearLevelsUpTheWornBoots()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("EquipsStrengthen");
			EquipUpgradeStrengthenController strengthen = Panel<EquipUpgradeStrengthenController>();
			// The worn boots start at L3.
			Assert.Equal("L3", Text(strengthen, "txtsLv0"));
			strengthen.OnEquipLvUpClick(1);
			city.Frames(2);
			Assert.Contains("txtContent \"Choose the materials to feed it first\"", city.Screen());
			Assert.Null(city.LastCommand("Equip.UpdateLv"));

			// the two pieces in the bag, after the stone the list shows first
			EquipMaterialCell[] cells = Object.FindObjectsOfType<EquipMaterialCell>().Where(c => c.name == "prefabCell(Clone)").ToArray();
			// Only cells whose origin data is a User_equip are tapped, which skips the stone the
			// list shows first.
			foreach (EquipMaterialCell cell in cells.Where(c => c.Data.commonCellData.originData is User_equip))
				cell.GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			// With both pieces chosen, the level-up costs 200 gold.
			Assert.Equal("200", Text(strengthen, "txtGoldLvUp"));
			// a second tap within the same second of server time is dropped: a second passes
			city.Frames(70);
			strengthen.OnEquipLvUpClick(1);
			city.Until(() => city.LastCommand("Equip.UpdateLv") != null, "Equip.UpdateLv");
			// Both chosen pieces go out together in one stuffid string.
			Assert.Equal("1:1,2:1", (string)city.LastCommand("Equip.UpdateLv")["stuffid"]);
			city.Until(() => Text(strengthen, "txtsLv0") == "L4", "the boots' new level");
			// The level is checked in the equip store too, not only on the panel: entry 3 holds
			// level 4.
			Assert.Equal(4, DataPort.equip.queue[3].lv);
		}
	}
	[Fact]
	public void EquipStrengthen_NoGear_OpensWithNoExpAndNoError()
	{
		// The collector account has no gear, so the panel must open with no logged error and show
		// zero experience out of zero.
		using (MainCity city = new MainCity("collector"))
		{
			city.OpenUI("EquipsStrengthen");
			Assert.Empty(Player.Errors);
			Assert.Equal("E:0/0", Text(Panel<EquipUpgradeStrengthenController>(), "txt_exp"));
		}
	}
	[Fact]
	public void EquipRefine_NoDustPouredInIsRefused_TheDustRefinesTheWornBoots()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("EquipsRefine");
			EquipDataListController slots = Panel<EquipDataListController>();
			// Slot 3 holds the worn boots.
			slots.transform.Find("equipsTrans3").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			EquipUpgradeRefineController refine = Panel<EquipUpgradeRefineController>();
			// Refining energy starts at 0 out of 100.
			Assert.Equal("Refining:0/100", Text(refine, "txtRefineEnergy"));
			refine.OnEquipRefineClick();
			city.Frames(2);
			Assert.Contains("txtContent \"Choose the dust to pour in first\"", city.Screen());
			Assert.Null(city.LastCommand("Equip.GrownUpEquip"));

			CommonCell dust = refine.transform.Find("cellsTipMat0").GetComponentInChildren<CommonCell>();
			// Two taps on the first material cell pour in two units of dust.
			dust.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			dust.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			refine.OnEquipRefineClick();
			city.Until(() => city.LastCommand("Equip.GrownUpEquip") != null, "Equip.GrownUpEquip");
			// Item 2101 goes out with a count of 2.
			Assert.Equal("i_2101:2", (string)city.LastCommand("Equip.GrownUpEquip")["iids"]);
			city.Until(() => DataPort.equip.queue[3].energy == 20, "the boots' energy");
			// Thirty frames let the panel redraw after the store changes, before its text is read.
			city.Frames(30);
			Assert.Equal("Refining:20/100", Text(refine, "txtRefineEnergy"));
			// After two units are spent, three of that dust remain in the bag.
			Assert.Equal(3, DataPort.item.GetUserBag(2101).num);
		}
	}
	[Fact]
	public void EquipRefine_ATitleTheRefineEarnsPopsUpOnceTheRefiningEnds()
	{
		// the refine's reply as stored, with the title Valiant earned and not yet seen
		string refined = "{\"Equip.GrownUpEquip\": {\"user_equip\": [{\"id\": 3, \"eid\": 9404, \"lv\": 3, \"riselv\": 0, \"rank\": 0, \"energy\": 20}],"
			+ " \"user_item\": [{\"id\": 4, \"uid\": 10001, \"iid\": 2101, \"num\": 3}],"
			+ " \"user_title\": [{\"id\": 2, \"uid\": 10001, \"tid\": 2, \"status\": 1, \"progress\": 30, \"timeType\": 1, \"ET\": 1700999999, \"isGet\": 0}]}}";
		// The refiner account's game is given the reply above as its stored reply to the refine,
		// so the title arrives with it.
		using (MainCity city = new MainCity("refiner", game => game.Pay("refiner", "{}", refined)))
		{
			city.OpenUI("EquipsRefine");
			Panel<EquipDataListController>().transform.Find("equipsTrans3").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			EquipUpgradeRefineController refine = Panel<EquipUpgradeRefineController>();
			CommonCell dust = refine.transform.Find("cellsTipMat0").GetComponentInChildren<CommonCell>();
			dust.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			dust.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			// No title tip is on screen before refining, so the tip checked later comes from this
			// refine.
			Assert.DoesNotContain("text_title", city.Screen());
			refine.OnEquipRefineClick();
			city.Until(() => DataPort.equip.queue[3].energy == 20, "the boots' energy");
			// The title's tip waits until the refining's energy has landed.
			city.Until(() => city.Screen().Contains("text_title \"Valiant\""), "the title's tip");
		}
	}
	[Fact]
	public void EquipRise_ShortOfRiseStonesIsRefused_TheShieldRisesToTheIronShield()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("EquipsStrengthen");
			EquipDataListController slots = Panel<EquipDataListController>();
			EquipRiseController rise = Panel<EquipRiseController>();
			// the robe: 5 rise stones wanted, 3 held
			slots.transform.Find("equipsTrans2").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Frames(2);
			rise.OnClickUpgradeEquip();
			city.Frames(2);
			// Being short of materials is refused with a tip and no command.
			Assert.Contains("txtContent \"Not enough materials to rise\"", city.Screen());
			Assert.Null(city.LastCommand("Equip.RiseLv"));

			// the shield, after a second (a second tap within one is dropped)
			city.Frames(70);
			slots.transform.Find("equipsTrans0").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			city.Frames(2);
			// The cost shows with a thousands separator.
			Assert.Equal("1,000", Text(rise, "txtCost"));
			rise.OnClickUpgradeEquip();
			city.Until(() => city.LastCommand("Equip.RiseLv") != null, "Equip.RiseLv");
			// The rise is sent for equipment id 4, the shield.
			Assert.Equal(4, (int)city.LastCommand("Equip.RiseLv")["id"]);
			city.Until(() => Text(Panel<EquipUpgradeStrengthenController>(), "txtsPropertyLvUp0") == "Physical defence: 117", "the risen shield");
			// In the store, the shield's equipment id changes to 9402 after the rise.
			Assert.Equal(9402, DataPort.equip.queue[4].eid);
		}
	}
	[Fact]
	public void EquipGems_GearWithoutGemsIsRefused_TheRobesRubyIsTakenOff()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("EquipsStone");
			EquipStoneController stones = Panel<EquipStoneController>();
			// the boots: no gems
			stones.transform.Find("equipsTrans3").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			stones.OnClickOneUnEquipStone();
			city.Frames(2);
			Assert.Contains("txtContent \"This gear holds no gems\"", city.Screen());
			Assert.Null(city.LastCommand("Gem.TakeOff"));

			// the robe: a ruby in its first slot
			stones.transform.Find("equipsTrans2").GetComponentInChildren<CommonCell>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			stones.OnClickOneUnEquipStone();
			city.Until(() => city.LastCommand("Gem.TakeOff") != null, "Gem.TakeOff");
			Assert.Equal(5, (int)city.LastCommand("Gem.TakeOff")["id"]);
			// The robe goes out as id 5, and its first slot as type 1.
			Assert.Equal(1, (int)city.LastCommand("Gem.TakeOff")["type"]);
			city.Until(() => DataPort.gem.GetUserGemByGid(9401) != null, "the ruby in the bag");
			// The ruby leaves the robe's gem list empty once it shows up in the bag as gid 9401.
			Assert.Empty(DataPort.equip.queue[5].Gems);
		}
	}
}
