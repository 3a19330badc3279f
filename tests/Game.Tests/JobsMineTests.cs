using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The boar stages and the gem mine of the activity stages: a three-star boar stage is swept from its list,
/// the rewards shown in the bag tip and the attempts left taken from the reply.
/// </summary>
[Collection("engine")]
public class JobsMineTests
{
	[Fact]
	public void BoarSweep_AThreeStarStage_ShowsTheRewardsAndTheAttemptsLeft()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("CopyActivList_boar");
			Cell_CopyActivInfoItem_boar cell = Object.FindObjectsOfType<Cell_CopyActivInfoItem_boar>()
				.Single(c => c.name == "cellRes(Clone)" && c.transform.Find("title").GetComponent<LanguageLabel>().text == "Wild boar");
			cell.OnClickClean();
			city.Until(() => city.LastCommand("CopyActivity.sweep_boar") != null, "CopyActivity.sweep_boar");
			Assert.Equal(79001, (int)city.LastCommand("CopyActivity.sweep_boar")["cid"]);
			Assert.Equal(3, (int)city.LastCommand("CopyActivity.sweep_boar")["star"]);
			city.Until(() => Object.FindObjectOfType<TipInBag>() != null, "the bag tip");
			city.Frames(5);
			string screen = city.Screen();
			Assert.Contains("txtNum \"300\"", screen);
			Assert.Single(Object.FindObjectOfType<TipInBag>().GetComponentsInChildren<CommonCell>());
			Assert.Contains("2", Panel_CopyActivList_boar.single.transform.Find("txt_num").GetComponent<LanguageLabel>().text);
		}
	}
}
