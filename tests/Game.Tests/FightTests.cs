using System;
using System.Linq;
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

			float end = Time.time + 200;
			while (city.LastCommand("Copy.endFight") == null && Time.time < end)
				city.Frames(1);
			Assert.True(GameInfo.isFightEnd);
			Assert.NotNull(city.LastCommand("W.CL"));
			Assert.Equal("1011", city.LastCommand("Copy.endFight")["cid"].ToString());
			city.Frames(10);
			Assert.Contains("FightResult", city.Screen());

			// the result panel's "to town" button
			UnityEngine.Object.FindObjectOfType<FRBtnCommon>().OnClick(ResultBtnState.ToTown);
			city.Until(() => MainController.instance != null && !GameInfo.isLoadFight, "the main city");
			Console.WriteLine(city.Screen());
		}
	}
}
