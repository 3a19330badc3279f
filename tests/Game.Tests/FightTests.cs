using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class FightTests
{
	[Fact]
	public void StageScreen_GoFight_TheFightRunsOnItsOwnToItsEnd_WCLThenCopyEndFight()
	{
		using (MainCity city = new MainCity())
		{
			Panel_ReadyFight.showPanel(1011, MainController.ContainerNormal);
			city.Frames(10);
			UnityEngine.Object.FindObjectOfType<Panel_ReadyFight>().ClickGoFight();
			city.Until(() => GameInfo.isLoadFight, "the fight");

			RoleBase hero = null;
			float hpStart = 0;
			float end = Time.time + 200;
			while (city.LastCommand("Copy.endFight") == null && Time.time < end)
			{
				city.Frames(1);
				if (hero == null && (hero = UnityEngine.Object.FindObjectsOfType<RoleBase>().FirstOrDefault(r => r.IsMainRole)) != null)
					hpStart = hero.Data.hp;
			}
			Assert.True(GameInfo.isFightEnd);
			// the enemies' Attack1 hits (the state's StateTestHit) took hp off the hero through GetHit
			Assert.True(hero.Data.hp < hpStart);
			Assert.NotNull(city.LastCommand("W.CL"));
			// the clock ran out with the enemies standing (the hero, left to the player, never struck): a loss, no star
			JsonData payload = city.LastCommand("Copy.endFight");
			Assert.Equal("1011", payload["cid"].ToString());
			Assert.Equal("0", payload["win"].ToString());
			Assert.Equal("[0,0,0]", payload["star"].ToJson());
			city.Frames(10);
			Assert.Contains("FightResult", city.Screen());

			// the result panel's "to town" button
			UnityEngine.Object.FindObjectOfType<FRBtnCommon>().OnClick(ResultBtnState.ToTown);
			city.Until(() => MainController.instance != null && !GameInfo.isLoadFight, "the main city");
			Console.WriteLine(city.Screen());
		}
	}

	[Fact]
	public void SkillCooldown_StartsFull_AddCdAddsAShareAndASpan_PauseFreezesIt_UseRestartsIt()
	{
		Player.Reset();
		DataPort.Reset();
		TestDb.Open();
		// skill 101: cd 5 s at level 1
		SkillData skill = new SkillData(new User_skill(1, 0, 101, 0), 1f);
		Assert.Equal(5f, skill.cdMax);
		Assert.Equal(5f, skill.cd, 0.05f);

		Player.Run(2);
		Assert.Equal(3f, skill.cd, 0.05f);
		skill.AddCd(0.2f, 1f);
		Assert.Equal(5f, skill.cd, 0.05f);

		skill.Pause();
		Player.Run(1);
		Assert.Equal(5f, skill.cd, 0.05f);
		skill.Resume();
		Player.Run(1);
		Assert.Equal(4f, skill.cd, 0.05f);

		skill.UseSkill();
		Assert.Equal(5f, skill.cd, 0.05f);
	}
}
