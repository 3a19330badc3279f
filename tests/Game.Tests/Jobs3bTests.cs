using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// More jobs of jobs-3.md in one main city: hero reset, runes, skill points, the tower's team, the
/// mounts' other jobs, item use and materials. Each opens as the game opens it and its handler (what
/// its button's Inspector listener calls) sends its command to the game server.
/// </summary>
[Collection("engine")]
public class Jobs3bTests : IClassFixture<Jobs3bTests.City>
{
	public sealed class City : IDisposable
	{
		public readonly MainCity city = new MainCity();

		public void Dispose()
		{
			city.Dispose();
		}
	}

	readonly MainCity city;

	public Jobs3bTests(City shared)
	{
		city = shared.city;
	}

	[Fact]
	public void ItemUse_AllTheGoldBoxesAreOpenedAtOnce()
	{
		User_item box = DataPort.item.GetAllUserByType(new[] { 1 }).Find(x => x.iid == 1101);
		city.OpenUI("TipUseGet", box);
		TipUseGet tip = UnityEngine.Object.FindObjectOfType<TipUseGet>();
		Assert.True(tip.transform.Find("btn_OneKeyUse").gameObject.activeSelf);

		tip.ClickOneKeyUse();
		city.Until(() => city.Screen().Contains("txtName \"Gold x300\""), "the awards popup");
		Assert.Equal(2, (int)city.LastCommand("Item.UseMax")["id"]);
		Assert.Equal(0, box.num);
		Assert.Null(UIViewManager.FindPanel("TipUseGet"));
	}

	static string Text(Component panel, string child)
	{
		return panel.transform.Find(child).GetComponent<Text>().text;
	}
}
