/*
 * Drives LoadingBgController under Player, which steps frames and time by hand. Each handle counts
 * as its customProgress capped at its max. The bar shows the sum of those values over the sum of
 * the maxes. The overlay content appears only after the start delay, and the completion callback
 * runs once every handle reaches its max, which also empties the handle list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class LoadingBgControllerTests
{
	[Fact]
	public void Progress_SumsHandlesAgainstTheirMax_ShowsTheOverlayAfterTheDelay_CompletesOnceAllAreAtMax()
	{
		Player.Reset();
		var ui = new GameObject("LoadingBg").AddComponent<LoadingBgController>();
		GameObject content = ui.transform.Find("content").gameObject;
		Text txtPro = ui.transform.Find("txtPro").GetComponent<Text>();
		// With no handles, StartProgress returns false.
		Assert.False(ui.StartProgress());

		var shown = new List<float>();
		int completed = 0;
		LoadingBgControllerInfo a = ui.AddHandle((c, i) => i.customProgress = 0.8f, null, 1);
		// The 5 is over this handle's max of 2, so it counts as 2.
		ui.AddHandle(null, null, 2).customProgress = 5f;
		a.customProgress = 0.5f;

		Assert.True(ui.StartProgress((c, p) => shown.Add(p), c => completed++, 0.1f));
		// The second handle counts at most its max; the first is read before its update runs.
		Assert.Equal(new[] { (0.5f + 2f) / 3f }, shown);
		// (0.5 + 2) / 3 is about 0.833, shown as 83%.
		Assert.Equal("83%", txtPro.text);
		Assert.False(content.activeSelf);

		// 0.2 seconds passes the 0.1-second delay, so the overlay shows, and the first handle's
		// update has by now set it to 0.8.
		Player.Run(0.2f);
		Assert.True(content.activeSelf);
		Assert.Equal(0, completed);
		Assert.Equal((0.8f + 2f) / 3f, shown[shown.Count - 1]);

		a.customProgress = 1f;
		Player.Frame();
		Player.Frame();
		Assert.Equal(1f, shown[shown.Count - 1]);
		// The completion callback has run exactly once.
		Assert.Equal(1, completed);
		Assert.False(content.activeSelf);
		Assert.Empty(ui.progressHandlesList);
	}

	[Fact]
	public void Begin_HoldsTheBarBelowFullUntilEndBegin()
	{
		Player.Reset();
		var ui = new GameObject("LoadingBg").AddComponent<LoadingBgController>();
		int completed = 0;

		ui.Begin();
		// A zero delay and no handles still leave completion held by Begin.
		Assert.True(ui.StartProgress(null, c => completed++, 0f));
		Player.Run(0.5f);
		Assert.Equal(0, completed);

		// EndBegin releases completion on the next frame.
		ui.EndBegin();
		Player.Frame();
		Assert.Equal(1, completed);
	}
}
