/*
 * Opens the draw screen and pages its banner heroes with the right and left arrow handlers,
 * checking which model stands on the stand point after each. Models skips children that are
 * already destroyed, since they still count in childCount until the frame ends.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Browsing the draw screen's banner heroes.</summary>
[Collection("engine")]
public class JobsDrawBannerTests
{
	[Fact]
	public void DrawBannerHeroes_TheArrowsPageThroughTheShownHeroes_OneModelStandsAtATime()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ChouCardV2");
			Transform stand = GameObject.Find("MainController/m_ContainerNormal/ChouCardV2/heroPanelNormalTW/StandPoint").transform;
			Assert.Equal("role_1001_1", stand.GetChild(0).name);

			city.Type("call MainController/m_ContainerNormal/ChouCardV2/heroPanelNormalTW CardHeroNormal_TW.OnClickRight", "wait 0.5");
			// The half-second wait lets the old model go, so only the new model remains.
			Assert.Equal(new[] { "role_1002_1" }, Models(stand));

			city.Type("call MainController/m_ContainerNormal/ChouCardV2/heroPanelNormalTW CardHeroNormal_TW.OnClickLeft", "wait 0.5");
			Assert.Equal(new[] { "role_1001_1" }, Models(stand));
		}
	}

	// the models standing on a stand (a destroyed one is gone at the frame's end)
	static string[] Models(Transform stand)
	{
		// The Where filter uses Unity's object-to-bool conversion, which is false for a destroyed
		// object, so such children are dropped.
		return Enumerable.Range(0, stand.childCount).Select(i => stand.GetChild(i)).Where(t => t).Select(t => t.name).ToArray();
	}
}
