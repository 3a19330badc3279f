/*
 * Each test scripts its opening path through MainCity.Type calls and waits. It then calls a cell's
 * or controller's own click handler and waits for the recorded command and the reply's effect.
 * Cells are found by the skill id in their Data, and Single demands exactly one such cell. Text
 * and Panel come from MainCity through the static import. A refused second click is shown by
 * LastCommand returning the same object that the first click recorded.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainCity;

/// <summary>
/// Skill jobs from the main city, as the stored account sage (skill points to spend): a hero's skill upgraded,
/// the main role's skill learned, the role's skill bar filled and cleared, the role's skill points reset, a hero's
/// missing god stones bought, a hero's fetters. Each panel opens
/// as its main-city button opens it; what its buttons call sends the command and shows the result.
/// </summary>
[Collection("engine")]
public class JobsSkillTests
{
	[Fact]
	public void HeroSkill_WolfsSlashUpgraded_SendsItsIdAndShowsTheNextLevel()
	{
		using (MainCity city = new MainCity("sage"))
		{
			// Card index 1 in the hero list, then tab 2 of its property panel, leads to the hero's
			// skills. The waits give each step's panel time to appear.
			city.Type("call MainController MainController.OnClickOpenUI HeroPet", "wait 2",
				"call MainController/m_ContainerNormal/HeroPet HeroPetController.OnBeforeShowN", "wait 1",
				"call MainController/m_ContainerNormal/HeroPet/tbView/prefabCell(Clone)[1] HeroPetCard.OnClickCard", "wait 2",
				"call MainController/m_ContainerMiddle/HeroPetProperty HeroPetProperty.SelectTab 2", "wait 2");
			// Only the cell bound to skill 101 is taken; it shows a cost of 100.
			HeroSkillCell slash = Object.FindObjectsOfType<HeroSkillCell>().Single(c => c.Data != null && c.Data.skillid == 101);
			Assert.Equal("100", Text(slash, "txtCost"));

			// The upgrade sends the hero's pid 9501 with the skill id. After the reply, the level
			// reads L2, the skill count is 4 and gold is 4900.
			slash.OnUpgradeClick();
			city.Until(() => city.LastCommand("Skill.UpdateSkillLv") != null, "Skill.UpdateSkillLv");
			Assert.Equal(9501, (int)city.LastCommand("Skill.UpdateSkillLv")["pid"]);
			Assert.Equal(101, (int)city.LastCommand("Skill.UpdateSkillLv")["skillid"]);
			city.Until(() => city.Screen().Contains("txt_lv \"L2\""), "Slash at L2");
			Assert.Equal(4, DataPort.user.data.skillCount);
			Assert.Equal(4900, DataPort.user.data.gold);
		}
	}

	[Fact]
	public void RoleSkill_WhirlLearned_SendsItsSortAndSpendsAPoint()
	{
		using (MainCity city = new MainCity("sage"))
		{
			// The second floor tab opens the main role's upgrade view, whose page 2 lists the
			// role's skills.
			city.Type("call MainController MainController.OnClickFloorBtn MainController/tabBtns2", "wait 3",
				"call MainController/m_ContainerNormal/HeroUpgradeMainRole HeroUpgrade_MainRole.SwitchPage 2", "wait 2");
			HeroSkillCell_MainRole whirl = Object.FindObjectsOfType<HeroSkillCell_MainRole>().Single(c => c.Data != null && c.Data.skillid == 102);
			Assert.Equal("<color=#8b4f20>Can be learned</color>", Text(whirl, "txtName"));

			// Learning Whirl sends sort 2, not its skill id. The label turns to Level 1, and the
			// role's skill points fall to 2 both in the data and on the page.
			whirl.OnUpgradeClick();
			city.Until(() => city.LastCommand("Skill.UnlockRoleSkill") != null, "Skill.UnlockRoleSkill");
			Assert.Equal(2, (int)city.LastCommand("Skill.UnlockRoleSkill")["sort"]);
			city.Until(() => Text(whirl, "txtName") == "Level 1", "Whirl at level 1");
			Assert.Equal(2, DataPort.user.data.skillNum);
			Assert.Contains("txtSkillLeastInfo \"Skill points: <color=#00ff00ff>2</color>\"", city.Screen());
		}
	}

	[Fact]
	public void RoleSkill_SlashUpgraded_SendsTheRoleAndSkill_ThenTheTopLevelTip()
	{
		using (MainCity city = new MainCity("sage"))
		{
			city.Type("call MainController MainController.OnClickFloorBtn MainController/tabBtns2", "wait 3",
				"call MainController/m_ContainerNormal/HeroUpgradeMainRole HeroUpgrade_MainRole.SwitchPage 2", "wait 2");
			HeroSkillCell_MainRole slash = Object.FindObjectsOfType<HeroSkillCell_MainRole>().Single(c => c.Data != null && c.Data.skillid == 101);
			Assert.Equal("Level 1", Text(slash, "txtName"));

			// The role's upgrade sends pid 1001, where the hero's upgrade sent 9501, together with
			// skill 101.
			slash.OnUpgradeClick();
			city.Until(() => city.LastCommand("Skill.UpdateSkillLv") != null, "Skill.UpdateSkillLv");
			// Captured for the reference check after the refused second click.
			JsonData sent = city.LastCommand("Skill.UpdateSkillLv");
			Assert.Equal(1001, (int)sent["pid"]);
			Assert.Equal(101, (int)sent["skillid"]);
			city.Until(() => Text(slash, "txtName") == "Level 2", "Slash at level 2");
			Assert.Equal(2, DataPort.user.data.skillNum);

			// At level 2 this skill is at its top. A second click shows the tip and sends nothing,
			// since the same object is still the last Skill.UpdateSkillLv.
			slash.OnUpgradeClick();
			city.Until(() => city.Screen().Contains("txtContent \"This skill is at its highest level\""), "the top-level tip");
			Assert.Same(sent, city.LastCommand("Skill.UpdateSkillLv"));
		}
	}

	[Fact]
	public void RoleSkillBar_WhirlDraggedOnTheBar_ThenTheBarCleared()
	{
		using (MainCity city = new MainCity("sage"))
		{
			const string page = "MainController/m_ContainerNormal/HeroUpgradeMainRole/prefHeroSkillController";
			// The cell at normalSkillCellTrans1 is learned through its own click first. The wait
			// below lets the drag start only after the reply shows Whirl at level 1.
			city.Type("call MainController MainController.OnClickFloorBtn MainController/tabBtns2", "wait 3",
				"call MainController/m_ContainerNormal/HeroUpgradeMainRole HeroUpgrade_MainRole.SwitchPage 2", "wait 2",
				"call " + page + "/normalSkillCellTrans1/prefabCell(Clone) HeroSkillCell_MainRole.OnUpgradeClick");
			// Whirl learned once the server's reply to Skill.UnlockRoleSkill is in (real time), then dragged
			city.Until(() => Object.FindObjectsOfType<HeroSkillCell_MainRole>().Any(c => c.Data != null && c.Data.skillid == 102 && Text(c, "txtName") == "Level 1"), "Whirl learned");
			city.Type("wait 2", "touch " + page + "/normalSkillCellTrans1/prefabCell(Clone)/followDrag 10 0 0.2");
			city.Until(() => city.LastCommand("Skill.ChangeSkill") != null, "Skill.ChangeSkill");
			// Slot key 3 carries Whirl and bar[2] holds it. Slot keys run 1 to 3 while bar indexes
			// run 0 to 2, so bar[0] is slot 1, holding skill 101.
			Assert.Equal(102, (int)city.LastCommand("Skill.ChangeSkill")["3"]["skillid"]);
			city.Until(() => DataPort.user.Role.Skills.Single(s => s.skillid == 102).equip == 3, "Whirl on the third slot");
			FollowObjTarget[] bar = Enumerable.Range(0, 3).Select(i => GameObject.Find(page + "/transEquipedSkill" + i).GetComponent<FollowObjTarget>()).ToArray();
			Assert.Equal(102, bar[2].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);
			Assert.Equal(101, bar[0].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);

			HeroSkillControllerMainRole.Instance.OnClickResetEquipedSkill();
			// Clearing sends remove 1 only for slots that held a skill: 1 and 3. The empty slot 2
			// gets no key.
			city.Until(() => city.LastCommand("Skill.ChangeSkill").Keys.Contains("1"), "the bar cleared");
			JsonData clear = city.LastCommand("Skill.ChangeSkill");
			Assert.Equal(1, (int)clear["1"]["remove"]);
			Assert.Equal(1, (int)clear["3"]["remove"]);
			Assert.False(clear.Keys.Contains("2"));
			// Afterwards every slot's curRes is empty and every role skill's equip is 0.
			city.Until(() => bar.All(t => t.curRes == null), "the bar's slots empty");
			Assert.All(DataPort.user.Role.Skills, s => Assert.Equal(0, s.equip));
		}
	}

	[Fact]
	public void RoleSkillReset_TheDialogAsksItsPrice_ItsOkSendsSkillResetSkillNum()
	{
		using (MainCity city = new MainCity("sage"))
		{
			city.Type("call MainController MainController.OnClickFloorBtn MainController/tabBtns2", "wait 3",
				"call MainController/m_ContainerNormal/HeroUpgradeMainRole HeroUpgrade_MainRole.SwitchPage 2", "wait 2");
			// The reset first opens a dialog that asks for 500 spar.
			HeroSkillControllerMainRole.Instance.OnClickResetSkillPoint();
			city.Until(() => Panel<TipDialog>() != null && city.Screen().Contains("txtContent \"Spend 500 spar to reset all skill points?\""), "the reset dialog");

			// Confirming sends Skill.ResetSkillNum. The points return to 4, spar is left at 500,
			// every role skill is back to level 0, and the page shows 4 points.
			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.LastCommand("Skill.ResetSkillNum") != null, "Skill.ResetSkillNum");
			city.Until(() => DataPort.user.data.skillNum == 4, "the points back");
			Assert.Equal(500, DataPort.user.data.spar);
			Assert.All(DataPort.user.Role.Skills, s => Assert.Equal(0, s.lv));
			city.Until(() => city.Screen().Contains("txtSkillLeastInfo \"Skill points: <color=#00ff00ff>4</color>\""), "the page's points");
		}
	}

	[Fact]
	public void GodStones_TheMissingThreeBought_SendsTheShopRowAndCount()
	{
		using (MainCity city = new MainCity("sage"))
		{
			// Path of the god tab's controller, created under HeroPetProperty once tab 3 is
			// selected.
			const string god = "MainController/m_ContainerMiddle/HeroPetProperty/parentObj/heroPetGodControllerObj(Clone)";
			city.Type("call MainController MainController.OnClickOpenUI HeroPet", "wait 2",
				"call MainController/m_ContainerNormal/HeroPet HeroPetController.OnBeforeShowN", "wait 1",
				"call MainController/m_ContainerNormal/HeroPet/tbView/prefabCell(Clone)[1] HeroPetCard.OnClickCard", "wait 2",
				"call MainController/m_ContainerMiddle/HeroPetProperty HeroPetProperty.SelectTab 3", "wait 2",
				"call " + god + " HeroPetGodController.OnClickUpLvGrade");
			// Upgrading with stones missing opens the buy prompt at 180 spar instead of sending
			// God.UpdateLv.
			city.Until(() => Panel<RaidsTip>() != null && city.Screen().Contains("txt_spar \"x180\""), "the buy prompt");
			Assert.Null(city.LastCommand("God.UpdateLv"));

			// Buying sends item 90001, count 3 and table type 2. Afterwards the stones read 5/5
			// and spar is 820.
			Panel<RaidsTip>().onClickBuy();
			city.Until(() => city.LastCommand("Item.BuyItem") != null, "Item.BuyItem");
			JsonData buy = city.LastCommand("Item.BuyItem");
			Assert.Equal(90001, (int)buy["iid"]);
			Assert.Equal(3, (int)buy["num"]);
			Assert.Equal(2, (int)buy["tableType"]);
			city.Until(() => city.Screen().Contains("UpGradeObjNeedItemNum \"5/5\""), "the stones owned");
			Assert.Equal(820, DataPort.user.data.spar);
		}
	}

	[Fact]
	public void HeroFetters_WolfsTab_ShowsItsBondWithItsHeroesThenItsCounter()
	{
		using (MainCity city = new MainCity())
		{
			city.Type("call MainController MainController.OnClickOpenUI HeroPet", "wait 2",
				"call MainController/m_ContainerNormal/HeroPet HeroPetController.OnBeforeShowN", "wait 1",
				"call MainController/m_ContainerNormal/HeroPet/tbView/prefabCell(Clone)[1] HeroPetCard.OnClickCard", "wait 2",
				"call MainController/m_ContainerMiddle/HeroPetProperty HeroPetProperty.SelectTab 4", "wait 2");
			// Only (Clone) cells are real fetter rows, and this tab has exactly two.
			HeroPetFetterCell[] cells = Object.FindObjectsOfType<HeroPetFetterCell>().Where(c => c.name == "prefabCell(Clone)").ToArray();
			Assert.Equal(2, cells.Length);
			// The bond at level 0 lists what its next level needs and holds three hero cells.
			HeroPetFetterCell bond = cells.Single(c => Text(c, "txtName") == "Pack of the wilds Lv.0");
			Assert.Equal("Next level needs: Bronze 1 star", Text(bond, "txtNextNeed"));
			Assert.Equal(3, bond.GetComponentsInChildren<CommonCell>().Length);
			HeroPetFetterCell counter = cells.Single(c => c != bond);
			Assert.Equal("Counter: Wolf over owl", Text(counter, "txtName"));
			Assert.Equal("Deals 10% more damage to Owl", Text(counter, "txtInfo"));
			HeroPetFetterController tab = Panel<HeroPetFetterController>();
			// The tab's data lists fetter ids 1 and 90001, in that order.
			Assert.Equal(new[] { 1, 90001 }, tab.dataList.Select(d => d.fetterId).ToArray());
		}
	}
}
