using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Drag jobs from the main city: a piece dragged by a finger from one slot onto another, the slots laid out apart as
/// the prefab lays them.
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
			city.Type("call MainController MainController.OnClickFloorBtn MainController/tabBtns2", "wait 3",
				"call MainController/m_ContainerNormal/HeroUpgradeMainRole HeroUpgrade_MainRole.SwitchPage 2", "wait 2");
			FollowObjTarget[] bar = Enumerable.Range(0, 3).Select(i => GameObject.Find(page + "/transEquipedSkill" + i).GetComponent<FollowObjTarget>()).ToArray();
			Assert.Equal(101, bar[0].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);
			Assert.Equal(102, bar[1].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);

			city.Type("touch " + page + "/transEquipedSkill0/prefabSkillIcon(Clone) 120 0 0.2");
			city.Until(() => city.LastCommand("Skill.ChangeSkill") != null, "Skill.ChangeSkill");
			JsonData sent = city.LastCommand("Skill.ChangeSkill");
			Assert.Equal(101, (int)sent["2"]["skillid"]);
			Assert.Equal(102, (int)sent["1"]["skillid"]);
			city.Until(() => DataPort.user.Role.Skills.Single(s => s.skillid == 101).equip == 2, "Slash on the second slot");
			Assert.Equal(1, DataPort.user.Role.Skills.Single(s => s.skillid == 102).equip);
			Assert.Equal(102, bar[0].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);
			Assert.Equal(101, bar[1].curRes.GetComponent<HeroSkillIcon>().UserSkill.skillid);
			Assert.Null(bar[2].curRes);
		}
	}
}
