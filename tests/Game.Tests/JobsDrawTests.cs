using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The draws beside the hero draw: equipment, ten at once, the friendship draw, the draw-points shop.</summary>
[Collection("engine")]
public class JobsDrawTests
{
	[Fact]
	public void DrawEquip_TenWithoutTheSparOffersTheStore_OnePieceIsRevealedAndTheSparSpent()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("ChouCardV2");
			DrawHeroCardV2 draw = UnityEngine.Object.FindObjectOfType<DrawHeroCardV2>();
			draw.ClickTenEquipButton();
			city.Frames(5);
			Assert.Null(city.LastCommand("Box.getTenEquipBox"));
			Assert.Contains("txtContent \"Not enough diamonds\"", city.Screen());

			draw.ClickOneEquipButton();
			city.Until(() => city.LastCommand("Box.getEquipBox") != null, "Box.getEquipBox");
			city.Until(() => UnityEngine.Object.FindObjectOfType<CardAnimEquipEff>() != null, "the piece's reveal");
			city.Frames(10);
			UnityEngine.Object.FindObjectOfType<CardAnimEquipEff>().onClickSkip();
			city.Frames(5);
			CommonCell cell = GameObject.Find("UIController/ChouCardAnimEff(Clone)/cellOne").GetComponentInChildren<CommonCell>();
			Assert.Equal("Iron shield", cell.Data.name);
			Assert.Equal(0, DataPort.user.data.spar);
		}
	}
}
