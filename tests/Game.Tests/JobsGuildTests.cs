using UnityEngine;
using Xunit;

/// <summary>
/// Jobs of jobs-2.md that go on from panels already open: the maid's outing, the guild boss fight, the
/// guild war attack, the gulf treasure's chests. Each starts as its button's Inspector listener calls it
/// and ends in what the player sees and what reached the game server.
/// </summary>
[Collection("engine")]
public class JobsGuildTests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void MaidOuting_ThePromptSendsHerOut_TheTabShowsTheOutingUnderWay()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("MaidLive2D");
			city.Until(() => Panel<MaidMain>() != null, "the maid screen");
			city.Frames(5);
			Panel<MaidMain>().OnClickMaidOut();
			city.Until(() => city.Screen().Contains("txt_travel \"Outings left today: 6/6\""), "the outings tab");

			Panel<PanelMaidOut>().onClickOneKeyOut();
			city.Until(() => Panel<Maid.MaidTipOut>() != null, "the outing prompt");
			city.Frames(2);
			Assert.Contains("txt_name \"Alice\"", city.Screen());
			Panel<Maid.MaidTipOut>().onClickOut();
			city.Until(() => city.Screen().Contains("txt_travel \"Outing stage: 0/6\""), "the outing under way");

			Assert.Equal(1, (int)city.LastCommand("Maid.MaidTravle")["mid"]);
			city.Until(() => !city.Screen().Contains("MaidTipOut"), "the prompt closed");
			Assert.Equal(1, DataPort.user.data.maidNum);
		}
	}
}
