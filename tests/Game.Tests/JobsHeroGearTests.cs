/*
 * Opens hero and gear panels in a fresh MainCity the way their main-city buttons do, calls their
 * click handlers directly, then checks the command the client recorded and the screen or DataPort
 * state that follows. Text comes from MainCity through the static using and reads one labelled
 * child of a panel by its path. The gear-screen test builds two cities one after the other, one
 * for an account with no gear and one with worn gear, and each is disposed before the next is
 * built.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Hero jobs from the main city: the best gear worn with one key, a hero decomposed, the gear screens opened
/// from the role's gear, the gem mine from a hero's god page. Each panel opens as its
/// main-city button opens it; what its buttons call sends the command and shows the result.
/// </summary>
[Collection("engine")]
public class JobsHeroGearTests
{
	[Fact]
	public void OneKeyEquip_TheSwordGoesOnTheEmptyHand_ThenNothingBetterIsLeft()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Hero");
			HeroController hero = Object.FindObjectOfType<HeroController>();
			hero.OnOneKeyEquipClick();
			city.Until(() => city.LastCommand("Equip.equip") != null, "Equip.equip");
			// The recorded Equip.equip names position 1 and the chosen gear ids as one
			// comma-joined string, whose order is part of the check.
			Assert.Equal(1, (int)city.LastCommand("Equip.equip")["position"]);
			Assert.Equal("4,1,5,3", (string)city.LastCommand("Equip.equip")["eids"]);
			// The first gear cell's level label turning to L1 is the sign that the sword reached
			// the empty slot.
			city.Until(() => Text(hero, "equipsTrans1/CommonCell(Clone)/txtLv") == "L1", "the sword worn");
			// Exactly one entry with id 1 in the list GetUserEquipList(1) returns, so the sword
			// was not added twice.
			Assert.Equal(1, DataPort.equip.GetUserEquipList(1).Count(e => e.id == 1));

			// A second press finds nothing with more fight power, so only the tip shows.
			hero.OnOneKeyEquipClick();
			city.Until(() => city.Screen().Contains("txtContent \"No gear with more fight power\""), "the tip");
		}
	}

	[Fact]
	public void DecomposeHero_TheWolfGoesBackToLevel1_The500GoldShow()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Hero");
			HeroController hero = Object.FindObjectOfType<HeroController>();
			// The first card in tbView is clicked with a null PointerEventData, which this handler
			// accepts.
			hero.transform.Find("tbView").GetChild(0).Find("card").GetComponent<HeroCard>().OnPointerClick(null);
			city.Until(() => HeroUpgrade.instance != null, "the hero's panel");
			HeroPropertyController panel = Object.FindObjectOfType<HeroPropertyController>();
			Assert.Equal("Wolf", Text(panel, "txtName"));
			panel.OnClickHeroReset();
			city.Until(() => Object.FindObjectOfType<TipForgeDecomposeConfirmController>() != null, "the question");
			Object.FindObjectOfType<TipForgeDecomposeConfirmController>().OnClickConfirm();
			city.Until(() => city.LastCommand("Composite.Decomposite") != null, "Composite.Decomposite");
			// The decomposed hero is sent as sub in the form p_pid:count, here the hero with pid
			// 9501 and a count of 1.
			Assert.Equal("p_9501:1", (string)city.LastCommand("Composite.Decomposite")["sub"]);
			city.Until(() => Text(panel, "txtlv") == "L1", "the Wolf at L1");
			city.Until(() => city.Screen().Contains("txtName \"Gold x500\""), "the awards");
			// The gold total of 5500 includes the 500 gold shown among the awards.
			Assert.Equal(5500, DataPort.user.data.gold);
		}
	}

	[Fact]
	public void RoleGearScreens_WithNoGearTheGemButtonIsRefused_WornGearOpensTheGemView()
	{
		using (MainCity city = new MainCity("collector"))
		{
			city.OpenRoleGear();
			HeroEquipController.instance.OnClickOpenStone();
			// Without worn gear the gem button only shows a tip; ten frames later still no gem
			// view exists.
			city.Until(() => city.Screen().Contains("txtContent \"Choose a piece of gear first\""), "the tip");
			city.Frames(10);
			Assert.Null(Object.FindObjectOfType<EquipStoneController>());
		}
		using (MainCity city = new MainCity())
		{
			city.OpenRoleGear();
			HeroEquipController.instance.OnClickOpenStone();
			city.Until(() => Object.FindObjectOfType<EquipStoneController>() != null, "the gem view");
			city.Frames(10);
			EquipStoneController stones = Object.FindObjectOfType<EquipStoneController>();
			// The gem view must sit under UIController/canvasMain, which is checked through the
			// names of its parent and grandparent.
			Assert.Equal("UIController/canvasMain/EquipsStone", stones.transform.parent.parent.name + "/" + stones.transform.parent.name + "/" + stones.name);
			// The first gear cell shows L30, the level of the worn piece.
			Assert.Equal("L30", Text(stones, "equipsTrans0/CommonCell(Clone)/txtLv"));
		}
	}

	[Fact]
	public void GotoGems_AtLevel25TheWolfsGodPageOpensTheGemMine()
	{
		using (MainCity city = new MainCity("collector"))
		{
			city.OpenUI("HeroPet");
			HeroPetController pets = Object.FindObjectOfType<HeroPetController>();
			// OnBeforeShowN is called by hand, and the ten frames give tbView time to fill before
			// its first card is tapped.
			pets.OnBeforeShowN();
			city.Frames(10);
			pets.transform.Find("tbView").GetChild(0).GetComponent<HeroPetCard>().OnClickCard();
			city.Until(() => Object.FindObjectOfType<HeroPetProperty>() != null, "the Wolf's detail");
			city.Frames(10);
			// Tab index 3 is the god page, which the wait below confirms.
			Object.FindObjectOfType<HeroPetProperty>().SelectTab(3);
			city.Until(() => Object.FindObjectOfType<HeroPetGodController>() != null, "the god page");
			city.Frames(10);
			Object.FindObjectOfType<HeroPetGodController>().OnClickGotoGems();
			city.Until(() => city.Screen().Contains("txt_title \"Ruby mine\""), "the gem mine");
			// CopyActiv_dig in the dump shows the mine's panel, and initCopyActivity shows that
			// its data was requested.
			Assert.Contains("CopyActiv_dig", city.Screen());
			Assert.NotNull(city.LastCommand("CopyActivityDig.initCopyActivity"));
		}
	}
}
