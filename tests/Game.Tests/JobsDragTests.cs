/*
 * Drives finger drags in the main city through typed touch commands and checks both the command
 * sent and the views afterwards. The role's skill bar and the Hero view's line-up are each read as
 * three FollowObjTarget slots whose curRes holds the piece standing there. A drag between slots
 * swaps the two pieces, a drag from a list cell places a pet, and dragging the role itself is
 * refused. The payloads are keyed by slot numbers counted from 1, while the slot objects are
 * counted from 0.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Drag jobs from the main city: a piece dragged by a finger onto a slot (from another slot, or from a list's cell), the
/// slots laid out apart as the prefab lays them: the role's skill bar, the Hero view's line-up.
/// </summary>
[Collection("engine")]
public class JobsDragTests
{
	[Fact]
	public void RoleSkillBar_SlashDraggedOntoWhirlsSlot_TheTwoSwapPlaces()
	{
		using (MainCity city = new MainCity())
		{
			const string page = "MainController/m_ContainerNormal/HeroUpgradeMainRole/prefHeroSkillController";
			// The main role tab is opened and page 2 of the upgrade view holds the skill bar.
			city.Type("call MainController MainController.OnClickFloorBtn MainController/tabBtns2", "wait 3",
				"call MainController/m_ContainerNormal/HeroUpgradeMainRole HeroUpgrade_MainRole.SwitchPage 2", "wait 2");
			FollowObjTarget[] bar = Enumerable.Range(0, 3).Select(i => GameObject.Find(page + "/transEquipedSkill" + i).GetComponent<FollowObjTarget>()).ToArray();
			// Slash (101) starts on the first slot and Whirl (102) on the second.
			Assert.Equal(101, bar[0].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);
			Assert.Equal(102, bar[1].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);

			// The touch offset of 120 by 0 carries the first slot's icon onto the second slot.
			city.Type("touch " + page + "/transEquipedSkill0/prefabSkillIcon(Clone) 120 0 0.2");
			city.Until(() => city.LastCommand("Skill.ChangeSkill") != null, "Skill.ChangeSkill");
			JsonData sent = city.LastCommand("Skill.ChangeSkill");
			// Both moved skills are sent in one Skill.ChangeSkill, keyed by slot number: 101 under
			// "2", 102 under "1".
			Assert.Equal(101, (int)sent["2"]["skillid"]);
			Assert.Equal(102, (int)sent["1"]["skillid"]);
			city.Until(() => DataPort.user.Role.Skills.Single(s => s.skillid == 101).equip == 2, "Slash on the second slot");
			Assert.Equal(1, DataPort.user.Role.Skills.Single(s => s.skillid == 102).equip);
			Assert.Equal(102, bar[0].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);
			Assert.Equal(101, bar[1].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);
			// The third slot stays empty after the swap.
			Assert.Null(bar[2].curRes);
		}
	}

	[Fact]
	public void HeroFormation_WolfsCardDraggedOntoTheSecondSlot_WolfStandsThere_TheRoleStaysPut()
	{
		using (MainCity city = new MainCity())
		{
			const string hero = "MainController/m_ContainerNormal/Hero";
			city.Type("call MainController MainController.OnClickOpenUI Hero", "wait 3",
				"touch " + hero + "/followTargets0/prefabModel(Clone) 250 -150 0.2", "wait 0.5");
			Assert.Contains("txtContent \"主角上阵位置固定\"", city.Screen());
			Assert.Null(city.LastCommand("Pet.SetFormation"));

			// The first card in the list, the Wolf, is dragged up onto the second slot.
			city.Type("touch " + hero + "/tbView/prefabCell(Clone)[0] 0 150 0.2");
			city.Until(() => city.LastCommand("Pet.SetFormation") != null, "Pet.SetFormation");
			// Slot key "2" in the payload is followTargets1 on screen, and the role (pid 1001)
			// stays in followTargets0.
			Assert.Equal(9501, (int)city.LastCommand("Pet.SetFormation")["2"]["pid"]);
			city.Until(() => DataPort.pet.GetAllUserPet().Single(p => p.pid == 9501).position == 2, "Wolf on the second slot");
			FollowObjTarget[] slots = Enumerable.Range(0, 3).Select(i => GameObject.Find(hero + "/followTargets" + i).GetComponent<FollowObjTarget>()).ToArray();
			Assert.Equal(1001, slots[0].curRes.GetComponent<HeroModel>().Data.pid);
			Assert.Equal(9501, slots[1].curRes.GetComponent<HeroModel>().Data.pid);
			Assert.Null(slots[2].curRes);
		}
	}

	[Fact]
	public void HeroFormation_WolfDraggedOntoOwlsSlot_TheTwoSwapSlots()
	{
		using (MainCity city = new MainCity("tactician"))
		{
			const string hero = "MainController/m_ContainerNormal/Hero";
			city.Type("call MainController MainController.OnClickOpenUI Hero", "wait 3",
				"touch " + hero + "/followTargets1/prefabModel(Clone) 250 0 0.2");
			city.Until(() => city.LastCommand("Pet.SetFormation") != null, "Pet.SetFormation");
			JsonData sent = city.LastCommand("Pet.SetFormation");
			// One Pet.SetFormation carries both moves, so the two pets trade positions 2 and 3.
			Assert.Equal(9501, (int)sent["3"]["pid"]);
			Assert.Equal(9502, (int)sent["2"]["pid"]);
			city.Until(() => DataPort.pet.GetAllUserPet().Single(p => p.pid == 9501).position == 3, "Wolf on the third slot");
			Assert.Equal(2, DataPort.pet.GetAllUserPet().Single(p => p.pid == 9502).position);
			FollowObjTarget[] slots = Enumerable.Range(0, 3).Select(i => GameObject.Find(hero + "/followTargets" + i).GetComponent<FollowObjTarget>()).ToArray();
			Assert.Equal(9502, slots[1].curRes.GetComponent<HeroModel>().Data.pid);
			Assert.Equal(9501, slots[2].curRes.GetComponent<HeroModel>().Data.pid);
		}
	}
}
