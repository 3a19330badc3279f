using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// More jobs of jobs-2.md from the main city: each panel opens as its main-city button opens it,
/// shows the player's data, and what its button calls sends the command and shows the reply.
/// </summary>
[Collection("engine")]
public class Jobs2bTests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void Bag_TheItemsTabShowsTheItemsHeld()
	{
		using (MainCity city = new MainCity())
		{
			MainController.instance.OnClickOpenUI("Bag");
			city.Frames(10);
			Panel<Panel_Bag>().OnClickItem();
			city.Frames(2);

			Cell_BagCount row = Panel<Panel_Bag>().tbView.GetComponentInChildren<Cell_BagCount>();
			Assert.Equal("3", row.transform.Find("conts0/cont/CommonCell(Clone)/txtNum").GetComponent<Text>().text);
			Assert.Contains("txtNum \"3\"", city.Screen());
		}
	}
}
