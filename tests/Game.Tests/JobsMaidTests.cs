using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The maid, from the main city: her screen opens as the game opens it and shows the
/// player's maid; its training handlers (what their buttons' Inspector listeners call) send their
/// command to the game server.
/// </summary>
[Collection("engine")]
public class JobsMaidTests : IDisposable
{
	readonly MainCity city = new MainCity();

	public void Dispose()
	{
		city.Dispose();
	}

	[Fact]
	public void MaidTrain_AGiftTrainingLacksGifts_ARegularTrainingFillsTheAffectionBar()
	{
		city.OpenUI("MaidLive2D");
		city.Until(() => PanelMaid.instance != null && PanelMaid.instance.currVo != null, "the maid's page");
		Assert.Contains("txt_name \"Alice\"", city.Screen());
		Assert.Contains("txt_slide \"0/100\"", city.Screen());
		Maid.MaidTrainBtns train = PanelMaid.instance.GetComponentInChildren<Maid.MaidTrainBtns>();

		train.onClickTrainGift();
		city.Frames(2);
		Assert.Contains("txtContent \"Not enough gifts\"", city.Screen());
		Assert.Null(city.LastCommand("Maid.AddGoodWill"));

		train.onClickTrainLian();
		city.Until(() => city.Screen().Contains("txt_slide \"30/100\""), "the trained affection");
		Assert.Equal(1, (int)city.LastCommand("Maid.AddGoodWill")["mid"]);
		Assert.Equal(3, (int)city.LastCommand("Maid.AddGoodWill")["type"]);
		Assert.Equal(30, DataPort.maid.GetBestNew().exp);
	}
}
